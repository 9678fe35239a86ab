/*
 * A plain value type holding four public integer fields: X, Y, TX and TY.
 */
namespace PixelEngine
{
    struct TilePosition
    {
        public int X;
        public int Y;
        public int TX;
        public int TY;
    }
}
