/*
 * Active play state. It turns off key repeat and hides the menu chrome. It opens the pause UI on
 * the Pause input unless the game is already paused or a UI element holds input. Stopping the
 * state ends the game.
 */
using PixelEngine;

namespace KungFuFight
{
    public class InGameState : PixGameState
    {
        public override void Start()
        {
            base.Start();
            // Zero repeat delay so gameplay input is read every frame. The pause and menu states
            // raise it to 250.
            PixGame.InputManager.RepeatDelay = 0f;
            KungFuGame.Instance.GamerDisplay.Visible = false;
            KungFuGame.Instance.OutlineBox.Visible = false;
        }

        public override void Update(float msElapsed)
        {
            base.Update(msElapsed);

            if (PixGame.InputManager.WasPressed("Pause"))
            {
                // Don't let the player pause if there is a UI element that's taking
                // some priority.
                if( !PixGame.Instance.Paused &&
                    PixGame.Instance.UserInterface.ActiveInputUIElement == null)
                {
                    PixGame.Instance.PlaySound("MenuSelect");
                    KungFuGame.Instance.ShowPauseUI();
                }
            }
        }

        public override void Stop()
        {
            base.Stop();
            // Leaving this state also stops the running game.
            KungFuGame.Instance.StopGame();
        }
    }
}
