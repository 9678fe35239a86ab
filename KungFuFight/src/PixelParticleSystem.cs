/*
 * Wraps a PixParticleSystem whose particles all share one white square image, drawPixelSize on
 * each side, and passes each emit's color through to it. The Emit overloads, Clear, Update and
 * Draw forward straight to the inner system. EmitFromMask turns the opaque pixels of a mask into a
 * grid of particles, one per sampled pixel.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace KungFuFight
{
	public class PixelParticleSystem : PixObject
	{
		PixImage pixelImage;
		protected int drawPixelSize;
		/// <summary>
		/// Sampling step, in mask pixels, used by EmitFromMask; it is separate from drawPixelSize,
		/// which sets the size each particle image is built at.
		/// </summary>
		int imagePixelSize;
		protected PixParticleSystem particleSystem;

		public PixelParticleSystem(int drawPixelSize, int imagePixelSize, int initialParticleCount)
		{
			this.drawPixelSize = drawPixelSize;
			this.imagePixelSize = imagePixelSize;
			pixelImage = PixImageGen.CreateRectangleImage(drawPixelSize, drawPixelSize,
				Color.White, Color.White);
			particleSystem = new PixParticleSystem(pixelImage, drawPixelSize, drawPixelSize, initialParticleCount);
		}

		public void AddParticleType(string name, PixParticleType particleType)
		{
			particleSystem.AddParticleType(name, particleType);
		}

		public void Emit(string particleType, float x, float y, float dx, float dy,
			float depth, Color color)
		{
			particleSystem.Emit(particleType, x, y, dx, dy, depth, color);
		}

		public void Emit(string particleType, float x, float y, float depth, Color color)
		{
			particleSystem.Emit(particleType, x, y, 0f, 0f, depth, color);
		}

		public void EmitFromMask(string particleType, float emitX, float emitY,
			float depth, PixMask mask, int width, int height)
		{
			EmitFromMask(particleType, emitX, emitY, 0f, 0f, depth, mask, width, height);
		}

		public void EmitFromMask(string particleType, float emitX, float emitY,
			float dx, float dy, float depth, PixMask mask, int width, int height)
		{
			// Samples the mask every imagePixelSize pixels on both axes and emits one particle for
			// each sample whose alpha is nonzero, placed at emitX + x, emitY + y and given that
			// mask color; with width 8 and imagePixelSize 2, x takes 0, 2, 4 and 6. The index adds
			// the mask offsets and uses MaskSpan as the row stride, so reading starts at
			// (MaskOffsetX, MaskOffsetY). imagePixelSize must be positive or the loops never end.
			for (int y = 0; y < height; y += imagePixelSize)
			{
				for (int x = 0; x < width; x += imagePixelSize)
				{
					Color maskColor = mask.MaskData[(x + mask.MaskOffsetX)
						+ ((y + mask.MaskOffsetY) * mask.MaskSpan)];
					if (maskColor.A != 0)
					{
						Emit(particleType, emitX + x, emitY + y, dx, dy, depth, maskColor);
					}
				}
			}
		}

		public void Clear()
		{
			particleSystem.Clear();
		}

		public override void Update()
		{
			particleSystem.Update();
		}

		public override void Draw()
		{
			particleSystem.Draw();
		}
	}
}
