/*
 * Defines horizontal and vertical alignment choices, each with a Stretch option beside the edge
 * and center positions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PixelEngine
{
    public enum EHorizontalAlignment
    {
        Left,
        Right,
        Center,
        Stretch
    }

    public enum EVerticalAlignment
    {
        Top,
        Bottom,
        Center,
        Stretch
    }
}
