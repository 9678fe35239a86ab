/*
 * A pooled, stationary hanging obstacle with a background layer that is redrawn at its position
 * every frame. It removes itself after passing off the left of the camera and returns itself to
 * its pool on removal.
 */
using PixelEngine;

namespace KungFuFight
{
    public class HangingTuna : Obstacle
    {
        private PixDrawable background;
        public HangingTuna()
        {
            this.Image = PixGame.Instance.GetImage("HangingTuna");
            this.GenerateCollisionMaskFromImage();

            this.background = new PixDrawable();
            this.background.Image = PixGame.Instance.GetImage("HangingTunaBG");
            this.background.Depth = 0.65f;

            // 330 - 170 + 5 gives 165, the same height Chandalier sets. Zero gravity keeps it at
            // that height. Y is set only in the constructor, so pooled reuses keep it.
            this.Y = 330 - 170 + 5;
            this.Gravity = 0f;
        }

        public static PixObjectPool<HangingTuna> Pool = new PixObjectPool<HangingTuna>(3);


        public override void AddedToGame()
        {
            base.AddedToGame("Obstacle");
        }
        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
        public override void Update()
        {
            base.Update();

            if(X < PixGame.Instance.CameraX - Image.Width)
                PixGame.Instance.RemoveObject(this);
        }

        public override void Draw()
        {
            this.background.X = this.X;
            this.background.Y = this.Y;
            this.background.Draw();
            base.Draw();
        }
    }
}
