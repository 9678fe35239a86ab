/*
 * Lays trophies out as a two-row grid of TrophyElement tiles, with the selected trophy's name and
 * description underneath, and moves a wrapping selection in response to menu input. The
 * constructor fills trophyElements in grid order, so a flat index maps to a row and column through
 * the columns count. SelectIndex normalises the index, and UpdateSelected moves the highlight and
 * rewrites the caption. Update refreshes every tile from its trophy and resets the selection to
 * the first tile.
 */
namespace KungFuFight
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;
    using PixelEngine;

    #endregion Using Directives

    public class TrophyDisplay : VerticalStack
    {
        private List<TrophyElement> trophyElements = new List<TrophyElement>();

        private TextBlock trophyName;

        private TextBlock trophyDesc;

        private int selectedIndex, rows, columns;

        private TrophyElement selectedElement;

        public TrophyDisplay(List<Trophy> trophies)
        {
            HorizontalAlignment = EHorizontalAlignment.Center;
            VerticalAlignment = EVerticalAlignment.Center;

            rows = 2;
            // Columns round up so every trophy fits: 5 trophies give Ceiling(2.5) = 3 columns,
            // with 3 tiles in the first row and 2 in the second.
            columns = (int)Math.Ceiling((float)trophies.Count / rows);

            HorizontalStack hstack;
            int trophyIndex = 0;
            for (int r = 0; r < rows; r++)
            {
                hstack = new HorizontalStack();
                hstack.HorizontalAlignment = EHorizontalAlignment.Center;
                for (int c = 0; c < columns; c++)
                {
                    // Stops filling once the trophies run out, which leaves the last row short.
                    if (trophyIndex == trophies.Count)
                    {
                        break;
                    }

                    TrophyElement element = new TrophyElement(trophies[trophyIndex]);
                    trophyElements.Add(element);
                    hstack.Children.Add(element);
                    trophyIndex++;
                }

                Children.Add(hstack);
            }

            Children.Add(trophyName = new TextBlock { HorizontalAlignment = EHorizontalAlignment.Center, VerticalPadding = 5, TextColor = new Color(255, 255, 0) });
            Children.Add(trophyDesc = new TextBlock { HorizontalAlignment = EHorizontalAlignment.Center, Height = 30 });
            // Requires at least one trophy, because the caption is filled from element 0 straight
            // away.
            UpdateSelected();
        }

        public void Update()
        {
            foreach (TrophyElement trophy in trophyElements)
            {
                trophy.Update();
            }

            SelectIndex(0);
        }

        /// <summary>
        /// Clears the previous tile's highlight before switching, so only one tile shows as
        /// selected. Locked trophies hide their name and description behind a generic hint.
        /// </summary>
        private void UpdateSelected()
        {
            if (selectedElement != null)
            {
                selectedElement.Selected = false;
            }

            selectedElement = trophyElements[selectedIndex];
            Trophy trophy = selectedElement.Trophy;

            if (trophy.Unlocked)
            {
                if (trophy.Awarded)
                {
                    trophyName.Text = trophy.Name + " (Awarded!)";
                }
                else
                {
                    trophyName.Text = trophy.Name + " (Not Yet Awarded)";
                }

                trophyDesc.Text = trophy.Description;
            }
            else
            {
                trophyName.Text = "Locked";
                trophyDesc.Text = "This trophy has not yet been discovered.\nExperiment and try to unlock it.";
            }

            selectedElement.Selected = true;
        }

        /// <summary>
        /// Back leaves the screen by popping the game state. Only one direction is handled per
        /// call, checked in the order right, left, up, down. Up and down move by a whole row width.
        /// </summary>
        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);

            if (inputManager.WasPressed("MenuBack"))
            {
                PixGame.Instance.PlaySound("MenuMove");
                PixGame.Instance.PopGameState();
            }

            if (inputManager.WasPressed("MenuRight"))
            {
                PixGame.Instance.PlaySound("MenuMove");
                SelectIndex(selectedIndex + 1);
            }
            else if (inputManager.WasPressed("MenuLeft"))
            {
                PixGame.Instance.PlaySound("MenuMove");
                SelectIndex(selectedIndex - 1);
            }
            else if (inputManager.WasPressed("MenuUp"))
            {
                PixGame.Instance.PlaySound("MenuMove");
                SelectIndex(selectedIndex - columns);
            }
            else if (inputManager.WasPressed("MenuDown"))
            {
                PixGame.Instance.PlaySound("MenuMove");
                SelectIndex(selectedIndex + columns);
            }
        }

        /// <summary>
        /// Wraps by adding or subtracting the count once, which covers moves of at most one row.
        /// With 5 trophies and 3 columns, Left from 0 gives -1, wrapped to 4, and Up from 1 gives
        /// -2, wrapped to 3.
        /// </summary>
        public void SelectIndex(int index)
        {
            if (index >= trophyElements.Count)
            {
                index -= trophyElements.Count;
            }

            if (index < 0)
            {
                index += trophyElements.Count;
            }

            selectedIndex = index;
            UpdateSelected();
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
    }
}
