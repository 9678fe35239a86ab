/*
 * Particle system for falling rain. Each update emits a number of drops set by DropsPerFrame at
 * random X positions across the visible screen. Drops outside MinX..MaxX are skipped. A drop that
 * reaches its floor depth becomes a short fading splash.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// A simple particle system that represents falling rainwater. Particle emission
    /// is randomized by quite a bit.
    /// </summary>
    public class RainParticleSystem : PixParticleSystem
    {
        public RainParticleSystem() : base(PixGame.Instance.GetImage("Raindrop"), 10, 12, 1024)
        {
            // Drops fall at 8 per update with no drift or gravity. They splash near the floor
            // line, at a height that varies with each particle's depth.
            rainDrop = new RaindropParticle()
            {
                Duration = 100,
                DurationRand = 20,
                DX = 0f,
                DY = 8f,
                VelocityRand = 0f,
                Gravity = 0f,
                BaseY = KungFuGame.FloorOffset,
                Fade = false
            };

            // The splash plays frames 1 to 3 for 10 ticks and fades. Its BaseY of 1000 makes it
            // unlikely to reach its own splash test.
            rainSplash = new RaindropParticle()
            {
                Frames = new int[] { 1, 2, 3 },
                Duration = 10,
                DurationRand = 0,
                DX = 0f,
                DY = 0f,
                BaseY = 1000,
                Fade = true
            };

            AddParticleType("Raindrop", rainDrop);
            AddParticleType("Rainsplash", rainSplash);
        }

        RaindropParticle rainDrop;
        RaindropParticle rainSplash;

        private int minX = 0;
        public int MinX
        {
            get { return minX; }
            // The bound is also copied to the raindrop type, whose update uses MaxX when a drop
            // wraps around.
            set { minX = value; rainDrop.MinX = value; }
        }

        private int maxX = int.MaxValue;
        public int MaxX
        {
            get { return maxX; }
            set { maxX = value; rainDrop.MaxX = value; }
        }

        /// <summary>
        /// Drops emitted per frame.
        /// </summary>
        private float dropsPerFrame = 5;
        public float DropsPerFrame
        {
            get { return dropsPerFrame; }
            set {dropsPerFrame = value;}
        }

        public override void Update()
        {
            // Below 1, a drop is emitted with that probability. Otherwise the loop runs the
            // rounded-up count, so 2.5 emits 3 drops.
            if (dropsPerFrame < 1f)
            {
                if (PixGame.Random.Next() < dropsPerFrame)
                {
                    EmitDrop();
                }
            }
            else
            {
                for (int i = 0; i < dropsPerFrame; i++)
                {
                    EmitDrop();
                }
            }
            base.Update();
        }

        private void EmitDrop()
        {
            // Emit a raindrop
            int x = (int)PixGame.Instance.CameraX + PixGame.Random.Next(PixGame.Instance.ScreenWidth);

            // Don't emit if we are enforcing a minimum or maximum.
            if (x < minX || x > maxX)
                return;

            // Drops start just above the top of the screen. The last value varies per drop between
            // 0.2 and 0.8.
            Emit("Raindrop",
                x,
                -4,
                0.2f + PixGame.Random.Next() * 0.6f);
        }
    }
}
