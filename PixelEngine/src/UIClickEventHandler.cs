using System;

namespace PixelEngine
{
    /// <summary>
    /// Return true if it counts as click
    /// </summary>
    public delegate bool UIClickEventHandler(Object sender, UIClickEventArgs e);
}
