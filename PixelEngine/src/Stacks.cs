/*
 * Three list containers that size and place their children. VerticalStack and HorizontalStack
 * report a desired size: the visible children summed along their axis, and the largest child
 * across it. They then share any leftover content space evenly among the visible children, as
 * extra room after each one. Dock gives every child its whole content area, so the children
 * overlap. All three pass their content alpha times their own alpha down to the children.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class VerticalStack : ListUIElement
    {
        /// <summary>
        /// Desired height is the sum of the visible children's full sizes and desired width is the
        /// widest of them; children of 40x10 and 30x20 give 40x30.
        /// </summary>
        protected override void GetContentSize(out float width, out float height)
        {
            width = 0;
            height = 0;

            float childWidth;
            float childHeight;

            foreach (UIElement child in children)
            {
                if (!child.Visible)
                    continue;

                child.GetSize(out childWidth, out childHeight);

                if (childWidth > width) width = childWidth;

                height += childHeight;
            }
        }

        public override void UpdateContentLayout()
        {
            float childrenTotalHeight = 0;
            int visibleChildrenCount = 0;
            float verticalSpacing;
            float childWidth;
            float childHeight;
            float y = 0;

            foreach (UIElement child in children)
            {
                if (!child.Visible)
                    continue;

                child.GetSize(out childWidth, out childHeight);
                childrenTotalHeight += childHeight;
                visibleChildrenCount += 1;
            }

            // The leftover height is split evenly. A content height of 100 with children 10 and 20
            // high gives (100-30)/2 = 35, so the slots are 45 and 55 high. If the children need
            // more than the content height, the spacing is negative and each slot shrinks below
            // its child's size. With no visible children this is a floating-point division by
            // zero, which does not throw, and the loop below uses nothing.
            verticalSpacing = (this.ContentLayout.Height - childrenTotalHeight) / visibleChildrenCount;
            
            foreach (UIElement child in children)
            {
                if (!child.Visible)
                    continue;

                child.GetSize(out childWidth, out childHeight);
                // Each child gets the full content width and a slot stacked down from the top; the
                // child's own alignment then places it inside that slot.
                child.SetLayout(new UILayout(
                    new Vector2(this.ContentLayout.Offset.X, this.ContentLayout.Offset.Y + y),
                    this.ContentLayout.Width,
                    childHeight + verticalSpacing,
                    this.ContentLayout.Alpha * alpha));
                // Advancing by the slot height, not the child height, spreads the leftover space
                // between children.
                y += childHeight + verticalSpacing;
            }
        }
    }

    public class HorizontalStack : ListUIElement
    {
        /// <summary>
        /// The horizontal form of VerticalStack: widths of the visible children are summed and the
        /// tallest height is kept.
        /// </summary>
        protected override void GetContentSize(out float width, out float height)
        {
            width = 0;
            height = 0;

            float childWidth;
            float childHeight;

            foreach (UIElement child in children)
            {
                if (!child.Visible)
                    continue;

                child.GetSize(out childWidth, out childHeight);

                if (childHeight > height) height = childHeight;

                width += childWidth;
            }
        }

        public override void UpdateContentLayout()
        {
            float childrenTotalWidth = 0;
            int visibleChildrenCount = 0;
            float horizontalSpacing;
            float childWidth;
            float childHeight;
            float x = 0;

            foreach (UIElement child in children)
            {
                if (!child.Visible)
                    continue;

                child.GetSize(out childWidth, out childHeight);
                childrenTotalWidth += childWidth;
                visibleChildrenCount += 1;
            }

            // A content width of 200 with children 50 and 30 wide gives (200-80)/2 = 60, so the
            // slots are 110 and 90 wide.
            horizontalSpacing = (this.ContentLayout.Width - childrenTotalWidth) / visibleChildrenCount;
            
            foreach (UIElement child in children)
            {
                if (!child.Visible)
                    continue;

                child.GetSize(out childWidth, out childHeight);
                // Each child gets the full content height and a slot placed left to right, where
                // its own alignment positions it.
                child.SetLayout(new UILayout(
                    new Vector2(this.ContentLayout.Offset.X + x, this.ContentLayout.Offset.Y),
                    childWidth + horizontalSpacing,
                    this.ContentLayout.Height,
                    this.ContentLayout.Alpha * alpha));
                x += childWidth + horizontalSpacing;
            }
        }
    }

    public class Dock : ListUIElement
    {
        public Dock()
            : base()
        {
            // Stretch on both axes makes the dock fill whatever slot its parent gives it.
            horizontalAlignment = EHorizontalAlignment.Stretch;
            verticalAlignment = EVerticalAlignment.Stretch;
        }

        /// <summary>
        /// Unlike the stacks, this counts hidden children too when it takes the largest width and
        /// height.
        /// </summary>
        protected override void GetContentSize(out float width, out float height)
        {
            width = 0;
            height = 0;

            float childWidth;
            float childHeight;

            foreach (UIElement child in children)
            {
                child.GetSize(out childWidth, out childHeight);
                if (childHeight > height) height = childHeight;
                if (childWidth > width) width = childWidth;
            }
        }

        public override void UpdateContentLayout()
        {
            foreach (UIElement child in children)
            {
                // Every child gets the same rectangle; a hidden child stores it but does no
                // layout, because DoLayout returns early for it.
                child.SetLayout(new UILayout(
                    this.ContentLayout.Offset,
                    this.ContentLayout.Width,
                    this.ContentLayout.Height,
                    this.ContentLayout.Alpha * alpha));
            }
        }
    }
}
