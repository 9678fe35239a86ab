/*
 * Runs a button-mash meter. On each input pass the value drains by the decay rate scaled by
 * elapsed time and stops at zero. It rises by a fixed step whenever "Attack" was pressed, and the
 * constructor adds an on-screen prompt.
 */
using PixelEngine;

namespace KungFuFight
{
    public class ButtonMashProgress : Dock
    {
        float progress;

        public float Progress
        {
            get { return progress; }
            set { progress = value; }
        }

        float decayRate = .4f;

        public float DecayRate
        {
            get { return decayRate; }
            set { decayRate = value; }
        }

        float mashAmount = .1f;

        public float MashAmount
        {
            get { return mashAmount; }
            set { mashAmount = value; }
        }

        public ButtonMashProgress()
        {
            Children.Add(new TextBlock()
            {
                Text = "Press { Repeatedly!",
                HorizontalAlignment = EHorizontalAlignment.Right,
                HorizontalPadding = 150,
                VerticalAlignment = EVerticalAlignment.Bottom,
                VerticalPadding = 100
            });
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);

            // Dividing the milliseconds by 1000 makes DecayRate a drain per second rather than per
            // millisecond.
            Progress -= (PixGame.Instance.MsElapsed / 1000) * DecayRate;
            if (Progress < 0)
            {
                Progress = 0;
            }

            // No upper clamp is applied, so successive presses keep adding MashAmount to Progress
            // without limit.
            if (PixGame.InputManager.WasPressed("Attack"))
            {
                Progress += MashAmount;
            }
        }
    }
}
