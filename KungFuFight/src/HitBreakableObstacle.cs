/*
 * Floor-standing obstacles in two groups: breakable ones that burst into pixel particles with a
 * sound when Break is called, and unbreakable crates. Every concrete type rests on the floor line,
 * ignores gravity, removes itself once it is one image width left of the camera, and releases
 * itself to its own static pool in RemovedFromGame. The two multi-crate types pick one of two
 * images through a random bucket shared with UnbreakableCrate. That choice is made in the
 * constructor only, so a pooled instance keeps its image across reuses.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
    public class HitBreakableObstacle : Obstacle
    {
        public override void AddedToGame()
        {
            base.AddedToGame("Obstacle");
        }

        /// <summary>
        /// Break has three steps. It emits particles shaped by the inherited collision mask over
        /// the obstacle's rectangle at its depth, then plays "Smash", then removes the object.
        /// Width and height are truncated to int for the emitter.
        /// </summary>
        public void Break()
        {
            KungFuGame.Instance.PixelParticlSystem.EmitFromMask("Pixel", X, Y, Depth, mask, (int)width, (int)height);
            PixGame.Instance.PlaySound("Smash");
            PixGame.Instance.RemoveObject(this);
        }
    }

    public class LargeJarCracked : HitBreakableObstacle
    {
        public LargeJarCracked()
        {
            this.Image = PixGame.Instance.GetImage("LargeJarCracked");

            this.GenerateCollisionMaskFromImage();

            // This places the image's bottom edge on FloorOffset. For example, an image 40 tall
            // gets Y = FloorOffset - 40.
            this.Y = KungFuGame.FloorOffset - Image.Height;
            this.Gravity = 0f;
        }

        public static PixObjectPool<LargeJarCracked> Pool = new PixObjectPool<LargeJarCracked>(3);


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
    }
    public class UnbreakableCrate : Obstacle
    {
        /// <summary>
        /// The bucket holds false and true once each. UnbreakableCrates2 and UnbreakableCrates3
        /// draw from it, while UnbreakableCrate itself never does.
        /// </summary>
        public static RandomBucket<bool> AltBucket = new RandomBucket<bool>(PixGame.Random)
            .Add(false)
            .Add(true);

        public UnbreakableCrate()
        {
            this.Image = PixGame.Instance.GetImage("UnbreakableCrate");

            this.GenerateCollisionMaskFromImage();

            this.Y = KungFuGame.FloorOffset - Image.Height;
            this.Gravity = 0f;
        }

        public static PixObjectPool<UnbreakableCrate> Pool = new PixObjectPool<UnbreakableCrate>(20);

        /// <summary>
        /// The three unbreakable crate types override BlocksLow to true. The breakable types keep
        /// the base Obstacle value.
        /// </summary>
        public override bool BlocksLow { get { return true; } }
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
    }
    public class UnbreakableCrates2 : Obstacle
    {
        public UnbreakableCrates2()
        {
            // A true pick selects the plain image and a false pick selects the "Alt" image. The
            // collision mask is then generated from whichever image was chosen.
            this.Image = UnbreakableCrate.AltBucket.Choose() ? PixGame.Instance.GetImage("UnbreakableCrates2") : PixGame.Instance.GetImage("UnbreakableCrates2Alt");

            this.GenerateCollisionMaskFromImage();

            this.Y = KungFuGame.FloorOffset - Image.Height;
            this.Gravity = 0f;
        }

        public static PixObjectPool<UnbreakableCrates2> Pool = new PixObjectPool<UnbreakableCrates2>(20);

        public override bool BlocksLow { get { return true; } }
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
    }
    public class UnbreakableCrates3 : Obstacle
    {
        public UnbreakableCrates3()
        {
            // This is the same two-way image choice as UnbreakableCrates2, using the shared
            // AltBucket.
            this.Image = UnbreakableCrate.AltBucket.Choose() ? PixGame.Instance.GetImage("UnbreakableCrates3") : PixGame.Instance.GetImage("UnbreakableCrates3Alt");

            this.GenerateCollisionMaskFromImage();

            this.Y = KungFuGame.FloorOffset - Image.Height;
            this.Gravity = 0f;
        }

        public static PixObjectPool<UnbreakableCrates3> Pool = new PixObjectPool<UnbreakableCrates3>(20);

        public override bool BlocksLow { get { return true; } }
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
    }

    /// <summary>
    /// It is breakable through the inherited Break and is otherwise set up like the unbreakable
    /// crate. It keeps the base BlocksLow value.
    /// </summary>
    public class BreakableCrate : HitBreakableObstacle
    {
        public BreakableCrate()
        {
            this.Image = PixGame.Instance.GetImage("BreakableCrate");

            this.GenerateCollisionMaskFromImage();

            this.Y = KungFuGame.FloorOffset - Image.Height;
            this.Gravity = 0f;
        }

        public static PixObjectPool<BreakableCrate> Pool = new PixObjectPool<BreakableCrate>(5);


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
    }
}
