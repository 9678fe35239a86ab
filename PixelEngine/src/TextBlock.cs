/*
 * A UI element that shows one PixText drawn in screen coordinates. Changing the text, font or
 * scale measures the text again, and the scaled size becomes the desired content size used by
 * layout. Color and position reach the PixText only when the color changes or a layout pass runs,
 * so the text moves only after layout.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class TextBlock : UIElement
    {
        public string Text
        {
            get { return text.Text; }
            set
            {
                text.Text = value;
                // The text is measured again so that the next layout sees the new size; nothing
                // here asks for that layout pass.
                CalculateTextSize();
            }
        }

        Color baseColor = Color.White;

        public Color TextColor
        {
            get { return baseColor; }
            set
            {
                baseColor = value;
                UpdateTextColor();
            }
        }

        public PixFont Font
        {
            get { return text.Font; }
            set
            {
                text.Font = value;
                CalculateTextSize();
            }
        }

        public float FontScale
        {
            get { return text.Scale; }
            set
            {
                text.Scale = value;
                CalculateTextSize();
            }
        }

        private PixText text;

        float textWidth;
        float textHeight;
        float absTextWidth;

        public TextBlock()
        {
            // DrawAbsolute keeps the text in screen space, which matches the absolute coordinates
            // that UIElement uses to draw backgrounds.
            text = new PixText() { DrawAbsolute = true };
        }

        public TextBlock(string text)
            : this()
        {
            this.text.Text = text;
            CalculateTextSize();
        }

        public override void UpdateContentLayout()
        {
            base.UpdateContentLayout();
            // Layout is the point where the content offset becomes final, so color and position
            // are refreshed here.
            UpdateTextColor();
        }

        private void UpdateTextColor()
        {
            // The alpha is scaled by the inherited layout alpha: a base alpha of 255 with a layout
            // alpha of 0.5 gives 127 after truncation.
            text.Color = new Color(baseColor.R, baseColor.G, baseColor.B, (int)(baseColor.A * ContentLayout.Alpha));

            // fix offset
            text.X = ContentLayout.Offset.X;
            text.Y = ContentLayout.Offset.Y;
        }

        protected override void DrawContents()
        {
            text.Draw();
        }

        protected override void GetContentSize(out float width, out float height)
        {
            width = textWidth;
            height = textHeight;
        }

        private void CalculateTextSize()
        {
            textWidth = text.Width;
            textHeight = text.Height;

            // absTextWidth holds the unscaled width and is not read anywhere.
            absTextWidth = textWidth;

            // The measured size is treated as unscaled and multiplied here; at scale 2, a text
            // measuring 50x12 reports 100x24.
            textWidth *= text.Scale;
            textHeight *= text.Scale;
        }
    }
}
