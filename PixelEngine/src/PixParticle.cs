using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	public class PixParticle : IInitializable
	{
        int currentFrame = 0;

        public float X, Y, DX, DY;
        public float Depth;

        /// <summary>
        /// The color of the particle
        /// </summary>
        public Color Color;

        public PixParticleType Type;

        /// <summary>
        /// The total ms that the particle should exist for.
        /// When 0, the particle exists forever until updated.
        /// The alpha automatically updates to the amount of time
        /// left for the particle.
        /// </summary>
        public int Duration;

        int elapsed;

        /// <summary>
        /// The particle's alpha value, calculated based on the age to
        /// duration ratio of the particle type.
        /// </summary>
        public float Alpha
        {
            // The fade uses Type.Duration and not the particle's own randomised Duration, so Alpha
            // can reach 0 before or after the particle ends. A type that does not fade, or lives
            // forever with a duration of 0, stays opaque.
            get { return Type.Fade && Type.Duration > 0 ? Math.Max(1 - (float)elapsed / Type.Duration, 0) : 1; }
        }

        /// <summary>
        /// The current frame the particle is on
        /// </summary>
        public int CurrentFrame
        {
            get { return currentFrame; }
        }

        public int Elapsed
        {
            get { return elapsed; }
        }

        /// <summary>
        /// Only the counters are reset; position, color and type are set by the emitter each time.
        /// </summary>
        public void Initialize()
        {
            elapsed = 0;
            currentFrame = 0;
        }

        public bool Update()
        {
            // The type moves the particle first; if the type returns false, the particle is
            // removed before its age goes up.
            if (!Type.UpdateParticle(this)) return false;

            // Age counts updates, not milliseconds, so the duration is measured in frames.
            ++elapsed;
            if (Duration > 0 && elapsed >= Duration)
                return false;

            if (Type.Frames != null && Duration > 0)
            {
                // The frame is picked from age compared with duration; at age 5 of 10 with 4
                // frames it is frame 2. A particle that lives forever stays on its first frame.
                currentFrame = (int)Math.Floor((float)elapsed / Duration * Type.Frames.Length);
            }

            return true;
        }
	}
}
