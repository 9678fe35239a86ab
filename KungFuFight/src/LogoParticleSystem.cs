/*
 * Builds a picture out of particles, one for each visible pixel of a mask, placed on a grid of
 * drawPixelSize squares. When shadows are on, a dark translucent square is drawn slightly offset
 * under each active particle before the particles themselves. The particle type passed in decides
 * how the pixels move.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using PixelEngine;

namespace KungFuFight
{
	public class LogoParticleSystem : PixelParticleSystem
	{
		PixDrawable shadowImage;

		private bool drawShadows = true;
		public bool DrawShadows { get { return drawShadows; } set { drawShadows = value; } }

		public LogoParticleSystem(int drawPixelSize) : base(drawPixelSize, 1, 0)
		{
			// The shadow is a black square one drawn pixel in size at quarter alpha.
			shadowImage = new PixDrawable()
			{
				Image = PixImageGen.CreateRectangleImage(drawPixelSize, drawPixelSize, new Color(0, 0, 0, 0.25f), new Color(0, 0, 0, 0.25f)),
				Depth = 0.6f
			};
		}

		public void EmitParticles(string particleType, PixMask mask, int xOffset, int yOffset)
		{
			EmitParticles(particleType, mask, xOffset, yOffset, true);
		}

		public void EmitParticles(string particleType, PixMask mask, int xOffset, int yOffset, bool clear)
		{
			// By default the previous picture is removed first; pass false to add to it.
			if (clear)
				Clear();

			for (int i = 0; i < mask.MaskData.Length; i++)
			{
				Microsoft.Xna.Framework.Color color = mask.MaskData[i];

				// Mask pixels with alpha 50 or less produce no particle.
				if (color.A > 50)
				{
					// With MaskSpan 40, index 85 gives x 5 and y 2, placed at 5 × drawPixelSize +
					// xOffset.
					int x = i % mask.MaskSpan;
					int y = i / mask.MaskSpan;
					Emit(particleType, x * drawPixelSize + xOffset, y * drawPixelSize + yOffset, 0.5f, color);
				}
			}
		}

		public override void Draw()
		{
			if (drawShadows)
			{
				foreach (PixParticle particle in particleSystem.ActiveParticles)
				{
					// The shadow sits 0.3 of a drawn pixel down and right.
					shadowImage.X = particle.X + drawPixelSize * 0.3f;
					shadowImage.Y = particle.Y + drawPixelSize * 0.3f;
					// Shadow alpha follows the particle's alpha, so a fading particle's shadow
					// fades with it.
					shadowImage.Color = new Color(1.0f, 1.0f, 1.0f, particle.Alpha);
					shadowImage.Draw();
				}
			}

			base.Draw();
		}
	}
}
