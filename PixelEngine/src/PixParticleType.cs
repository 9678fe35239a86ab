using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class PixParticleType
    {
        PixParticleSystem particleSystem;

        int duration;
        int durationRand;

        bool fade = true;

        int[] frames;

        public PixParticleSystem ParticleSystem
        {
            get { return particleSystem; }
            internal set { particleSystem = value; }
        }

        /// <summary>
        /// The list of animation frames for the particle
        /// </summary>
        public int[] Frames
        {
            get { return frames; }
            set { frames = value; }
        }

        public int Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        public int DurationRand
        {
            get { return durationRand; }
            set { durationRand = value; }
        }

        /// <summary>
        /// Whether the particle fades during its duration.
        /// By default true.
        /// </summary>
        public bool Fade
        {
            get { return fade; }
            set { fade = value; }
        }

        public virtual void InitParticle(PixParticle particle)
        {
            // Random.Next() gives a fraction from 0 to 1, so the duration lies within
            // durationRand / 2 either side of duration.
            particle.Duration = (int)(duration - durationRand / 2f + PixGame.Random.Next() * durationRand);
        }

        public virtual bool UpdateParticle(PixParticle particle)
        {
            return true;
        }
    }
}
