/*
 * A spinning shuriken projectile flies left at a fixed height set by High and is removed once past
 * the left edge of the camera. The first time the jumping player gets fully past its right edge,
 * it checks the jump once. For a high shuriken, a player whose bottom edge is above the shuriken's
 * bumps the HighJump trophy, if trophies are enabled for the player.
 */
using PixelEngine;

namespace KungFuFight
{
    public class Shuriken : AnimatedPixEntity, IHighLowProjectile
    {
        bool wasJumped = false;

        public Shuriken() : base()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Shuriken"), 30, 30);
            Animation.AddSequence("Rotate", new int[] { 0, 1 }, 0.2f, true);
            GenerateCollisionMaskFromAnimation();
        }

        bool high = false;
        public bool High
        {
            get { return high; }
            // High gives Y FloorOffset - 70 and low gives FloorOffset - 25, and it must be set
            // before the shuriken is added.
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
            DX = -5f;
            Gravity = 0f;
            // Cleared on reuse so each throw can be checked for a jump once.
            wasJumped = false;
        }

        public override void Update()
        {
            base.Update();

            // There is no return after removal, so the jump check below still runs on this frame.
            if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
            {
                PixGame.Instance.RemoveObject(this);
            }

            if (!wasJumped)
            {
                if (KungFuGame.Instance.Player.Jumping)
                {
                    // The player's X is past the shuriken's right edge.
                    if (KungFuGame.Instance.Player.X > this.X + this.Width)
                    {
                        wasJumped = true;
                        if (high)
                        {
                            // A smaller Bottom is higher on screen, so the player cleared the
                            // shuriken's bottom edge.
                            if (KungFuGame.Instance.Player.BoundingBox.Bottom < this.BoundingBox.Bottom)
                            {
                                if (KungFuGame.Instance.Player.DoTrophies)
                                    KungFuGame.Instance.BumpTrophy("HighJump");
                            }
                        }
                    }
                }
            }
        }

        public static PixObjectPool<Shuriken> Pool = new PixObjectPool<Shuriken>(5);
    }
}
