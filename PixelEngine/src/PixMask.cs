/*
 * Holds an image's pixel colors as a flat array, with the image width as the span of one row, plus
 * an X and Y offset that animated entities move to the current frame.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class PixMask
    {
        private Color[] maskData;
        private int maskSpan;

        private int maskOffsetX;
        private int maskOffsetY;

        public Color[] MaskData
        {
            get { return maskData; }
        }

        public int MaskSpan
        {
            get { return maskSpan; }
        }

        public int MaskOffsetX
        {
            get { return maskOffsetX; }
            set { maskOffsetX = value; }
        }

        public int MaskOffsetY
        {
            get { return maskOffsetY; }
            set { maskOffsetY = value; }
        }

        public PixMask(PixImage image)
        {
            maskSpan = image.Width;
            // CacheData stores the array inside the image and returns that same array, so the mask
            // and the image share one copy.
            maskData = image.CacheData();
        }
    }
}
