/*
 * Declares a contract whose single member is a parameterless Update method.
 */
namespace PixelEngine
{
    public interface IUpdateable
    {
        void Update();
    }
}
