using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// Controls the transitioning between in-game stuff and the
    /// shown "how to play" window.
    /// </summary>
    public class HowToPlayState : UIGameState
    {
        public HowToPlayState(UIElement element) : base(element) { }

        public override void Start()
        {
            base.Start();
            // The player is hidden so it doesn't show through the window.
            KungFuGame.Instance.Player.Visible = false;
        }

        public override void Stop()
        {
            base.Stop();
            // Once the screen has been closed, it is not shown automatically again.
            KungFuGame.Instance.SaveData.ShowHowTo = false;
            KungFuGame.Instance.Player.Visible = true; 
        }
    }
}
