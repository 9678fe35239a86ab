/*
 * Declares an empty class whose only member is a constructor that does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    public class PixSpriteSheet
    {
        public PixSpriteSheet()
        {
        }
    }
}
