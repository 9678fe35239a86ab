/*
 * Base for elements that hold one child and surround it with insets on each side. The reported
 * size is the child's size plus the insets. On layout, the child is placed inside the content area
 * shrunk by those same insets. Drawing, and input when the child is visible, are passed on to the
 * child if there is one.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class UIElementWrapper : UIElement
    {
        protected float leftWrapWdith = 0;
        protected float rightWrapWidth = 0;
        protected float topWrapHeight = 0;
        protected float bottomWrapHeight = 0;

        private UIElement child;
        public UIElement Child
        {
            get { return child; }
            set { child = value; }
        }

        protected override void GetContentSize(out float width, out float height)
        {
            width = 0;
            height = 0;
            if (child != null)
                child.GetSize(out width, out height);
            width += leftWrapWdith + rightWrapWidth;
            height += topWrapHeight + bottomWrapHeight;
        }

        public override void UpdateContentLayout()
        {
            if (child != null)
            {
                // Example: content at (0,0) sized 100x50 with all insets at 2 places the child at
                // (2,2), sized 96x46, and passes along this element's alpha.
                child.SetLayout(new UILayout(new Vector2(ContentLayout.Offset.X + leftWrapWdith, ContentLayout.Offset.Y + topWrapHeight), ContentLayout.Width - (leftWrapWdith + rightWrapWidth), ContentLayout.Height - (topWrapHeight + bottomWrapHeight), alpha));
            }
        }
        
        protected override void DrawContents()
        {
            if (child != null)
                child.Draw();
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            if(child != null && child.Visible)
                child.HandleInput(inputManager);
        }

    }
}
