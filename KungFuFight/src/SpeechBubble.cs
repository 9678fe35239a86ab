/*
 * Draws one line of speech text beside a connector image, to the right of the anchor or mirrored
 * to the left when flipped, and hides it after an optional timeout that is counted down while
 * drawing.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class SpeechBubble
    {
        private PixDrawable speechLine;
        private PixText speechText;
        private bool flip;
        /// <summary>
        /// Remaining display time in milliseconds. Zero means the text stays until something clears
        /// it.
        /// </summary>
        private float displayMS;

        public bool Flip
        {
            get { return flip; }
            set { SetFlip(value); }
        }

        public PixText SpeechText
        {
            get { return speechText; }
        }

        /// <summary>
        /// A displayMS of 0 or less keeps the text shown until it is cleared.
        /// </summary>
        public void PlayText(string text, float displayMS)
        {
            speechText.Text = text; 
            this.displayMS = displayMS;
        }

        public SpeechBubble(bool flip)
        {
            SetFlip(flip);
            speechText = new PixText();
            speechText.Color = new Color(255, 255, 0, 255);
            speechText.Depth = 0.01f;
            speechText.Font = KungFuGame.Instance.GetFont("Speech");
        }

        private void SetFlip(bool flip)
        {
            this.flip = flip;
            // Builds a new drawable on every call and loads the left-facing or right-facing line
            // image.
            speechLine = new PixDrawable();
            if (flip)
                speechLine.Image = KungFuGame.Instance.GetImage("SpeechLineLeft");
            else
                speechLine.Image = KungFuGame.Instance.GetImage("SpeechLineRight");
        }

        public void Draw(float x, float y)
        {
            // The countdown runs only while drawing, using the frame's elapsed milliseconds. Once
            // it expires the text is cleared, so later calls return early.
            if (speechText.Length == 0)
                return;
            if (displayMS > 0)
            {
                displayMS -= PixGame.Instance.MsElapsed;
                if (displayMS <= 0)
                {
                    displayMS = 0;
                    speechText.Clear();
                }
            }
            // The line's bottom edge sits at y. The text is centred vertically on the line's top
            // and kept 2 pixels clear of the line: to its left when flipped, to its right
            // otherwise.
            if (flip)
            {
                speechLine.X = x - speechLine.Width;
                speechLine.Y = y - speechLine.Height;
                speechLine.Draw();
                speechText.X = x - speechLine.Width - speechText.Width - 2;
                speechText.Y = y - speechLine.Height - speechText.Height / 2;
                speechText.Draw();
            }
            else
            {
                speechLine.X = x;
                speechLine.Y = y - speechLine.Height;
                speechLine.Draw();
                speechText.X = x + speechLine.Width + 2;
                speechText.Y = y - speechLine.Height - speechText.Height / 2;
                speechText.Draw();
            }
        }

    }
}
