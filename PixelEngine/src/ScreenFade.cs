/*
 * Covers the screen with a single-color image whose opacity is recomputed on each Draw from how
 * far a timed fade has run. FadeIn and FadeOut set the direction and reset the timer. Update
 * advances the timer by the game's elapsed milliseconds and caps it at the fade length.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    /// <summary>
    /// Little effect that fades the entire screen in from full black, or out to full black over a given ms time
    /// </summary>
    public class ScreenFade : PixDrawable
    {

        private PixImage image;

        private float msSoFar;

        private bool fadingIn = false;

        public ScreenFade(Color fadeColor, float depth)
        {
            this.Depth = depth;
            Image = PixImageGen.CreateSinglePixelImage(fadeColor);
            SrcRectangle = new Rectangle(0, 0, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight);
            DrawAbsolute = true;
        }

        private float fadeMS = 0;
        public void FadeIn(float fadeMS)
        {
            fadingIn = true;
            this.fadeMS = fadeMS;
            msSoFar = 0f;
        }

        public void FadeOut(float fadeMS)
        {
            fadingIn = false;
            this.fadeMS = fadeMS;
            msSoFar = 0;
        }


        public override void Update()
        {
            base.Update();
            
            if (fadeMS > 0)
            {
                msSoFar += PixGame.Instance.MsElapsed;
                if (msSoFar > fadeMS)
                    msSoFar = fadeMS;
            }            
        }

        public override void Draw()
        {
            int alpha = 255;

            if (fadeMS > 0)
            {
                // Example: FadeOut(500) after 250 ms gives alpha 127, and a fade-in at the same
                // point gives 128.
                alpha = (int)((msSoFar / fadeMS) * 255);
                if (fadingIn)
                    alpha = 255 - alpha;
            }
            else
            {
                // With no fade length, a fade-in draws fully transparent and a fade-out stays
                // fully opaque.
                if (fadingIn)
                {
                    alpha = 0;
                }
            }

            // The RGB stays white, leaving the color to the image built in the constructor; only
            // alpha changes here.
            Color = new Color(255, 255, 255, alpha);
            base.Draw();
        }
    }
}
