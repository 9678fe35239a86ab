/*
 * Declares a pool contract that hands out PixObject instances and takes them back.
 */
namespace PixelEngine
{
    public interface IPixObjectPool
    {
        PixObject ObtainPixObject();
        void ReleasePixObject(PixObject obj);
    }
}
