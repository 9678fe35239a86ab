using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	public class SimplePhysicsParticle : PixParticleType
	{
        float dx, dy;
        float velocityRand;
        float gravity;

        float baseY = float.MaxValue;

        /// <summary>
        /// The initial horizontal velocity
        /// </summary>
        public float DX { get { return dx; } set { dx = value; } }

        /// <summary>
        /// The initial vertical velocity
        /// </summary>
        public float DY { get { return dy; } set { dy = value; } }

        /// <summary>
        /// The +/- random variance of dx and dy
        /// </summary>
        public float VelocityRand { get { return velocityRand; } set { velocityRand = value; } }

        /// <summary>
        /// The amount of downward acceleration applied each update
        /// </summary>
        public float Gravity { get { return gravity; } set { gravity = value; } }
        
        /// <summary>
        /// When an object passes this Y coordinate, it is placed on it and dy is inverted by 50%
        /// </summary>
        public float BaseY { get { return baseY; } set { baseY = value; } }

        public override void InitParticle(PixParticle particle)
        {
            base.InitParticle(particle);
            // The random offset is added to any starting velocity the emitter set, not used in
            // place of it.
            particle.DX += dx - velocityRand / 2 + PixGame.Random.Next() * velocityRand;
            particle.DY += dy - velocityRand / 2 + PixGame.Random.Next() * velocityRand;
        }

        public override bool UpdateParticle(PixParticle particle)
        {
            // Gravity is added before the move, so it affects the very first step.
            particle.DY += gravity;
            particle.X += particle.DX;
            particle.Y += particle.DY;
            // The particle is put back on baseY and bounces with half its speed; the default
            // float.MaxValue means there is no floor.
            if (particle.Y > baseY)
            {
                particle.Y = baseY;
                particle.DY = -particle.DY * 0.5f;
            }
            return true;
        }
	}
}
