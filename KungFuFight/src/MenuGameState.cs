using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// Menus are hidden with a transition, to decrease the delay between hitting "start" and
    /// triggering the game.  Thus, we need a repeat delay set higher than that transition
    /// so that we don't get many old input messages piling up.
    /// </summary>
    public class MenuGameState : UIGameState
    {
        public MenuGameState(UIElement element) : base(element) { }

        public override void Start()
        {
            base.Start();

            // Must come after base.Start, which resets the delay to zero.
            PixGame.InputManager.RepeatDelay = 250f;
        }
    }
}
