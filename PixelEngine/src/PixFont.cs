/*
 * Reads a font sheet whose glyphs are separated by edge-colored lines and records a source
 * rectangle for each of the 95 characters from space onward. It then draws or measures text by
 * looking up those rectangles. The constructor first measures the border thickness and row height,
 * then scans each row left to right, wrapping to the next row at the image's right side.
 * DrawString sends each glyph to PixGame.Instance.DrawImageAbsolute, and MeasureString applies the
 * same advance rules without scale.
 */
using System.Text;
using Microsoft.Xna.Framework;
using System;

namespace PixelEngine
{
    public class PixFont
    {
        private const int startGlyph = 32;

        private int numGlyphs = 95;

        private int rowHeight;

        public float Spacing;

        public float LineSpacing;

        public int RowHeight
        {
            get { return rowHeight; }
        }

        private PixImage fontImage;

        private Rectangle[] glyphs;

        public PixFont(PixImage fontImage)
        {
            this.fontImage = fontImage;
            glyphs = new Rectangle[numGlyphs];
            Color[] fontPixel = fontImage.GetData();

            // Get Height of Font
            int borderThickness = 0;
            // The border is measured along the diagonal from the top-left corner. Row height is
            // then found by walking down from the inside corner to the next edge line. Example: a
            // border of 1 with the next edge at y=11 gives rowHeight 11, which the subtraction
            // below reduces to 10.
            while (IsEdge(fontPixel, borderThickness, borderThickness))
                borderThickness++;
            rowHeight = borderThickness;
            while (!IsEdge(fontPixel, borderThickness, rowHeight))
                rowHeight++;

            // get widths
            int currentGlyph;
            int y;
            int x;

            rowHeight = (rowHeight - borderThickness);
            currentGlyph = 0;
            y = x = borderThickness;
            while (currentGlyph < numGlyphs)
            {
                glyphs[currentGlyph] = new Rectangle();
                glyphs[currentGlyph].X = x;
                glyphs[currentGlyph].Y = y;
                glyphs[currentGlyph].Height = rowHeight;
                // A glyph's width is the run of non-edge pixels from its start. The following loop
                // skips the separating edge pixels to reach the next glyph's start.
                while (!IsEdge(fontPixel, x, y))
                    x++;
                glyphs[currentGlyph].Width = x - glyphs[currentGlyph].X;
                while (IsEdge(fontPixel, x, y))
                {
                    // Reaching the image's right side wraps to the next glyph row, one row height
                    // plus one border thickness lower; the x++ below brings x to the border inset.
                    if (x == fontImage.Width)
                    {
                        x = borderThickness - 1;
                        y += rowHeight + borderThickness;
                    }
                    x++;
                }
                currentGlyph++;
            }

            // Truncated to whole pixels, so a 10-pixel row gives 3.
            LineSpacing = (int)(rowHeight * 0.3f);
        }

        Color GetPixel(Color[] data, int x, int y)
        {
            return (data[y * fontImage.Width + x]);
        }

        bool IsEdge(Color[] data, int x, int y)
        {
            Color currentPixel = data[y * fontImage.Width + x];
            // Edge pixels are opaque with red and blue at 255; green is not checked.
            return ((currentPixel.A == 255) && (currentPixel.R == 255) && (currentPixel.B == 255));
        }

        public void DrawString(StringBuilder stringBuilder, float x, float y, float depth, Color color, float scale)
        {
            DrawString(stringBuilder.ToString(), x, y, depth, color, scale);
        }

        /// <summary>
        /// Characters must lie in the range 32 through 126, because each is mapped to glyphs by
        /// subtracting 32. A newline returns to x and moves down one scaled row plus LineSpacing,
        /// which is not scaled.
        /// </summary>
        public void DrawString(string text, float x, float y, float depth, Color color, float scale)
        {
            float nx, ny;
            nx = x;
            ny = y;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\n')
                {
                    nx = x;
                    ny += (rowHeight * scale) + LineSpacing;
                }
                else
                {
                    Rectangle r = glyphs[c - startGlyph];
                    PixGame.Instance.DrawImageAbsolute(fontImage, nx, ny, depth, ref r, color, scale);
                    // Spacing is added after every glyph and is not scaled.
                    nx += (r.Width * scale) + Spacing;
                }
            }
        }

        public void MeasureString(StringBuilder stringBuilder, out float width, out float height)
        {
            MeasureString(stringBuilder.ToString(), out width, out height);
        }

        /// <summary>
        /// Widths ignore scale, and each line's width includes Spacing after its last glyph. For
        /// two lines, width is the larger line width and height is rowHeight + LineSpacing +
        /// rowHeight.
        /// </summary>
        public void MeasureString(string text, out float width, out float height)
        {
            width = 0.0f;
            height = 0.0f;
            float lineWidth = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\n')
                {
                    width = Math.Max(width, lineWidth);
                    lineWidth = 0;
                    height += rowHeight + LineSpacing ;
                }
                else
                {
                    Rectangle r = glyphs[c - startGlyph];
                    lineWidth += r.Width + Spacing;
                }
            }
            width = Math.Max(width, lineWidth);
            height += rowHeight;
        }
    }
}
