/*
 * Draws a scrolling minimap. A fixed hero marker and distance text sit over a map image. Each draw
 * converts stored checkpoint world positions into pixel offsets relative to the player's current
 * X, drawing only those inside the visible strip.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
    public class MiniMap : Dock
    {
        /// <summary>
        /// scale is world units per minimap pixel. baseOffset is the inner margin on each side, and
        /// playerOffset is the pixel column where the hero appears.
        /// </summary>
        float scale = 50;
        int baseOffset = 5;
        int playerOffset = 25;
        int displaySize;
        List<int> checkPoints = new List<int>();

        PixDrawable checkPointImage;
        TextBlock distanceBlock;

        public MiniMap()
        {
            HorizontalAlignment = EHorizontalAlignment.Right;
            VerticalAlignment = EVerticalAlignment.Top;
            Width = PixGame.Instance.GetImage("MiniMap").Width;
            Alpha = .5f;

            checkPointImage = new PixDrawable()
            {
                Image = PixGame.Instance.GetImage("CheckPointMapMarker"),
                DrawAbsolute = true,
                Color = new Color(1, 1, 1, Alpha)
            };

            // The usable strip width is the image width minus both margins, e.g. 110 - 2 * 5 = 100
            // pixels.
            displaySize = PixGame.Instance.GetImage("MiniMap").Width - baseOffset * 2;
               

            Children.Add(new ImageElement()
            {
                Image = PixGame.Instance.GetImage("HeroMapMarker"),
                HorizontalPadding = baseOffset + playerOffset-5,
                VerticalPadding = 5,
                ZOffset = -.05f
            });

            distanceBlock = new TextBlock()
            {
                Font = PixGame.Instance.GetFont("Speech"),
                HorizontalPadding = baseOffset + playerOffset + 20,
                VerticalPadding = 0
            };

            Children.Add(distanceBlock);

            Children.Add(new ImageElement()
            {
                Image = PixGame.Instance.GetImage("MiniMap"),
                VerticalPadding = 25,
                ZOffset = -.1f
            });
        }

        public void ClearCheckpoints()
        {
            checkPoints.Clear();
        }

        public void AddCheckpoint(int pos)
        {
            // Drawing stops at the first checkpoint past the visible range, so positions must be
            // added in ascending order for later ones to appear.
            checkPoints.Add(pos);
        }

        int lastDistance;

        public void SetDistance(int distance)
        {
            // The text is rebuilt only when the value changes. Since lastDistance starts at 0, a
            // first call with 0 returns early and leaves the text unset.
            if (distance == lastDistance)
            {
                return;
            }
            lastDistance = distance;
            distanceBlock.Text = distance.ToString() + "m";
        }

        protected override void DrawContents()
        {
            var hero = KungFuGame.Instance.Player;

            // Example: with hero.X = 2000, minX = 2000 - 25 * 50 = 750. With displaySize 100 and a
            // 10-pixel marker, maxX = 750 + 90 * 50 = 5250. A checkpoint at 3000 then lands at 5 +
            // 2250 / 50 = 50 pixels from the left.
            var minX = hero.X - playerOffset * scale;
            var maxX = minX + (displaySize - checkPointImage.Width) * scale;

            checkPointImage.Y = ContentLayout.Offset.Y + 30 - checkPointImage.Height;

            for (int i = 0; i < checkPoints.Count; i++)
            {
                int checkPoint = checkPoints[i];

                if (checkPoint < minX)
                {
                    continue;
                }
                else if (checkPoint > maxX)
                {
                    break;
                }

                checkPointImage.X = ContentLayout.Offset.X + baseOffset + (checkPoint - minX) / scale;
                checkPointImage.Draw();
            }

            base.DrawContents();
        }
    }
}
