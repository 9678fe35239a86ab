using PixelEngine;

namespace KungFuFight
{
    public class RaindropParticle : SimplePhysicsParticle
    {
        /// <summary>
        /// Raindrops need to vanish past a certain point.
        /// </summary>
        private int maxX = int.MaxValue;
        public int MaxX
        {
            get { return maxX; }
            set { maxX = value; }
        }

        int minX = 0;
        public int MinX
        {
            get { return minX; }
            set { minX = value; }
        }

        public override bool UpdateParticle(PixParticle particle)
        {
            particle.Y += particle.DY;

            // The ground line depends on depth, so deeper drops fall further before splashing.
            // With BaseY 410 and depth 0.5, the splash happens below Y 385.
            if (particle.Y > BaseY - 150f + 5f * particle.Depth * 50f)
            {
                // Emit a rain splat, and then die.
                ParticleSystem.Emit("Rainsplash", particle.X, particle.Y, 0.8f);
                return false;
            }
            else
            {
                // Wrap around to the right edge of the screen once past the left edge.
                if (particle.X < PixGame.Instance.CameraX - 3 )
                {
                    particle.X = PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth;

                    if (particle.X > maxX)
                        return false;
                }
            }
            return true;
        }
    }
}
