using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// Just like a normal UI state, except that we don't fade in or out and it keeps
    /// the window open.
    /// </summary>
    public class PressStartState : UIGameState
    {
        public PressStartState(UIElement element) : base(element)
        {
            // A zero fade makes the prompt appear at once.
            fadeMS = 0f;
        }

        public override void Start()
        {
            base.Start();

            // Hidden after base.Start has shown it, so the prompt stands on its own.
            KungFuGame.Instance.OutlineBox.Visible = false;
        }

        public override void Stop()
        {
            base.Stop();
            // Clears the logo's drawables and particles but keeps the sky backdrop in place.
            PixGame.Instance.RemoveAllObjects();
            PixGame.Instance.AddObject(KungFuGame.Instance.SkyBackdrop);
        }

        public override void Update(float msElapsed)
        {
            base.Update(msElapsed);
            if (PixGame.InputManager.GetInitialInput())
            {
                // Any first input moves on; Loading waits until storage is resolved.
                PixGame.Instance.SetGameState("Loading");
            }
        }
    }
}
