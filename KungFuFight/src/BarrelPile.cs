/*
 * A barrel pile placed on the floor holds back the villain's attacks until the villain moves past
 * it. Then it launches a flying barrel, switches to its second image, plays the throw animation
 * and turns the villain's attacks back on. Initialize clears the hit flag so each pooled reuse can
 * trigger once. Once the pile scrolls off the left of the camera it removes itself, and removal
 * returns it to the pool.
 */
using PixelEngine;

namespace KungFuFight
{
    public class BarrelPile : PixEntity
    {
        public BarrelPile() : base()
        {
            Image = PixGame.Instance.GetImage("Barrels");
            Depth = 0.7f;
            // The bottom edge sits 25 pixels above the floor line, and Gravity 0 keeps it there.
            Y = KungFuGame.FloorOffset - Height - 25;
            Gravity = 0f;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Moves the pile 500 pixels right of wherever the spawner put it. The villain then
            // cannot attack until it passes the pile.
            X += 500;
            Villain.Instance.AttackEnabled = false;
            Villain.Instance.ResetThrow();
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        bool hit = false;

        public override void Initialize()
        {
            base.Initialize();
            hit = false;
            Image = PixGame.Instance.GetImage("Barrels");
        }

        public override void Update()
        {
            base.Update();

            if (X < PixGame.Instance.CameraX - Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
                return;
            }

            // Triggers at most once per use. A charging villain is ignored until the charge ends,
            // even if it is already past X.
            if (!hit && !Villain.Instance.Charging)
            {
                if (Villain.Instance.X > this.X)
                {
                    BarrelFlying barrelFlying = BarrelFlying.Pool.ObtainObject();
                    barrelFlying.X = this.X + 25;
                    barrelFlying.Y = this.Y - 5;
                    PixGame.Instance.AddObject(barrelFlying);

                    Image = PixGame.Instance.GetImage("BarrelsTwo");

                    PixGame.Instance.PlaySound("Punch");
                    Villain.Instance.Animation.PlaySequence("Throw", 0f, true);

                    hit = true;

                    Villain.Instance.AttackEnabled = true;
                    Villain.Instance.ResetThrow();
                }
            }
        }

        public static PixObjectPool<BarrelPile> Pool = new PixObjectPool<BarrelPile>(1);
    }
}
