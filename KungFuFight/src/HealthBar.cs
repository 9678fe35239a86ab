/*
 * Draws a labelled health bar. The constructor sizes the dock from the minimap and bar images and
 * lays out a yellow label beside the bar image. Each draw then repeats one segment image NumHealth
 * times across that bar.
 */
using PixelEngine;

namespace KungFuFight
{
    public class HealthBar : Dock
    {
        int numHealth = 6;

        public int NumHealth
        {
            get { return numHealth; }
            set { numHealth = value; }
        }

        PixDrawable healthSegment;
        ImageElement healthBar;

        public HealthBar()
        {
            HorizontalAlignment = EHorizontalAlignment.Right;
            VerticalAlignment = EVerticalAlignment.Top;
            VerticalPadding = 40;
            // The width comes from the "MiniMap" image, so this dock matches MiniMap, which uses
            // the same image width and the same top-right alignment.
            Width = PixGame.Instance.GetImage("MiniMap").Width;
            Height = PixGame.Instance.GetImage("HealthBar").Height;

            healthSegment = new PixDrawable()
            {
                Image = PixGame.Instance.GetImage("HealthSegment"),
                DrawAbsolute = true
            };

            healthBar = new ImageElement()
            {
                Image = PixGame.Instance.GetImage("HealthBar"),
                ZOffset = .01f,
                HorizontalPadding = 10
            };

            Children.Add(new HorizontalStack()
                {
                    Children = {
                        new TextBlock()
                        {
                            Text = "Warlord",
                            HorizontalAlignment = EHorizontalAlignment.Right,
                            HorizontalPadding = 15,
                            VerticalAlignment = EVerticalAlignment.Center,
                            TextColor = new Microsoft.Xna.Framework.Color(255, 255, 0)
                        },
                        healthBar
                    }
                }
            );
        }

        protected override void DrawContents()
        {
            base.DrawContents();

            // The position is recomputed on every draw from the bar image's laid-out position, so
            // the segments follow the bar wherever layout puts it. The 10-pixel inset on both axes
            // moves the first segment in from the bar's corner.
            healthSegment.X = healthBar.ContentLayout.Offset.X + 10;
            healthSegment.Y = healthBar.ContentLayout.Offset.Y + 10;

            // Segments are drawn edge to edge. With NumHealth 3 and a 20-pixel segment they start
            // at offsets 10, 30 and 50 from the bar. A NumHealth of zero or less draws none.
            for (int i = 0; i < numHealth; i++)
            {
                healthSegment.Draw();
                healthSegment.X += healthSegment.Width;
            }
        } 
    }
}
