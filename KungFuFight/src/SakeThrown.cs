/*
 * A thrown sake bottle is launched left and slightly upward from a height set by High, then falls
 * under gravity. It breaks into pixel particles, with a quip and a smash sound, when it falls onto
 * the floor line. It is removed without breaking if it leaves the left of the screen first.
 * Removal in either case returns it to the pool.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class SakeThrown : AnimatedPixEntity, IHighLowProjectile
    {
        public SakeThrown()
            : base()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("SakeThrown"), 40, 40);
            Animation.AddSequence("Rotate", new int[] { 0, 1, 2, 3 }, 0.2f, true);
            GenerateCollisionMaskFromAnimation();
        }

        bool high = false;
        public bool High
        {
            get { return high; }
            // Setting High also places the bottle. High gives FloorOffset - 70 and low gives
            // FloorOffset - 25, so High must be set before it is added.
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
            // The upward launch speed varies between 3.75 and 5.25.
            DY = -(0.75f + PixGame.Random.Next() * 0.3f) * 5;
            Gravity = 0.19999999f;
        }

        public override void Update()
        {
            base.Update();

            // Touching the ground line takes priority over leaving the screen, so a sake that
            // lands always breaks. Only a falling sake lands, so a low one, launched below the
            // line, flies its arc first.
            if (Y > KungFuGame.FloorOffset - Height && DY > 0)
            {
                Break();
            }
            else if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }

        /// <summary>
        /// Break is public, so a hit can also smash the bottle. Removal at the end returns it to
        /// the pool.
        /// </summary>
        public void Break()
        {
            KungFuGame.Instance.Quip("What a waste of sake!");
            // The fragments take half the bottle's velocity and are cut from its collision mask.
            KungFuGame.Instance.PixelParticlSystem.EmitFromMask("PixelExplode",
                X, Y, DX * 0.5f, DY * 0.5f, Depth, mask, (int)width, (int)height);
            PixGame.Instance.PlaySound("Smash");
            PixGame.Instance.RemoveObject(this);
        }

        public static PixObjectPool<SakeThrown> Pool = new PixObjectPool<SakeThrown>(5);
    }
}
