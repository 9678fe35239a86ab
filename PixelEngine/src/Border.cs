/*
 * Draws a solid outline of a chosen color and thickness around a wrapped child. Setting the
 * thickness also sets the base class's four insets, so the reported size grows and the child's
 * area shrinks by that amount on each side. UpdateContentLayout rebuilds the four edge strips from
 * the current content layout, and DrawContents then fills them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace PixelEngine
{
    public class Border : UIElementWrapper
    {
        private Color borderColor;
        private float borderThickness;

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        public float BorderThickness
        {
            get
            {
                return borderThickness;
            }
            set
            {
                borderThickness = value;
                // All four insets stay equal to the thickness, which keeps the child inside the
                // edge strips.
                bottomWrapHeight = leftWrapWdith = topWrapHeight = rightWrapWidth = borderThickness;
            }
        }

        private Rectangle top;
        private Rectangle bottom;
        private Rectangle right;
        private Rectangle left;

        public Border() : base()
        {
            HorizontalAlignment = EHorizontalAlignment.Stretch;
            VerticalAlignment = EVerticalAlignment.Stretch;
        }

        public Border(Color borderColor, float borderThickness)
        {
            this.borderColor = borderColor;
            // This goes through the property rather than the field so the four wrap insets are set
            // as well.
            BorderThickness = borderThickness;
        }

        public override void UpdateContentLayout()
        {
            base.UpdateContentLayout();

            // Example: offset (10,20), size 100x50 and thickness 2 give top (10,20,100,2), bottom
            // (10,68,100,2), left (10,20,2,50) and right (108,20,2,50). The corners overlap, and
            // float values truncate to int.
            top = new Rectangle((int)ContentLayout.Offset.X, (int)ContentLayout.Offset.Y, (int)ContentLayout.Width, (int)borderThickness);
            bottom = new Rectangle((int)ContentLayout.Offset.X, (int)(ContentLayout.Offset.Y + ContentLayout.Height - borderThickness), (int)ContentLayout.Width, (int)borderThickness);
            left = new Rectangle((int)ContentLayout.Offset.X, (int)ContentLayout.Offset.Y, (int)borderThickness, (int)ContentLayout.Height);
            right = new Rectangle((int)(ContentLayout.Offset.X + ContentLayout.Width - borderThickness), (int)ContentLayout.Offset.Y, (int)borderThickness, (int)ContentLayout.Height);
        }

        protected override void DrawContents()
        {
            // Each strip is the single white pixel stretched over it and tinted by borderColor,
            // which makes a solid bar. The child is drawn afterwards, in base.DrawContents.
            PixGame.Instance.DrawImage(PixGame.Instance.SingleWhitePixelImage, PixUI.MidgroundDepth, ref top, borderColor);
            PixGame.Instance.DrawImage(PixGame.Instance.SingleWhitePixelImage, PixUI.MidgroundDepth, ref bottom, borderColor);
            PixGame.Instance.DrawImage(PixGame.Instance.SingleWhitePixelImage, PixUI.MidgroundDepth, ref left, borderColor);
            PixGame.Instance.DrawImage(PixGame.Instance.SingleWhitePixelImage, PixUI.MidgroundDepth, ref right, borderColor);
            base.DrawContents();
        }
    }
}
