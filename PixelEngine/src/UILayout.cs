/*
 * A value type that describes a screen rectangle by its top-left offset and its size, together
 * with an opacity factor that containers multiply down the tree.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public struct UILayout
    {
        public Vector2 Offset;
        public float Width;
        public float Height;
        public float Alpha;

        public UILayout(Vector2 offset, float width, float height)
            : this (offset, width, height, 1.0f)
        {

        }

        public UILayout(Vector2 offset, float width, float height, float alpha)
        {
            Offset = offset;
            Width = width;
            Height = height;
            Alpha = alpha;
        }

        public bool ContainsPoint(Vector2 point)
        {
            // Both edges count as inside, so a point on the border shared by two neighbors lies in
            // both; ListUIElement then picks the earlier child.
            return point.X >= Offset.X &&
                point.X <= Offset.X + Width &&
                point.Y >= Offset.Y &&
                point.Y <= Offset.Y + Height;
        }
    }
}
