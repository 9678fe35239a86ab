/*
 * Pops up a short in-game notice with a trophy picture and caption; it fades in, holds, then fades
 * out. ShowTrophy fills in the content and restarts a three-state timer. Update must then be
 * called every frame with the elapsed milliseconds to advance the alpha and finally hide the
 * element.
 */
namespace KungFuFight
{
    #region Using Directives

    using Microsoft.Xna.Framework;
    using PixelEngine;

    #endregion Using Directives

    public class TrophyInGameDisplay : HorizontalStack
    {
        /// <summary>
        /// Each fade lasts 500 ms and the hold lasts 3000 ms, so a full showing takes about 4
        /// seconds plus frame overshoot.
        /// </summary>
        private const float fadeMS = 500;

        private const float displayMS = 3000;

        private ETrophyDisplayState displayState;

        /// <summary>
        /// Time spent in the current state. It is reset to 0 at each transition, so time that
        /// overshoots a threshold is dropped rather than carried into the next state.
        /// </summary>
        private float msSoFar;

        private TextBlock text;

        private ImageElement image;

        public TrophyInGameDisplay()
        {
            BackgroundColor = new Color(0, 0, 0, 50);

            Dock dock = new Dock();
            dock.Children.Add(new ImageElement { Image = PixGame.Instance.GetImage("TrophyBackgroundAwarded"), HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Center });
            dock.Children.Add(image = new ImageElement { HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Center });
            dock.Children.Add(new ImageElement { Image = PixGame.Instance.GetImage("TrophyForeground"), HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Center });
            Children.Add(dock);

            Children.Add(text = new TextBlock { TextColor = new Color(255, 255, 0), VerticalAlignment = EVerticalAlignment.Center, HorizontalPadding = 15 });
        }

        public void Update(float msElapsed)
        {
            // While the notice is hidden the timer does not advance, so nothing happens until
            // ShowTrophy makes it visible again.
            if (!Visible)
            {
                return;
            }

            msSoFar += msElapsed;

            switch (displayState)
            {
                case ETrophyDisplayState.FadingIn:
                    if (msSoFar > fadeMS)
                    {
                        Alpha = 1f;
                        msSoFar = 0;
                        displayState = ETrophyDisplayState.Displaying;
                    }
                    else
                    {
                        // Linear ramp: 250 ms into the fade gives an alpha of 0.5.
                        Alpha = msSoFar / fadeMS;
                    }

                    break;
                case ETrophyDisplayState.Displaying:
                    if (msSoFar > displayMS)
                    {
                        msSoFar = 0;
                        displayState = ETrophyDisplayState.FadingOut;
                    }

                    break;
                case ETrophyDisplayState.FadingOut:
                    if (msSoFar > fadeMS)
                    {
                        // Alpha is left at its last fade value; ShowTrophy resets it to 0 before
                        // the next showing.
                        Visible = false;
                    }
                    else
                    {
                        Alpha = 1f - (msSoFar / fadeMS);
                    }

                    break;
            }

            // Content layout is refreshed on every visible frame.
            UpdateContentLayout();
        }

        public void ShowTrophy(Trophy trophy)
        {
            Visible = true;
            image.Image = trophy.Image;

            if (trophy.Awarded)
            {
                text.Text = "Trophy Awarded!\n" + trophy.Name;
            }
            else
            {
                // A multi-step challenge adds its progress, so NumberAcheived 2 and
                // NumberToAchieve 5 give " (2 of 5)"; a single-step challenge shows only the name.
                text.Text = "New Trophy Challenge!\n" + trophy.Name + (trophy.NumberToAchieve > 1 ? " (" + trophy.NumberAcheived + " of " + trophy.NumberToAchieve + ")" : "");
            }

            displayState = ETrophyDisplayState.FadingIn;
            msSoFar = 0;
            Alpha = 0;
        }
    }
}
