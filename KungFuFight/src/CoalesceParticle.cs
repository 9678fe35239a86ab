/*
 * Particles jitter randomly around a home point, and the jitter shrinks as time passes.
 * InitParticle saves the spawn position in DX/DY as home and runs one update so the first frame is
 * already displaced. Each update draws a fresh random offset and pulls it toward home by the
 * elapsed fraction.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
	public class CoalesceParticle : PixParticleType
	{
		private int coalesceTime = 240;
		public int CoalesceTime { get { return coalesceTime; } set { coalesceTime = value; } }

		private int startDisplacement;
		public int StartDisplacement { get { return startDisplacement; } set { startDisplacement = value; } }

		private float minDisplacementLerp = 1;
		public float MinDisplacementLerp { get { return minDisplacementLerp; } set { minDisplacementLerp = value; } }

		public CoalesceParticle()
		{
			Duration = 10000;
			Fade = false;
		}

		public override void InitParticle(PixParticle particle)
		{
			particle.DX = particle.X;
			particle.DY = particle.Y;

			particle.Duration = Duration;

			UpdateParticle(particle);
		}

		public override bool UpdateParticle(PixParticle particle)
		{
			// With CoalesceTime 240 and Elapsed 120, lerp is 0.5. If MinDisplacementLerp is below
			// 1, the particle never fully settles.
			float lerp = Math.Min((float)particle.Elapsed / coalesceTime, minDisplacementLerp);
			// With StartDisplacement 10, the offset spans -5 to 4 before it is scaled down.
			particle.X = PixUtil.Lerp(particle.DX - (StartDisplacement / 2) + (PixGame.Random.Next(StartDisplacement)), particle.DX, lerp);
			particle.Y = PixUtil.Lerp(particle.DY - (StartDisplacement / 2) + (PixGame.Random.Next(StartDisplacement)), particle.DY, lerp);
			
			return true;
		}
	}
}
