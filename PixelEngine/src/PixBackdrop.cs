/*
 * A full-screen background image drawn in screen coordinates at depth 1.0. Its source rectangle is
 * always one screen in size. When the backdrop is not absolute, each Update slides that window
 * across the image by the camera position times the parallax factor, so a factor below 1 scrolls
 * more slowly than the world.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class PixBackdrop : PixDrawable
    {
        private bool isAbsolute;

        public bool IsAbsolute
        {
            get { return isAbsolute; }
            set { isAbsolute = value; }
        }

        private float parallax = 1;

        public float Parallax
        {
            get { return parallax; }
            set { parallax = value; }
        }

        public PixBackdrop(PixImage backdropImage)
        {
            this.Image = backdropImage;
            this.DrawAbsolute = true;
            this.Depth = 1.0f;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Sets the window once at the origin. An absolute backdrop keeps this window, because
            // Update never changes it.
            SrcRectangle = new Rectangle(0, 0, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight);
        }

        public override void Update()
        {
            if (!isAbsolute)
            {
                // With CameraX 200 and parallax 0.5, the window starts at column 100; the cast
                // truncates toward zero.
                SrcRectangle = new Rectangle(
                    (int)(PixGame.Instance.CameraX * parallax),
                    (int)(PixGame.Instance.CameraY * parallax),
                    PixGame.Instance.ScreenWidth,
                    PixGame.Instance.ScreenHeight);
            }
        }
    }
}
