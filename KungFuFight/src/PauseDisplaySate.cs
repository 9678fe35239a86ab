/*
 * Pause screen state. Starting it pauses the game and sets a 250 ms input repeat delay. Stopping
 * it sets the delay back to zero for gameplay.
 */
using PixelEngine;

namespace KungFuFight
{
    public class PauseDisplaySate : UIGameState
    {
        public PauseDisplaySate(UIElement element) : base(element)
        {

        }

        public override void Start()
        {
            base.Start();

            PixGame.Instance.PauseGame();
            PixGame.InputManager.RepeatDelay = 250f;
        }

        public override void Stop()
        {
            base.Stop();
            // Restores the zero repeat delay that InGameState uses.
            PixGame.InputManager.RepeatDelay = 0f;
        }
    }
}
