/*
 * Carries the clicked point to handlers of a UI element's Clicked event.
 */
using System;

using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class UIClickEventArgs : EventArgs
    {
        public Vector2 ClickPosition;
    }
}
