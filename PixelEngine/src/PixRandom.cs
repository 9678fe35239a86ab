using System;

namespace PixelEngine
{
    public class PixRandom
    {
        private uint seed;

        public PixRandom() { this.RandomizeSeed(); }

        public PixRandom(uint seed) { this.SetSeed(seed); }

        /// <summary>
        /// Only the millisecond part of the clock is used, so the seed lies in 1..1000; a seed of
        /// zero would make every later Next() return zero.
        /// </summary>
        public void RandomizeSeed() { this.seed = (uint)DateTime.Now.Millisecond + 1; }
        public void SetSeed(uint newSeed) { this.seed = newSeed; }
        public uint GetSeed() { return this.seed; }

        public float Next()
        {
            // Multiplication wraps in 32-bit unsigned arithmetic before the modulo, so the result
            // always stays below UInt32.MaxValue.
            seed = ((seed * 16807) % UInt32.MaxValue);
            // Result lies in [0, 1): the top 24 bits fit a float exactly, so it never rounds up
            // to 1.
            return (float)(seed >> 8) / (1 << 24);
        }

        public int Next(int maxValue)
        {
            // Truncates toward zero, so the result runs from 0 to maxValue - 1 for a positive
            // maxValue.
            return (int)(Next() * maxValue);
        }


        public float RandomBracket(float midPoint, float delta)
        {
            // Uniform over [midPoint - delta, midPoint + delta); e.g. 10 and 2 give 8 up to just
            // under 12.
            return midPoint - delta + Next() * delta * 2;
        }


        /// <summary>
        /// Keeps at least minDelta away from midPoint, on a side picked by a second draw; e.g. 10,
        /// 1, 3 gives 7..9 or 11..13.
        /// </summary>
        public float RandomBracket(float midPoint, float minDelta, float maxDelta)
        {
            float v = minDelta + Next() * (maxDelta - minDelta);
            if (Next() < .5f) return midPoint + v;
            else return midPoint - v;
        }
    }
}
