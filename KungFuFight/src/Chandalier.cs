/*
 * A pooled animated obstacle that hangs at a fixed height and draws a separate background image
 * behind itself. It removes itself from the game once it has scrolled off the left side of the
 * camera. Removal hands the instance back to its static pool, so each reuse goes through
 * Initialize, which resets the height and restarts the still "Hang" sequence.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class Chandalier : AnimatedPixEntity
    {
        private PixDrawable background;

        public Chandalier()
        {
            this.Animation = new PixAnimation(PixGame.Instance.GetImage("Chandalier"), 80, 85);
            this.Animation.AddSequence("Hang", new int[] { 0 }, 0f, false);
            // "Swing" steps through frames 0, 1, 2, 2, 2, 1, 1, 0 at 0.2f per step. Nothing in
            // this class plays it.
            this.Animation.AddSequence("Swing", new int[] { 0, 1, 2, 2, 2, 1, 1, 0}, 0.2f, false);
            this.GenerateCollisionMaskFromAnimation();
            this.background = new PixDrawable { Image = PixGame.Instance.GetImage("ChandalierBG"), Depth = 0.65f };
        }

        /// <summary>
        /// Shared by every chandelier. Table obtains instances from it, and RemovedFromGame returns
        /// them.
        /// </summary>
        public static PixObjectPool<Chandalier> Pool = new PixObjectPool<Chandalier>(4);

        public override void AddedToGame()
        {
            base.AddedToGame("Obstacle");
        }
        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Chandalier.Pool.ReleaseObject(this);
        }
        public override void Initialize()
        {
            base.Initialize();
            this.Y = 165;

            this.Animation.PlaySequence("Hang");
        }
        public override void Update()
        {
            base.Update();

            // The object is removed once it is more than one image width left of the camera. For
            // example, with CameraX 1000 and width 80 it goes when X < 920.
            if(this.X < PixGame.Instance.CameraX - this.Image.Width)
                PixGame.Instance.RemoveObject(this);
        }
        public override void Draw()
        {
            // The background copies this object's position each frame before it is drawn. It is
            // drawn before base.Draw, so it stays aligned underneath the animated sprite.
            this.background.X = this.X;
            this.background.Y = this.Y;
            this.background.Draw();
            base.Draw();
        }
    }
}
