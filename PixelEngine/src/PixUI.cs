/*
 * Owns the root of a UI element tree and the rectangle it is laid out in. Layout runs lazily:
 * replacing the root raises a flag, and the next Draw lays the root out over the rectangle before
 * drawing it. Each Update sends input only to the single active element. A stack lets a temporary
 * element take input and later hand it back.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class PixUI
    {
        public const float BackgroundDepth = 0.6f;
        public const float MidgroundDepth = 0.5f;
        public const float ForegroundDepth = 0.4f;
        public const float FrontDepth = 0.0f;

        private UIElement rootUIElement;

        public UIElement RootUIElement
        {
            get { return rootUIElement; }
            set
            {
                rootUIElement = value;
                needLayoutUpdate = true;
            }
        }

        private UIElement activeInputUIElement;

        public UIElement ActiveInputUIElement
        {
            get { return activeInputUIElement; }
            set { activeInputUIElement = value; }
        }

        /// <summary>
        /// Set by the RootUIElement setter; callers can also set it to force a relayout on the next
        /// Draw.
        /// </summary>
        private bool needLayoutUpdate = false;

        public bool NeedLayoutUpdate
        {
            get { return needLayoutUpdate; }
            set { needLayoutUpdate = value; }
        }

        private Stack<UIElement> stackedActiveInputElements = new Stack<UIElement>();

        private float offsetX;
        private float offsetY;
        private float width;
        private float height;

        public PixUI(float offsetX, float offsetY, float width, float height)
        {
            this.offsetX = offsetX;
            this.offsetY = offsetY;
            this.width = width;
            this.height = height;
        }

        public bool HandleClick(Vector2 clickPos)
        {
            // Requires a root element, because rootUIElement is used without a null check.
            return rootUIElement.HandleClick(clickPos);
        }

        private void UpdateLayout()
        {
            // The root gets the whole rectangle from the constructor, with alpha 1 from the
            // three-argument UILayout.
            if (rootUIElement != null)
                rootUIElement.SetLayout(new UILayout(new Vector2(offsetX, offsetY), width, height));

            // The flag is cleared even when there is no root; assigning a root later raises it
            // again through the property.
            needLayoutUpdate = false;
        }

        public void Update(float msElapsed)
        {
            if (activeInputUIElement != null)
            {
                activeInputUIElement.HandleInput(PixGame.InputManager);
            }
        }

        public void Draw()
        {
            if (needLayoutUpdate)
            {
                UpdateLayout();
            }

            if (rootUIElement != null)
                rootUIElement.Draw();
        }

        public void PushActiveInputElement(UIElement element)
        {
            // The previous element, which may be null, is pushed so that PopActiveInputElement can
            // restore it. Popping more times than pushing throws, because the stack is then empty.
            stackedActiveInputElements.Push(activeInputUIElement);
            activeInputUIElement = element;
        }

        public UIElement PopActiveInputElement()
        {
            activeInputUIElement = stackedActiveInputElements.Pop();
            return activeInputUIElement;
        }
    }
}
