/*
 * Declares a contract whose single member is a parameterless Draw method.
 */
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    public interface IDrawable
    {
        void Draw();
    }
}
