/*
 * Particles jitter randomly around their spawn point for their whole life and never settle.
 * InitParticle saves the spawn position in DX/DY and updates once; every later update picks a new
 * offset.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
	public class StaticParticle : PixParticleType
	{
		private int displacement;
		public int Displacement { get { return displacement; } set { displacement = value; } }

		public StaticParticle()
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
			// With Displacement 6, the offsets span -3 to 2.
			particle.X = particle.DX - (displacement / 2) + (PixGame.Random.Next(displacement));
			particle.Y = particle.DY - (displacement / 2) + (PixGame.Random.Next(displacement));
			
			return true;
		}
	}
}
