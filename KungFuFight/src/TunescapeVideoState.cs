/*
 * Two overlay states that go back to the previous state when MenuBack or MenuSelect is pressed.
 * The video state also shows the promo and plays its video on start, then stops and hides it on
 * stop. The pinball state only shows its element.
 */
using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// Fairly all-purpose For Playing something using a tunescape
    /// video element.
    /// Starts playing a tunescape video ad and returns to the previous
    /// state when back or select is pressed.
    /// </summary>
    public class TunescapeVideoState : UIGameState
    {
        TunescapePromo promo;

        public TunescapeVideoState(TunescapePromo element) : base(element) 
        {
            // Kept as TunescapePromo so the video can be played and stopped. The base class holds
            // it only as a UIElement.
            promo = element;
        }

        public override void Start()
        {
            base.Start();

            promo.Visible = true;
            promo.PlayVideo();
        }

        public override void Stop()
        {
            base.Stop();
            promo.StopVideo();
            promo.Visible = false;
			
        }

        public override void Update(float msElapsed)
        {
            base.Update(msElapsed);
            if (PixGame.InputManager.WasPressed("MenuBack") ||
                PixGame.InputManager.WasPressed("MenuSelect"))
            {
                PixGame.Instance.PlaySound("MenuMove");
                // Popping the state runs Stop, which ends the video.
                PixGame.Instance.PopGameState();
            }
        }
    }

        /// <summary>
        /// Handles exit the same way as the video state, with no video to control.
        /// </summary>
        public class AvatarPinballState : UIGameState
        {
            public AvatarPinballState(UIElement element) : base(element) { }

            public override void Update(float msElapsed)
            {
                base.Update(msElapsed);
                if (PixGame.InputManager.WasPressed("MenuBack") ||
                    PixGame.InputManager.WasPressed("MenuSelect"))
                {
                    PixGame.Instance.PlaySound("MenuMove");
                    PixGame.Instance.PopGameState();
                }
            }
        }
}
