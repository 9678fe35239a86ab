/*
 * Base class of the UI tree. A parent passes a slot rectangle to SetLayout. From it the element
 * builds a content rectangle: the subclass supplies a desired size, any fixed Width or Height
 * overrides it, padding is taken off, and alignment places the result inside the slot.
 * UpdateContentLayout then lets subclasses place their children. Parents size the slots with
 * GetSize, which adds padding to the desired content size. Draw paints an optional background and
 * then the contents. A Width or Height of 0 means no fixed size.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class UIElement
    {
        /// <summary>
        /// Dispatched when this element is clicked.
        /// </summary>
        public event UIClickEventHandler Clicked;

        /// <summary>
        /// Padding applies to both sides, so layout subtracts it twice from a size.
        /// </summary>
        protected float horizontalPadding;
        protected float verticalPadding;

        protected object tag;

        /// <summary>
        /// A hidden element skips layout and drawing, and containers also skip it for hit tests and
        /// input.
        /// </summary>
        protected bool visible = true;

        public bool Visible
        {
            get { return visible; }
            set
            {
                // VisibilityChanged fires only on a real change. Nothing here lays the element out
                // again, so stacks free or reclaim its space only on the next SetLayout pass from
                // above.
                if (visible != value)
                {
                    visible = value;
                    VisibilityChanged();
                }
            }
        }

        /// <summary>
        /// A value of 0 means the size comes from the content or the slot; any other value is the
        /// total size including padding.
        /// </summary>
        protected float width = 0;

        public float Width
        {
            get { return width; }
            set { width = value; }
        }

        protected float height = 0;

        public float Height
        {
            get { return height; }
            set { height = value; }
        }

        protected EHorizontalAlignment horizontalAlignment = EHorizontalAlignment.Left;

        public EHorizontalAlignment HorizontalAlignment
        {
            get { return horizontalAlignment; }
            set { horizontalAlignment = value; }
        }

        protected EVerticalAlignment verticalAlignment = EVerticalAlignment.Top;

        public EVerticalAlignment VerticalAlignment
        {
            get { return verticalAlignment; }
            set { verticalAlignment = value; }
        }

        public float HorizontalPadding
        {
            get { return horizontalPadding; }
            set { horizontalPadding = value; }
        }

        public float VerticalPadding
        {
            get { return verticalPadding; }
            set { verticalPadding = value; }
        }

        /// <summary>
        /// Containers multiply this into the alpha of their children's layouts; the background uses
        /// it directly.
        /// </summary>
        protected float alpha = 1;

        public float Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }

        protected Color backgroundColor = Color.Transparent;

        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        /// <summary>
        /// The slot rectangle given by the parent. UILayout is a struct, so SetLayout stores a
        /// copy.
        /// </summary>
        UILayout layout = new UILayout(Vector2.Zero, 0, 0, 1);

        public UILayout Layout
        {
            get { return layout; }
        }

        /// <summary>
        /// The padded, aligned rectangle inside the slot, where contents are drawn and hit-tested.
        /// </summary>
        protected UILayout contentLayout = new UILayout(Vector2.Zero, 0, 0, 1);

        public UILayout ContentLayout
        {
            get { return contentLayout; }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public virtual void VisibilityChanged()
        {

        }

        public void SetLayout(UILayout layout)
        {
            this.layout = layout;
            // A second pass runs when Width or Height is 0, because then the content size can
            // depend on the previous pass. WrappedTextBlock, for example, only builds the lines
            // that it measures during UpdateContentLayout.
            if (DoLayout())
                DoLayout();
        }

        private bool DoLayout()
        {
            if (!visible)
                return false;

            bool wasRelayoutTriggered;

            // Alpha is inherited from the slot; only containers mix the element's own alpha into
            // the slots they give their children.
            contentLayout.Alpha = layout.Alpha;

            // get desired size
            GetContentSize(out contentLayout.Width, out contentLayout.Height);

            wasRelayoutTriggered = width == 0 || height == 0;

            // A fixed size is the total size, so padding is removed: a Width of 100 with padding 5
            // leaves 90 for the content.
            if (width != 0)
                contentLayout.Width = width - horizontalPadding * 2;

            if (height != 0)
                contentLayout.Height = height - verticalPadding * 2;

            // With an empty desired size and no fixed size, the content fills the slot minus
            // padding.
            if (contentLayout.Width == 0)
            {
                contentLayout.Width = layout.Width - horizontalPadding * 2;
            }

            if (contentLayout.Height == 0)
            {
                contentLayout.Height = layout.Height - verticalPadding * 2;
            }
            
            switch (horizontalAlignment)
            {
                case EHorizontalAlignment.Left:
                    contentLayout.Offset.X = layout.Offset.X + horizontalPadding;
                    break;
                case EHorizontalAlignment.Right:
                    // For a slot at x 0 that is 200 wide, with padding 5 and content 50 wide, the
                    // content starts at 145 and ends 5 short of the right edge.
                    contentLayout.Offset.X = layout.Offset.X + layout.Width - horizontalPadding - contentLayout.Width;
                    break;
                case EHorizontalAlignment.Center:
                    // The padding is added and then subtracted, so it cancels: a slot from 0 to
                    // 200 with content 50 wide starts the content at 75.
                    contentLayout.Offset.X = layout.Offset.X + horizontalPadding + layout.Width / 2 - contentLayout.Width / 2 - horizontalPadding;
                    break;
                case EHorizontalAlignment.Stretch:
                    contentLayout.Offset.X = layout.Offset.X + horizontalPadding;
                    // Stretch ignores both the desired size and any fixed size and fills the slot
                    // minus padding.
                    contentLayout.Width = layout.Width - horizontalPadding * 2;
                    break;
            }

            switch (verticalAlignment)
            {
                case EVerticalAlignment.Top:
                    contentLayout.Offset.Y = layout.Offset.Y + verticalPadding;
                    break;
                case EVerticalAlignment.Bottom:
                    contentLayout.Offset.Y = layout.Offset.Y + layout.Height - verticalPadding - contentLayout.Height;
                    break;
                case EVerticalAlignment.Center:
                    // Works like the horizontal centering: the padding cancels, so the content
                    // sits halfway down the slot.
                    contentLayout.Offset.Y = layout.Offset.Y + verticalPadding + layout.Height / 2 - contentLayout.Height / 2 - verticalPadding;
                    break;
                case EVerticalAlignment.Stretch:
                    contentLayout.Offset.Y = layout.Offset.Y + verticalPadding;
                    contentLayout.Height = layout.Height - verticalPadding * 2;
                    break;
            }

            // Runs once the content rectangle is final, so subclasses place their children inside
            // it.
            UpdateContentLayout();

            // True when either size is not fixed, which tells SetLayout to run a second pass.
            return wasRelayoutTriggered;
        }

        

        public void Draw()
        {
            if (!visible)
                return;

            if (backgroundColor.A > 0)
            {
                // The background covers the content plus the padding on each side.
                Vector2 backgroundOffset = contentLayout.Offset - new Vector2(horizontalPadding, verticalPadding);
                Rectangle sourceRectangle = new Rectangle(0, 0, (int)(contentLayout.Width + horizontalPadding * 2), (int)(contentLayout.Height + verticalPadding * 2));

                // The background alpha is scaled by this element's own Alpha, not by the inherited
                // layout alpha: an alpha of 200 with Alpha 0.5 gives 100.
                PixGame.Instance.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage,
                    backgroundOffset.X,
                    backgroundOffset.Y,
                    PixUI.MidgroundDepth,
                    ref sourceRectangle,
                    new Color(backgroundColor.R, backgroundColor.G, backgroundColor.B, (int)(backgroundColor.A * Alpha)));
            }

            // Contents are drawn after the background.
            DrawContents();
        }

        public void GetSize(out float width, out float height)
        {
            // Returns the full size a parent sees. A fixed Width or Height is used as it is;
            // otherwise the desired content size plus padding on both sides is used. Text 40 wide
            // with padding 5 reports a width of 50.
            GetContentSize(out width, out height);
            if (this.width != 0)
                width = this.width;
            else
                width = width + horizontalPadding * 2;

            if (this.height != 0)
                height = this.height;
            else
                height = height + verticalPadding * 2;
        }

        /// <summary>
        /// A hook called at the end of every layout pass of a visible element.
        /// </summary>
        public virtual void UpdateContentLayout()
        {
        }

        /// <summary>
        /// The default desired size is 0, so a plain element fills its slot.
        /// </summary>
        protected virtual void GetContentSize(out float width, out float height)
        {
            width = 0;
            height = 0;
        }

        protected virtual void DrawContents()
        {
        }

        public virtual void HandleInput(PixInputManager inputManager)
        {
        }

        public virtual bool HandleClick(Vector2 clickPos)
        {
            // The handler's return value becomes the result and tells whether the click was
            // handled. With several handlers attached, only the last one's result is returned;
            // with none, the click counts as not handled.
            if (Clicked != null) return Clicked(this, new UIClickEventArgs() { ClickPosition = clickPos });
            return false;
        }
    }
}
