/*
 * Declares a contract whose single member is a parameterless Initialize method.
 */
namespace PixelEngine
{
    public interface IInitializable
    {
        void Initialize();
    }
}
