/*
 * Screen-space text whose colour alpha fades in or out over a given time. FadeText sets the text
 * and starts a fade in, and FadeOut starts a fade out of the current text. Each Update advances
 * the timer by the frame's elapsed milliseconds and rebuilds Color from the base colour.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace PixelEngine
{
    public class TextDisplay : PixText
    {
        /// <summary>
        /// The colour given at construction; the fade scales only its alpha.
        /// </summary>
        Color baseColor;
        bool fadingIn;
        float fadeMS;
        float msSoFar;

        public TextDisplay(PixFont font, Color color)
        {
            this.Font = font;
            this.DrawAbsolute = true;
            this.baseColor = color;
        }

        public void FadeText(string text, float fadeMS)
        {
            this.Text = text;
            this.fadingIn = true;
            this.fadeMS = fadeMS;
            this.msSoFar = 0;
        }

        public void FadeOut(float fadeMS)
        {
            this.fadingIn = false;
            this.fadeMS = fadeMS;
            this.msSoFar = 0;
        }

        public override void Update()
        {
            base.Update();

            if (this.fadeMS > 0f)
            {
                this.msSoFar += PixGame.Instance.MsElapsed;

                // Clamping holds the fade at its end value, so the ratio below never passes 1.
                if (this.msSoFar > this.fadeMS)
                    this.msSoFar = this.fadeMS;
            }

            // With a zero fade time the text snaps fully in or fully out. A new TextDisplay has
            // both fields at their defaults, so it stays invisible until FadeText is called.
            int fadeAlpha = 0;

            if (this.fadeMS > 0f)
            {
                // Halfway through a 1000 ms fade fadeAlpha is 127, scaled the other way when fading out.
                fadeAlpha = (int)((this.msSoFar / this.fadeMS) * 255F);

                if (!this.fadingIn)
                    fadeAlpha = (255 - fadeAlpha);
            }
            else if (this.fadingIn)
                fadeAlpha = 255;
            else
                fadeAlpha = 0;

            // The base alpha scales with fadeAlpha, so a half-transparent base colour never gets more
            // opaque than it started.
            this.Color = new Color(
                baseColor.R,
                baseColor.G,
                baseColor.B,
                (baseColor.A * fadeAlpha) / 255);
        }

        public override void Draw()
        {
            base.Draw();
        }
    }
}
