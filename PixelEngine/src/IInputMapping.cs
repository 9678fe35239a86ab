/*
 * Declares a contract that answers held and just-pressed queries using a PixInputManager.
 */
namespace PixelEngine
{
    public interface IInputMapping
    {

        bool IsDown(PixInputManager inputManager);

        bool WasPressed(PixInputManager inputManager);

    }
}
