/*
 * A pooled wall of fire is drawn as 26 copies of its animation placed side by side. It kills the
 * player on contact and plays a looping sound from the moment it is added until it is removed.
 * Draw measures the strip's right edge into endX, and Update uses that value both for the kill
 * zone and to remove the fire once the whole strip is behind the camera.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
    public class Fire : AnimatedPixEntity
    {
        public static PixObjectPool<Fire> Pool = 
            new PixObjectPool<Fire>(1);

        private PixSoundInstance fireSound;
        private float endX;

        public Fire()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Fire"), 480, 290);
            Animation.AddSequence("Burn", new int[] {0, 1, 2}, 0.1F, true);
            Depth = 0.1F;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("Burn");
            // The drawn span's right edge, until the first Draw measures it.
            endX = X + 26 * Width;
            fireSound = PixGame.Instance.StartSound("Fire", true);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
            fireSound.Stop();
            fireSound = null;
        }

        public override void Update()
        {
            base.Update();

            // endX is set when added and in Draw, so removal and the kill test use the right edge
            // from the last drawn frame.
            if (endX < PixGame.Instance.CameraX)
            {
                PixGame.Instance.RemoveObject(this);
                return;
            }

            // The player dies only when inside the strip horizontally with Y greater than 200, and
            // only once, because Dead is checked.
            if (KungFuGame.Instance.Player.X > X &&
                KungFuGame.Instance.Player.X < endX &&
                KungFuGame.Instance.Player.Y > (200F) &&
                (!KungFuGame.Instance.Player.Dead))
            {
                KungFuGame.Instance.Player.Die();
            }
        }

        public override void Draw()
        {
            // X is shifted for each copy and then restored, so collision and Update still see the
            // strip's left edge. With a Width of 480 the strip spans 12480 px.
            float origX = X;

            for (int i = 0; i < 26; i++)
            {
                base.Draw();
                X += Width;
            }

            endX = X;
            X = origX;
        }
    }
}
