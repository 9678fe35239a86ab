using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	public class DriftParticle : PixParticleType
	{
        float driftDX;
        float driftDY;
        float driftDelta;

        float baseY = float.MaxValue;

        /// <summary>
        /// The +/- horizontal drift of the particle
        /// </summary>
        public float DriftDX { get { return driftDX; } set { driftDX = value; } }

        /// <summary>
        /// The +/- vertical drift of the particle
        /// </summary>
        public float DriftDY { get { return driftDY; } set { driftDY = value; } }

        /// <summary>
        /// The randomly varied change applied on top of dx and dy
        /// </summary>
        public float DriftDelta { get { return driftDelta; } set { driftDelta = value; } }

        /// <summary>
        /// When an object hits this Y coordinate, it is stopped
        /// </summary>
        public float BaseY { get { return baseY; } set { baseY = value; } }

        public override void InitParticle(PixParticle particle)
        {
            base.InitParticle(particle);
        }

        public override bool UpdateParticle(PixParticle particle)
        {
            particle.X += particle.DX;
            particle.Y += particle.DY;
            // Once it reaches baseY the particle stays there, because its velocity is set to zero
            // every update after that.
            if (particle.Y >= baseY)
            {
                particle.Y = baseY;
                particle.DX = particle.DY = 0;
            }
            else
            {
                // Velocity is chosen again every update around the drift values, which gives a
                // wandering motion instead of momentum.
                particle.DX = driftDX - driftDelta / 2 + driftDelta * PixGame.Random.Next();
                particle.DY = driftDY - driftDelta / 2 + driftDelta * PixGame.Random.Next();
            }
            return true;
        }
	}
}
