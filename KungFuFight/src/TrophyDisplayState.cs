/*
 * Trophy list state that sets a 250 ms repeat delay and refreshes the trophy display each time it
 * starts.
 */
using PixelEngine;

namespace KungFuFight
{
    public class TrophyDisplayState : UIGameState
    {
        public TrophyDisplayState(UIElement element) : base(element)
        {

        }

        public override void Start()
        {
            base.Start();
            // Set after base.Start, which sets the delay to zero.
            PixGame.InputManager.RepeatDelay = 250f;
            ((TrophyDisplay)element).Update();
        }
    }
}
