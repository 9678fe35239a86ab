/*
 * Declares a delegate that takes a ScriptedSequence and returns a boolean.
 */
namespace PixelEngine
{
    public delegate bool FinishCheck(ScriptedSequence sequence);
}
