/*
 * Spawns a stream of unbreakable crates ahead of the camera, stacked 0 to 3 high, in runs of equal
 * height. Initialize puts the first crate slot 500 past the room start and draws a minimum run
 * length. Each Update fills every slot that has entered the screen. Once a run is long enough it
 * may leave a gap or step the height up or down.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// A room that spawns crates forever.
    /// </summary>
    public class CrateRoom : StandardRoom
    {
        public static RandomBucket<int> MinInARowBucket = new RandomBucket<int>(PixGame.Random);
        /// <summary>
        /// Height step of -1, 0 or +1, all added with weight 3 and shared by every crate room.
        /// </summary>
        private static RandomBucket<int> heightBucket = new RandomBucket<int>(PixGame.Random).Add(0, 3).Add(1, 3).Add(-1, 3);

        private int nextCrate;
        private int crateHeight; // [0-3].
        private int numSoFar;
        private int minInARow;

        public override void Initialize()
        {
            base.Initialize();
            nextCrate = startX + 500;
            crateHeight = 0;
            numSoFar = 0;
            minInARow = MinInARowBucket.Choose();
        }

        public override void Update()
        {
            base.Update();
            if (!active) return;

            while(PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth >= nextCrate)
            {
                int oldHeight = crateHeight;
                // Height may change only once the current run holds at least minInARow crates;
                // with minInARow 3, the first three slots keep the height and the fourth may
                // change it.
                if (numSoFar > minInARow - 1)
                {
                    minInARow = MinInARowBucket.Choose();
                    // The gap threshold grows with height, from 0 at ground level to 0.15 at
                    // height 3; a gap skips this slot without counting or placing a crate.
                    if (PixGame.Random.Next() < crateHeight * 0.05f)
                    {
                        nextCrate += 45 * (1 + PixGame.Random.Next(3));
                        numSoFar = 0;
                        continue;
                    }
                    crateHeight += heightBucket.Choose();
                    if (crateHeight < 0)
                    {
                        crateHeight = 0;
                    }
                    if (crateHeight > 3)
                    {
                        crateHeight = 3;
                    }
                }

                numSoFar++;
                // A changed height starts a new run, so this crate counts as its first.
                if (crateHeight != oldHeight)
                {
                    numSoFar = 1;
                }

                PixEntity crate = null;

                switch (crateHeight)
                {
                    case 1:
                        crate = UnbreakableCrate.Pool.ObtainObject();
                        break;
                    case 2:
                        crate = UnbreakableCrates2.Pool.ObtainObject();
                        break;
                    case 3:
                        crate = UnbreakableCrates3.Pool.ObtainObject();
                        break;
                    // Height 0 places nothing but still advances nextCrate, which leaves empty
                    // ground between crate runs.
                    case 0:
                        break;
                }
                if (crate != null)
                {
                    crate.X = nextCrate;
                    PixGame.Instance.AddObject(crate);
                }

                nextCrate += (int)(5 * (9 + PixGame.Random.Next() * 4));
            }
        }
    }
}
