/*
 * A UI element that holds an ordered list of child elements and passes drawing, clicks and input
 * on to them. Drawing goes to every child in list order. Input goes only to visible children. A
 * click goes only to the first visible child whose content area contains the point.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class ListUIElement : UIElement
    {
        protected List<UIElement> children = new List<UIElement>();

        public List<UIElement> Children
        {
            get { return children; }
            set { children = value; }
        }

        protected override void DrawContents()
        {
            foreach (UIElement child in children)
            {
                child.Draw();
            }
        }

        public override bool HandleClick(Vector2 clickPos)
        {
            UIElement child = FindChildContainingPoint(clickPos);
            // Only the first matching child gets the click and its result is returned, so a later
            // child that overlaps it never sees the click.
            if (child != null) return child.HandleClick(clickPos);
            return false;
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            try
            {
                foreach (UIElement child in children)
                {
                    if (child.Visible)
                    {
                        child.HandleInput(inputManager);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // this can happen if children or child
                // are modified in a callback triggered
                // by HandleInput. in this case, just ignore
                // the rest of the loop.
            }
        }

        protected UIElement FindChildContainingPoint(Vector2 point)
        {
            foreach (UIElement child in children)
            {
                // Hit testing uses ContentLayout, so a click on the padding around a child does
                // not count as a hit on that child.
                if (child.Visible && child.ContentLayout.ContainsPoint(point))
                {
                    return child;
                }
            }

            return null;
        }
    }
}
