/*
 * A vertical stack that tracks one selected child and forwards input only to it. MenuNext and
 * MenuPrevious move the selection, wrapping at both ends.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class UIMenu : VerticalStack
    {
        protected int selectedIndex = 0;
        public int SelectedIndex { get { return selectedIndex; } set { selectedIndex = value; } }

        public override void HandleInput(PixInputManager inputManager)
        {
            // The selected child gets this input before navigation runs, so the outgoing item also
            // sees the frame that moves the selection.
            children[selectedIndex].HandleInput(inputManager);
            if (inputManager.WasPressed("MenuNext"))
            {
                SelectIndex(selectedIndex + 1);
            }
            if (inputManager.WasPressed("MenuPrevious"))
            {
                SelectIndex(selectedIndex - 1);
            }
        }

        public void SelectIndex(int index)
        {
            SelectIndex(index, true);
        }

        public void SelectIndex(int index, bool userInitiated)
        {
            if (index == children.Count)
                index = 0;
            if (index < 0)
                index = children.Count - 1;
            // The hook runs before selectedIndex is updated, so overrides still read the old value
            // from the field.
            SelectionChanged(selectedIndex, index, userInitiated);
            selectedIndex = index;
        }

        public virtual void SelectionChanged(int oldIndex, int newIndex, bool userInitiated) { }
    }
}
