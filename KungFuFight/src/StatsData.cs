/*
 * Plain counters for play statistics, plus an accumulator that bumps each counter in two StatsData
 * sets at once: lifetime totals and the current streak. Every Add method increments the same field
 * in both sets. SetDistance turns fractional per-call progress into whole DistanceRun units and
 * keeps MaxDistance as the largest distance passed in. Clear zeroes one set, and nothing in the
 * accumulator calls it, so deciding when a streak resets is left to its callers.
 */
using System;
using System.Linq;

namespace KungFuFight
{
    public class StatsData
    {
        private int numDeaths;
        /// <summary>
        /// The properties are plain pass-through with no validation, so any int, including
        /// negatives, is stored as given.
        /// </summary>
        public int NumDeaths
        {
            get { return numDeaths; }
            set { numDeaths = value; }
        }

        private int distanceRun;
        public int DistanceRun
        {
            get { return distanceRun; }
            set { distanceRun = value; }
        }

        private int maxDistance;
        public int MaxDistance
        {
            get { return maxDistance; }
            set { maxDistance = value; }
        }

        private int enemiesKilled;
        public int EnemiesKilled
        {
            get { return enemiesKilled; }
            set { enemiesKilled = value; }
        }

        private int enemiesSpared;
        public int EnemiesSpared
        {
            get { return enemiesSpared; }
            set { enemiesSpared = value; }
        }

        private int kickKills;
        public int KickKills
        {
            get { return kickKills; }
            set { kickKills = value; }
        }

        private int slideKills;
        public int SlideKills
        {
            get { return slideKills; }
            set { slideKills = value; }
        }

        private int decorationsBroken;
        public int DecorationsBroken
        {
            get { return decorationsBroken; }
            set { decorationsBroken = value; }
        }

        private int chandaliers;
        public int Chandaliers
        {
            get { return chandaliers; }
            set { chandaliers = value; }
        }


        /// <summary>
        /// All nine counters are zeroed. An object shared with a StatsAccumulator is cleared in
        /// place.
        /// </summary>
        public void Clear()
        {
            numDeaths = 0;
            distanceRun = 0;
            maxDistance = 0;
            enemiesKilled = 0;
            enemiesSpared = 0;
            kickKills = 0;
            slideKills = 0;
            decorationsBroken = 0;
            chandaliers = 0;
        }
    }

    public class StatsAccumulator
    {
        private StatsData lifetimeData = new StatsData();
        /// <summary>
        /// The setter swaps in a whole StatsData. Later Add calls write into the new object, not
        /// the old one.
        /// </summary>
        public StatsData LifetimeData
        {
            get { return lifetimeData; }
            set { lifetimeData = value; }
        }

        private StatsData streakData = new StatsData();
        public StatsData StreakData
        {
            get { return streakData; }
            set { streakData = value; }
        }

        public void AddDeath()
        {
            lifetimeData.NumDeaths++;
            streakData.NumDeaths++;
        }

        /// <summary>
        /// This carries the fractional remainder between SetDistance calls. It belongs to neither
        /// StatsData and is never reset here.
        /// </summary>
        private float distanceAccumulator;

        public void SetDistance(int distance, float delta)
        {
            // Delta 0.6 per call gives 0.6, then 1.2: one unit is counted and 0.2 is kept. At most
            // one unit is added per call, so a delta of 3.5 counts 1 and carries 2.5 to later
            // calls. A total of exactly 1 is not enough.
            distanceAccumulator += delta;
            if(distanceAccumulator > 1)
            {
                lifetimeData.DistanceRun++;
                streakData.DistanceRun++;
                distanceAccumulator--;
            }

            // MaxDistance is taken from the distance argument alone and is independent of the
            // accumulated DistanceRun.
            lifetimeData.MaxDistance = Math.Max(lifetimeData.MaxDistance, distance);
            streakData.MaxDistance = Math.Max(streakData.MaxDistance, distance);
        }

        public void AddKill()
        {
            lifetimeData.EnemiesKilled++;
            streakData.EnemiesKilled++;
        }

        public void AddKickKill()
        {
            lifetimeData.KickKills++;
            streakData.KickKills++;
        }

        public void AddSlideKill()
        {
            lifetimeData.SlideKills++;
            streakData.SlideKills++;
        }

        public void AddSpare()
        {
            lifetimeData.EnemiesSpared++;
            streakData.EnemiesSpared++;
        }

        public void AddDecoration()
        {
            lifetimeData.DecorationsBroken++;
            streakData.DecorationsBroken++;
        }

        public void AddChandalier()
        {
            lifetimeData.Chandaliers++;
            streakData.Chandaliers++;
        }
    }

}
