/*
 * Declares a callback delegate that receives the elapsed milliseconds as a float.
 */
namespace PixelEngine
{
    public delegate void UpdateAction(float msElapsed);
}
