/*
 * A spinning cleaver projectile flies left at a fixed height chosen through High. It plays the
 * high or low throw sound when added, and removes itself once fully off the left of the camera.
 * Removal returns it to the pool.
 */
using PixelEngine;

namespace KungFuFight
{
    public class Cleaver : AnimatedPixEntity, IHighLowProjectile
    {
        public Cleaver()
            : base()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Cleaver"), 35, 35);
            Animation.AddSequence("Rotate", new int[] { 0, 1, 2, 3 }, 0.2f, true);
            GenerateCollisionMaskFromAnimation();
        }

        bool high = false;
        public bool High
        {
            get { return high; }
            // Setting High also places the cleaver. High gives FloorOffset - 70 and low gives
            // FloorOffset - 25, so High must be set before the cleaver is added.
            set { high = value; Y = KungFuGame.FloorOffset - (high ? 14 : 5) * 5; }
        }

        public override void AddedToGame()
        {
            base.AddedToGame("Weapon");
            PixGame.Instance.PlaySound(high ? "ShurikenHigh" : "ShurikenLow");
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Initialize()
        {
            base.Initialize();
            Depth = 0.4f;
            // Flies left at a constant speed with gravity off, so it keeps the height High gave
            // it.
            DX = -5f;
            Gravity = 0f;
        }

        public override void Update()
        {
            base.Update();

            if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }

        public static PixObjectPool<Cleaver> Pool = new PixObjectPool<Cleaver>(5);
    }
}
