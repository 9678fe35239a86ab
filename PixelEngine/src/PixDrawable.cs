/*
 * Draws an image, or a sub-rectangle of it, at the inherited position and keeps the inherited
 * width and height equal to the drawn area so that collision boxes fit the sprite. Setting Image
 * sizes the object to the whole image, or to zero for null, while setting SrcRectangle sizes it to
 * that rectangle and makes Draw pass it on. Draw does nothing when the object is invisible, and
 * otherwise DrawAbsolute picks between camera-relative and screen coordinates.
 */
using Microsoft.Xna.Framework;
namespace PixelEngine
{
    public class PixDrawable : PixCollidableObject
    {
        private PixImage image;
        public float Depth = 0.5f;
        private Rectangle srcRectangle;
        /// <summary>
        /// SrcRectangle sets this to true and nothing here clears it.
        /// </summary>
        private bool haveSrcRectangle = false;
        private Color color = Color.White;
        private bool drawAbsolute = false;
        private bool visible = true;
        private float scale = 1.0f;

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public PixImage Image
        {
            get { return image; }
            // This resizes to the full image even when a source rectangle is in use, so assign
            // Image before SrcRectangle.
            set
            {
                image = value;
                if (image == null)
                {
                    width = height = 0;
                }
                else
                {
                    width = image.Width;
                    height = image.Height;
                }
            }
        }

        public float Scale
        {
            get { return scale; }
            // Scale only affects drawing, so width, height and the bounding box stay unscaled.
            set { scale = value; }
        }

        public Rectangle SrcRectangle
        {
            get { return srcRectangle; }
            set
            {
                srcRectangle = value;
                width = srcRectangle.Width;
                height = srcRectangle.Height;
                haveSrcRectangle = true;
            }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public bool DrawAbsolute
        {
            get { return drawAbsolute; }
            set { drawAbsolute = value; }
        }

        public override void Draw()
        {
            if (!visible) return;
            // The tint goes through FromNonPremultiplied, which multiplies RGB by alpha, so white
            // at alpha 128 becomes about (128,128,128,128).
            if (haveSrcRectangle)
            {
                if (drawAbsolute)
                {
                    PixGame.Instance.DrawImageAbsolute(Image, X, Y, Depth, ref srcRectangle, Color.FromNonPremultiplied(color.ToVector4()), scale);
                }
                else
                {
                    PixGame.Instance.DrawImage(Image, X, Y, Depth, ref srcRectangle, Color.FromNonPremultiplied(color.ToVector4()), scale);
                }
            }
            else
            {
                if (drawAbsolute)
                {
                    PixGame.Instance.DrawImageAbsolute(Image, X, Y, Depth, Color.FromNonPremultiplied(color.ToVector4()), scale);
                }
                else
                {
                    PixGame.Instance.DrawImage(Image, X, Y, Depth, Color.FromNonPremultiplied(color.ToVector4()), scale);
                }
            }
        }
    }
}
