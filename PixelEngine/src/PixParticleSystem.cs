/*
 * Keeps named particle types, a pool of reusable particles and a list of live ones, and moves
 * particles between them. Emit takes a particle from the pool, fills it, lets its type initialise
 * it and adds it to the live list. Update advances each live particle and returns finished ones to
 * the pool. Draw cuts each particle's frame from one sprite sheet and fades it by its alpha.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class PixParticleSystem : PixObject
    {
        Dictionary<string, PixParticleType> particleTypes = new Dictionary<string, PixParticleType>();

        PixImage spriteSheetImage;
        int spriteWidth;
        int spriteHeight;

        ObjectPool<PixParticle> particlePool;
        ThreadSafeList<PixParticle> activeParticles = new ThreadSafeList<PixParticle>();

        public ThreadSafeList<PixParticle> ActiveParticles
        {
            get { return activeParticles; }
        }

        Rectangle spriteSubRectangle;

        /// <summary>
        /// The sub-rectangle's size is set once here, and Draw only moves its position per
        /// particle. initialSize particles are created in the pool up front.
        /// </summary>
        public PixParticleSystem(PixImage spriteSheetImage, int spriteWidth, int spriteHeight, int initialSize)
        {
            this.spriteSheetImage = spriteSheetImage;
            this.spriteWidth = spriteWidth;
            this.spriteHeight = spriteHeight;

            spriteSubRectangle.Width = spriteWidth;
            spriteSubRectangle.Height = spriteHeight;

            particlePool = new ObjectPool<PixParticle>(initialSize);
        }

        /// <summary>
        /// Adding a type under an existing name replaces the old one. The type also gets a
        /// reference back to this system.
        /// </summary>
        public void AddParticleType(string name, PixParticleType particleType)
        {
            particleType.ParticleSystem = this;
            particleTypes[name] = particleType;
        }

        public void Emit(string particleType, float x, float y, float depth)
        {
            Emit(particleType, x, y, 0, 0, depth, Color.White);
        }

        public void Emit(string particleType, float x, float y, float depth, Color color)
        {
            Emit(particleType, x, y, 0, 0, depth, color);
        }

        /// <summary>
        /// The type and fields are set before InitParticle, since types such as
        /// SimplePhysicsParticle add their random velocity to the dx and dy given here. A name that
        /// was never added makes the dictionary lookup throw.
        /// </summary>
        public void Emit(string particleType, float x, float y, float dx, float dy, float depth, Color color)
        {
            PixParticle particle = particlePool.ObtainObject();
            particle.Type = particleTypes[particleType];
            particle.X = x;
            particle.Y = y;
            particle.DX = dx;
            particle.DY = dy;
            particle.Depth = depth;
            particle.Color = color;
            particle.Type.InitParticle(particle);
            activeParticles.AddLast(particle);
        }

        public void Clear()
        {
            foreach (PixParticle particle in activeParticles)
            {
                activeParticles.Remove(particle);
                particlePool.ReleaseObject(particle);
            }
        }

        public override void Update()
        {
            foreach (PixParticle particle in activeParticles)
            {
                bool keepParticle = particle.Update();

                if (!keepParticle)
                {
                    activeParticles.Remove(particle);
                    particlePool.ReleaseObject(particle);
                }
            }
        }

        public override void Draw()
        {
            foreach (PixParticle particle in activeParticles)
            {
                // Frame entries are sprite indices, and each index times spriteWidth gives an
                // offset into the sheet. With a 64 pixel wide sheet and 16 by 16 sprites, frame 5
                // gives offset 80, which becomes X 16 and Y 16.
                int framePos = particle.Type.Frames == null ? 0 :
                    particle.Type.Frames[particle.CurrentFrame] * spriteWidth;
                spriteSubRectangle.X = framePos % spriteSheetImage.Width;
                // Offsets past the sheet width move down one row of sprites per sheet width.
                spriteSubRectangle.Y = (framePos / spriteSheetImage.Width) * spriteHeight;

                // Multiplying by Alpha scales all four channels, so the colour darkens as it
                // fades.
                Color color = particle.Color * particle.Alpha;

                PixGame.Instance.DrawImage(spriteSheetImage, particle.X, particle.Y, particle.Depth,
                    ref spriteSubRectangle, color);
            }
        }
    }
}
