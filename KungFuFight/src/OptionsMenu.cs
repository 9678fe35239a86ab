/*
 * Options menu rows that show a name and, in the value row types, a current value bound by
 * reflection to a named property of a source object. Each bound row reads the property with
 * GetProperty(...).GetValue, writes it with SetValue, then calls UpdateBinding to redraw its value
 * text. Input on the focused row steps the value or runs an action. OptionsMenu owns the rows as
 * its children, moves the highlight when the selection changes and pops the current game state on
 * MenuBack.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PixelEngine;

namespace KungFuFight
{
    public class OptionsMenuItem : HorizontalStack
    {
        /// <summary>
        /// Shared styling, read when an item is constructed, so changing it affects only items
        /// built afterwards. Font reads PixGame.Instance when the class is first used, so the game
        /// instance must exist by then.
        /// </summary>
        public static Color ItemHighlightColor = new Color(255, 255, 0, 255);
        public static Color TextColor = new Color(255, 255, 255, 255);
        public static PixFont Font = PixGame.Instance.DefaultFont;
        public static float ColumnWidth = 250;

        private TextBlock nameTextBlock;

        /// <summary>
        /// Write-only; recolors only the name text, leaving any value text in TextColor.
        /// </summary>
        public bool Selected
        {
            set { nameTextBlock.TextColor = value ? ItemHighlightColor : TextColor; }
        }

        public OptionsMenuItem(string name)
            : base()
        {
            HorizontalAlignment = EHorizontalAlignment.Center;
            VerticalPadding = 5;

            nameTextBlock = new TextBlock(name);
            nameTextBlock.Width = ColumnWidth;
            nameTextBlock.TextColor = TextColor;
            nameTextBlock.Font = Font;
            Children.Add(nameTextBlock);
        }
        /// <summary>
        /// No-op for rows without a bound value, such as action rows; OptionsMenu.UpdateBindings
        /// calls it on every row.
        /// </summary>
        public virtual void UpdateBinding() { }
    }

    public class ActionOptionsMenuItem : OptionsMenuItem
    {
        private System.Action action;

        public ActionOptionsMenuItem(string text, System.Action action)
            : base(text)
        {
            this.action = action;
        }

        /// <summary>
        /// Runs the action on MenuSelect only and, unlike the value rows, does not call PlaySound
        /// itself.
        /// </summary>
        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            if (inputManager.WasPressed("MenuSelect"))
            {
                action();
            }
        }
    }


    public class EnumerationOptionsMenuItem : OptionsMenuItem
    {
        /// <summary>
        /// The property must be an int used directly as an index into values, so it has to stay
        /// within 0 to values.Length - 1 or UpdateBinding throws.
        /// </summary>
        private object srcObject;
        private string property;

        private TextBlock valueTextBlock;
        private string[] values;

        public EnumerationOptionsMenuItem(string name, object srcObject, string property, string[] values)
            : base(name)
        {
            this.srcObject = srcObject;
            this.property = property;
            this.values = values;

            // The initial text is replaced by UpdateBinding at the end of the constructor.
            valueTextBlock = new TextBlock("Blah");
            valueTextBlock.VerticalAlignment = EVerticalAlignment.Bottom;
            valueTextBlock.Font = Font;
            valueTextBlock.TextColor = TextColor;
            Children.Add(valueTextBlock);

            UpdateBinding();
        }

        public int GetValue()
        {
            return (int)srcObject.GetType().GetProperty(property).GetValue(srcObject, null);
        }

        public void SetValue(int value)
        {
            srcObject.GetType().GetProperty(property).SetValue(srcObject, value, null);
            UpdateBinding();
        }

        public override void UpdateBinding()
        {
            valueTextBlock.Text = values[GetValue()];
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);

            if (inputManager.WasPressed("MenuRight") || inputManager.WasPressed("MenuSelect"))
            {
                PixGame.Instance.PlaySound("MenuSelect");
                // MenuSelect steps forward like MenuRight, wrapping at the end: with three values,
                // index 2 goes to 0.
                int currentValue = GetValue() + 1;
                if (currentValue == values.Length)
                {
                    currentValue = 0;
                }
                SetValue(currentValue);
            }
            else if (inputManager.WasPressed("MenuLeft"))
            {
                PixGame.Instance.PlaySound("MenuSelect");
                // Stepping left wraps the other way: index 0 goes to values.Length - 1.
                int currentValue = GetValue() - 1;
                if (currentValue < 0)
                {
                    currentValue = values.Length - 1;
                }
                SetValue(currentValue);
            }
        }
    }

    public class BooleanOptionsMenuItem : OptionsMenuItem
    {
        private object srcObject;
        private string property;
        /// <summary>
        /// Changes only how the value is displayed; SetValue and HandleInput work on the raw
        /// property.
        /// </summary>
        private bool invert;

        private TextBlock valueTextBlock;

        /// <summary>
        /// text1 is shown when the displayed value is false and text2 when it is true; with invert
        /// set, a raw true shows text1.
        /// </summary>
        string text1, text2;

        public BooleanOptionsMenuItem(string name, object srcObject, string property, string text1, string text2, bool invert)
            : base(name)
        {
            this.srcObject = srcObject;
            this.property = property;
            this.text1 = text1;
            this.text2 = text2;
            this.invert = invert;

            valueTextBlock = new TextBlock(text1);
            valueTextBlock.VerticalAlignment = EVerticalAlignment.Bottom;
            valueTextBlock.Font = Font;
            valueTextBlock.TextColor = TextColor;
            Children.Add(valueTextBlock);

            UpdateBinding();
        }

        public bool GetValue()
        {
            return (bool)srcObject.GetType().GetProperty(property).GetValue(srcObject, null);
        }

        public void SetValue(bool value)
        {
            srcObject.GetType().GetProperty(property).SetValue(srcObject, value, null);
            UpdateBinding();
        }

        public override void UpdateBinding()
        {
            bool value = GetValue();
            if (invert)
            {
                value = !value;
            }
            if (value)
            {
                valueTextBlock.Text = text2;
            }
            else
            {
                valueTextBlock.Text = text1;
            }
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);

            if (inputManager.WasPressed("MenuLeft") || inputManager.WasPressed("MenuRight") || inputManager.WasPressed("MenuSelect"))
            {
                PixGame.Instance.PlaySound("MenuSelect");
                // Left, right and select all toggle the same way, since a boolean has only two
                // states.
                SetValue(!GetValue());
            }
        }
    }


    /// <summary>
    /// Shows a float property as a whole percentage and moves it in tenths between 0 and 1.
    /// </summary>
    public class PercentOptionsMenuItem : OptionsMenuItem
    {
        private object srcObject;
        private string property;

        private TextBlock percentText;

        public PercentOptionsMenuItem(string name, object srcObject, string property)
            : base(name)
        {
            this.srcObject = srcObject;
            this.property = property;

            percentText = new TextBlock("50%");
            percentText.VerticalAlignment = EVerticalAlignment.Bottom;
            percentText.Font = Font;
            percentText.TextColor = TextColor;
            Children.Add(percentText);

            UpdateBinding();
        }

        public float GetValue()
        {
            // The property must be a float; the unboxing cast to float fails for a boxed double.
            return (float)srcObject.GetType().GetProperty(property).GetValue(srcObject, null);
        }

        public void SetValue(float value)
        {
            srcObject.GetType().GetProperty(property).SetValue(srcObject, value, null);
            UpdateBinding();
        }

        public override void UpdateBinding()
        {
            float value = GetValue();
            // Rounding to a whole percent hides float error from repeated 0.1 steps; a stored
            // 0.70000005 shows as 70%.
            percentText.Text = ((int)(Math.Round(value * 100))).ToString() + "%";
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);

            if (inputManager.WasPressed("MenuLeft"))
            {
                PixGame.Instance.PlaySound("MenuSelect");
                // Clamping keeps the value in 0 to 1, so pressing left at 0.05 gives 0, not -0.05.
                SetValue(PixUtil.Clamp(GetValue() - 0.1f, 0, 1));
            }
            else if (inputManager.WasPressed("MenuRight"))
            {
                PixGame.Instance.PlaySound("MenuSelect");
                SetValue(PixUtil.Clamp(GetValue() + 0.1f, 0, 1));
            }
        }
    }

    /// <summary>
    /// Provides ways to adjust core options for the software (Resolution,
    /// audio, etc.).  Can be used both at the start of the game (before
    /// GameApp exists or the game has been initialized,, and within the
    /// game).
    /// </summary>
    public class OptionsMenu : UIMenu
    {
        /// <summary>
        /// Leaves the menu with no rows; SetMenuItems must run before any selection change, because
        /// SelectionChanged indexes Children.
        /// </summary>
        public OptionsMenu()
            : base()
        {
        }

        public OptionsMenu(List<OptionsMenuItem> menuItems)
        {
            SetMenuItems(menuItems);
        }

        /// <summary>
        /// Replaces all current children and highlights the first row; the list must not be empty
        /// because Children[0] is read.
        /// </summary>
        public void SetMenuItems(List<OptionsMenuItem> menuItems)
        {
            Children.Clear();
            foreach (OptionsMenuItem item in menuItems)
            {
                Children.Add(item);
            }

            ((OptionsMenuItem)Children[0]).Selected = true;
        }

        /// <summary>
        /// Refreshes every row's value text, for use after bound properties were changed outside
        /// the menu; every child must be an OptionsMenuItem for the cast in the loop.
        /// </summary>
        public void UpdateBindings()
        {
            foreach (OptionsMenuItem child in Children)
            {
                child.UpdateBinding();
            }
        }

        /// <summary>
        /// The sound plays only for user moves that actually change the row. The highlight update
        /// runs in all cases, and clearing the old row before setting the new one leaves the row
        /// selected when both indexes match.
        /// </summary>
        public override void SelectionChanged(int oldIndex, int newIndex, bool userInitiated)
        {
            base.SelectionChanged(oldIndex, newIndex, userInitiated);
            if (userInitiated && oldIndex != newIndex)
            {
                PixGame.Instance.PlaySound("MenuMove");
            }
            ((OptionsMenuItem)Children[oldIndex]).Selected = false;
            ((OptionsMenuItem)Children[newIndex]).Selected = true;
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);

            // MenuBack closes the menu by popping the current game state, whichever row has focus.
            if (inputManager.WasPressed("MenuBack"))
            {
                PixGame.Instance.PlaySound("MenuMove");
                PixGame.Instance.PopGameState();
            }
        }
    }
}
