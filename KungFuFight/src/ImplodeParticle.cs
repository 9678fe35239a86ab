/*
 * Particles move from a start point pushed out from (CenterX, CenterY) by StartScale back to their
 * spawn point. InitParticle saves the spawn position in DX/DY and updates once, so the first frame
 * already shows the scaled-out start. The movement is fixed rather than random: the same elapsed
 * time always gives the same position.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
	public class ImplodeParticle : PixParticleType
	{
		private int implodeTime = 240;
		public int ImplodeTime { get { return implodeTime; } set { implodeTime = value; } }

		private float startScale;
		public float StartScale { get { return startScale; } set { startScale = value; } }

		private float minDisplacementLerp = 1;
		public float MinDisplacementLerp { get { return minDisplacementLerp; } set { minDisplacementLerp = value; } }
		private float centerX;
		public float CenterX { get { return centerX; } set { centerX = value; } }
		private float centerY;
		public float CenterY { get { return centerY; } set { centerY = value; } }

		public ImplodeParticle()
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
			// At Elapsed 120 with ImplodeTime 240, the particle is halfway home. A
			// MinDisplacementLerp below 1 stops it partway. The centre is read on every update, so
			// changing it moves particles already in flight.
			float lerp = Math.Min((float)particle.Elapsed / implodeTime, minDisplacementLerp);
			// The start point is the home point scaled away from the centre. With DX 110, centre
			// 100 and scale 3 it starts at 130 and moves to 110.
			particle.X = PixUtil.Lerp(centerX + (particle.DX - centerX) * StartScale, particle.DX, lerp);
			particle.Y = PixUtil.Lerp(centerY + (particle.DY - centerY) * StartScale, particle.DY, lerp);
			
			return true;
		}
	}
}
