/*
 * Shows an image, or a region of it, as a UI element by driving a PixDrawable in absolute
 * coordinates. The element takes its size from the drawable. Each layout pass moves the drawable
 * to the content offset and rebuilds its tint with the combined opacity.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PixelEngine
{
    public class ImageElement : UIElement
    {
        private PixDrawable drawable;
        public float Scale { get { return drawable.Scale; } set { drawable.Scale = value; } }
        public PixImage Image { get { return drawable.Image; } set { drawable.Image = value; } }
        public Rectangle SourceRectangle { get { return drawable.SrcRectangle; } set { drawable.SrcRectangle = value; } }


        private Color color = Color.White;
        /// <summary>
        /// drawable.Color is rebuilt only in UpdateContentLayout, so changing the tint reruns
        /// layout for it to take effect.
        /// </summary>
        public Color Color { get { return color; } set { color = value; UpdateContentLayout(); } }


        private float zOffset;
        public float ZOffset { get { return zOffset; } set { zOffset = value; drawable.Depth = PixUI.MidgroundDepth + zOffset; } }

        public ImageElement()
        {
            drawable = new PixDrawable() { DrawAbsolute = true };
        }

        /// <summary>
        /// Chaining to this() creates the drawable before the image is assigned to it.
        /// </summary>
        public ImageElement(PixImage image, Color color) : this()
        {
            drawable.Image = image;
            this.color = color;
        }

        public ImageElement(PixImage image) : this(image, Color.White) { }

        public ImageElement(String imageName, Color color) : this(PixGame.Instance.GetImage(imageName), color) { }

        public ImageElement(String imageName) : this(imageName, Color.White) { }

        public override void UpdateContentLayout()
        {
            base.UpdateContentLayout();

            drawable.X = ContentLayout.Offset.X;
            drawable.Y = ContentLayout.Offset.Y;

            // A source rectangle of zero width counts as unset. It is replaced by one that covers
            // the full content size from the image origin.
            if (drawable.Image != null && drawable.SrcRectangle.Width == 0)
            {
                drawable.SrcRectangle = new Rectangle(0, 0, (int)contentLayout.Width, (int)contentLayout.Height);
            }

            // Example: a layout alpha of 0.5 and an element alpha of 1 give a tint alpha of 127.
            drawable.Color = new Color(color.R, color.G, color.B, (int)(ContentLayout.Alpha * alpha * 255));


        }

        protected override void DrawContents()
        {
            if(drawable.Image != null)
                drawable.Draw();
        }

        protected override void GetContentSize(out float width, out float height)
        {
            width = drawable.Width;
            height = drawable.Height;
        }
    }
}
