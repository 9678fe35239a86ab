/*
 * Decides when and what the level spawns as the camera moves forward. Each SpawnCollection is
 * initialized with a StandardRoom's spawn range and then polled through Update, which returns
 * either one object it has just taken from a pool and placed at its X, or null.
 * RandomSpawnCollection spaces spawns by a base gap plus random variance. SpacedSpawnCollection
 * fills evenly spaced slots, each at a jittered position, with an optional bucket deciding whether
 * a slot is used. The named subclasses preset the gaps, pools and chances, several of them by
 * difficulty, and RandomBucket supplies weighted choices drawn without replacement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// A no-op base whose Update returning null means nothing to spawn.
    /// </summary>
    public class SpawnCollection
    {
        public virtual void Initialize(StandardRoom room)
        {
        }

        public virtual PixCollidableObject Update()
        {
            return null;
        }

        /// <summary>
        /// The base ignores the push.
        /// </summary>
        public virtual void PushNextSpawn(int pos)
        {

        }
    }

    /// <summary>
    /// Gap-based spawner: each spawn follows the previous one after SpawnDeltaBase plus a random
    /// part of SpawnDeltaVariance, and spawning stops at the room's EndSpawn.
    /// </summary>
    public class RandomSpawnCollection : SpawnCollection
    {
        private int spawnDeltaBase;
        private int spawnDeltaVariance;
        private int nextSpawn;
        private int maxSpawn;
        private RandomBucket<IPixObjectPool> spawnPools;

        public RandomBucket<IPixObjectPool> SpawnPools
        {
            get { return spawnPools; }
            set { spawnPools = value; }
        }

        public int SpawnDeltaBase
        {
            get { return spawnDeltaBase; }
            set { spawnDeltaBase = value; }
        }

        public int SpawnDeltaVariance
        {
            get { return spawnDeltaVariance; }
            set { spawnDeltaVariance = value; }
        }

        public int MaxSpawn
        {
            get { return maxSpawn; }
            set { maxSpawn = value; }
        }

        public int NextSpawn
        {
            get { return nextSpawn; }
            set { nextSpawn = value; }
        }

        public override void Initialize(StandardRoom room)
        {
            base.Initialize(room);
            // The first spawn comes half a base gap plus a random part of the variance after the
            // room's start. For example, StartSpawn 1000 with base 250 and variance 250 gives 1125
            // up to just under 1375, if Next() gives a value in [0, 1).
            nextSpawn = room.StartSpawn + spawnDeltaBase / 2 + (int)(KungFuGame.WorldRandom.Next() * spawnDeltaVariance);
            maxSpawn = room.EndSpawn;
        }

        public override PixCollidableObject Update()
        {
            // Fires when the screen's right edge (CameraX + ScreenWidth) reaches nextSpawn and is
            // still short of EndSpawn. Only one object is returned per call, so positions already
            // passed are caught up over several calls.
            if (KungFuGame.Instance.CameraX + PixGame.Instance.ScreenWidth >= nextSpawn && KungFuGame.Instance.CameraX + PixGame.Instance.ScreenWidth < maxSpawn)
            {
                PixCollidableObject spawn = Spawn();
                spawn.X = nextSpawn;
                // Later gaps are the full base plus variance, for example 250 to under 500 for
                // TreeCloudCollection. The (int) cast truncates.
                nextSpawn += spawnDeltaBase + (int)(KungFuGame.WorldRandom.Next() * spawnDeltaVariance);
                return spawn;
            }
            return null;
        }

        /// <summary>
        /// Only ever moves the next spawn later, never earlier.
        /// </summary>
        public override void PushNextSpawn(int pos)
        {
            if (pos > nextSpawn)
                nextSpawn = pos;
        }

        private PixCollidableObject Spawn()
        {
            // Picks a pool by weight and takes an object from it.
            return (spawnPools.Choose().ObtainPixObject() as PixCollidableObject);
        }
    }

    /// <summary>
    /// Slot-based spawner: slots are spawnInterval apart, starting startX past the room's start,
    /// and each position is jittered. Unlike RandomSpawnCollection, it has no end limit.
    /// </summary>
    public class SpacedSpawnCollection : SpawnCollection
    {
        private RoomPoolBucket poolBucket;
        private int startX;
        private int spawnInterval;
        private int yOffset;
        private int deltaY;
        private int deltaX;
        private RandomBucket<bool> spawnBucket;

        /// <summary>
        /// nextSpawnAbs is the slot's anchor without jitter, and nextSpawn is the jittered
        /// position. Advancing from the anchor keeps the jitter from adding up across slots.
        /// </summary>
        private int nextSpawnAbs;
        private int nextSpawn;

        public RoomPoolBucket PoolBucket
        {
            get { return poolBucket; }
            set { poolBucket = value; }
        }

        public int StartX
        {
            get { return startX; }
            set { startX = value; }
        }

        public int SpawnInterval
        {
            get { return spawnInterval; }
            set { spawnInterval = value; }
        }

        public int YOffset
        {
            get { return yOffset; }
            set { yOffset = value; }
        }

        public int DeltaY
        {
            get { return deltaY; }
            set { deltaY = value; }
        }

        public int DeltaX
        {
            get { return deltaX; }
            set { deltaX = value; }
        }

        public RandomBucket<bool> SpawnBucket
        {
            get { return spawnBucket; }
            set { spawnBucket = value; }
        }

        public override void Initialize(StandardRoom room)
        {
            base.Initialize(room);
            nextSpawnAbs = room.StartSpawn + startX;
            GetNextSpawn();
        }

        private void GetNextSpawn()
        {
            // The jittered position comes from PixGame.Random.RandomBracket around the anchor,
            // with deltaX.
            nextSpawn = (int)PixGame.Random.RandomBracket(nextSpawnAbs, deltaX);
        }
        public override PixCollidableObject Update()
        {
            if (KungFuGame.Instance.CameraX + PixGame.Instance.ScreenWidth >= nextSpawn)
            {
                PixCollidableObject spawn = null;

                // With no spawnBucket every slot spawns. Otherwise the bucket decides, and a
                // skipped slot still advances, leaving a gap.
                if (spawnBucket == null || spawnBucket.Choose())
                {
                    spawn = poolBucket.Choose().ObtainPixObject() as PixCollidableObject;
                    spawn.X = nextSpawn;
                    // Y is set only when yOffset is not zero; otherwise the pooled object's own Y
                    // stands.
                    if (yOffset != 0)
                        spawn.Y = PixGame.Random.RandomBracket(yOffset, deltaY);
                }

                nextSpawnAbs += spawnInterval;
                GetNextSpawn();

                return spawn;
            }
            return null;
        }
    }

    public class CenterSpacedSpawnCollection : SpacedSpawnCollection
    {
        public CenterSpacedSpawnCollection(string imageName)
        {
            PixImage image = PixGame.Instance.GetImage(imageName);
            // Centres the image in each 480-wide slot. An image 100 wide gives StartX 240 - 50 =
            // 190.
            StartX = 480 / 2 - image.Width / 2;
            SpawnInterval = 480;
        }
    }

    public class TreeCloudCollection : RandomSpawnCollection
    {
        public TreeCloudCollection()
        {
            SpawnDeltaBase = 250;
            SpawnDeltaVariance = 250;
            // Trees and clouds have equal weight, drawn with WorldRandom.
            SpawnPools = new RandomBucket<IPixObjectPool>(KungFuGame.WorldRandom).Add(CherryTree.Pool, 2).Add(Cloud.Pool, 2);
        }
    }

    public class TreeOnlyCollection : RandomSpawnCollection
    {
        public TreeOnlyCollection()
        {
            SpawnDeltaBase = 500;
            SpawnDeltaVariance = 500;
            SpawnPools = new RandomBucket<IPixObjectPool>(KungFuGame.WorldRandom).Add(CherryTree.Pool, 2);
        }
    }

    public class InfrequentCollection : RandomSpawnCollection
    {
        public InfrequentCollection()
        {
            // Presets by difficulty: a smaller SpawnDeltaBase packs spawns closer together.
            switch (KungFuGame.Instance.DifficultyMode)
            {
                case EDifficultyMode.Easy:
                    SpawnDeltaBase = 750;
                    SpawnDeltaVariance = 250;
                    break;

                case EDifficultyMode.Normal:
                    SpawnDeltaBase = 750;
                    SpawnDeltaVariance = 250;
                    break;

                case EDifficultyMode.Hard:
                    SpawnDeltaBase = 500;
                    SpawnDeltaVariance = 250;
                    break;

                case EDifficultyMode.Brutal:
                    SpawnDeltaBase = 375;
                    SpawnDeltaVariance = 250;
                    break;
            }
        }
    }

    public class MediumSpacedCollection : RandomSpawnCollection
    {
        public MediumSpacedCollection()
        {
            switch (KungFuGame.Instance.DifficultyMode)
            {
                case EDifficultyMode.Easy:
                    SpawnDeltaBase = 550;
                    SpawnDeltaVariance = 250;
                    break;

                case EDifficultyMode.Normal:
                    SpawnDeltaBase = 500;
                    SpawnDeltaVariance = 250;
                    break;

                case EDifficultyMode.Hard:
                    SpawnDeltaBase = 425;
                    SpawnDeltaVariance = 250;
                    break;

                case EDifficultyMode.Brutal:
                    SpawnDeltaBase = 375;
                    SpawnDeltaVariance = 250;
                    break;
            }
        }
    }

    public class CloselySpacedCollection : RandomSpawnCollection
    {
        public CloselySpacedCollection()
        {
            switch (KungFuGame.Instance.DifficultyMode)
            {
                case EDifficultyMode.Easy:
                    SpawnDeltaBase = 450;
                    SpawnDeltaVariance = 250;
                    break;

                case EDifficultyMode.Normal:
                    SpawnDeltaBase = 300;
                    SpawnDeltaVariance = 250;
                    break;

                case EDifficultyMode.Hard:
                    SpawnDeltaBase = 250;
                    SpawnDeltaVariance = 250;
                    break;

                case EDifficultyMode.Brutal:
                    // Brutal also halves the variance, so gaps run from 250 to under 375.
                    SpawnDeltaBase = 250;
                    SpawnDeltaVariance = 125;
                    break;
            }
        }
    }

    public class GardenDecorationCollection : RandomSpawnCollection
    {
        public GardenDecorationCollection()
        {
            SpawnDeltaBase = 250;
            SpawnDeltaVariance = 250;
            // Clouds make up 4 of 7 entries, and each other decoration 1 of 7.
            SpawnPools = new RoomPoolBucket().Add(GardenTree.Pool, 1).Add(GardenShrub.Pool, 1).Add(CatTails.Pool, 1).Add(Cloud.Pool, 4);
        }
    }

    public class SpikeSpawnCollection : SpacedSpawnCollection
    {
        public SpikeSpawnCollection()
        {
            PoolBucket = new RoomPoolBucket().Add(SpikesFloor.Pool, 1).Add(SpikesWall.Pool, 1);
            StartX = 480;
            // Each spike slot is 240 wide, the first 480 past the room's start. Because
            // RandomBucket draws without replacement, each cycle gives an exact share of filled
            // slots: Easy 1 of 3, Normal 1 of 2, Hard 2 of 3, Brutal 4 of 5.
            switch (KungFuGame.Instance.DifficultyMode)
            {
                case EDifficultyMode.Easy:
                    SpawnInterval = 240;
                    SpawnBucket = new RandomBucket<bool>(PixGame.Random).Add(true, 1).Add(false, 2);
                    break;

                case EDifficultyMode.Normal:
                    SpawnInterval = 240;
                    SpawnBucket = new RandomBucket<bool>(PixGame.Random).Add(true, 1).Add(false, 1);
                    break;

                case EDifficultyMode.Hard:
                    SpawnInterval = 240;
                    SpawnBucket = new RandomBucket<bool>(PixGame.Random).Add(true, 2).Add(false, 1);
                    break;

                case EDifficultyMode.Brutal:
                    SpawnInterval = 240;
                    SpawnBucket = new RandomBucket<bool>(PixGame.Random).Add(true, 4).Add(false, 1);
                    break;
            }
        }
    }

    /// <summary>
    /// Weighted choice without replacement. Each Choose moves one random entry from chooseList to
    /// discardList, and when chooseList runs out the two lists swap. Over each full cycle, every
    /// entry therefore comes out exactly as many times as it was added.
    /// </summary>
    public class RandomBucket<T>
    {
        private List<T> chooseList = new List<T>();
        private List<T> discardList = new List<T>();
        private PixRandom random;

        public RandomBucket(PixRandom random)
        {
            this.random = random;
        }

        /// <summary>
        /// Adds value number times as its weight; a zero or negative number adds nothing. Returns
        /// this so calls can be chained.
        /// </summary>
        public RandomBucket<T> Add(T value, int number = 1)
        {
            for (int i = 0; i < number; i++)
                chooseList.Add(value);
            return this;
        }

        /// <summary>
        /// Needs at least one entry in total, because otherwise both lists are empty when indexed.
        /// </summary>
        public T Choose()
        {
            // Swapping turns the entries already drawn into the pool for the next cycle.
            if (chooseList.Count == 0)
            {
                List<T> swap = chooseList;
                chooseList = discardList;
                discardList = swap;
            }

            int index = random.Next(chooseList.Count);
            T value = chooseList[index];
            chooseList.RemoveAt(index);
            discardList.Add(value);

            return value;
        }


        public void Clear()
        {
            chooseList.Clear();
            discardList.Clear();
        }

        /// <summary>
        /// Puts the discarded entries back so a new cycle starts with everything available. Clear
        /// instead removes every entry.
        /// </summary>
        public void Reset()
        {
            foreach (T obj in discardList)
                chooseList.Add(obj);
            discardList.Clear();
        }

        /// <summary>
        /// The number of entries left before the next swap.
        /// </summary>
        public int ChooseCount()
        {
            return chooseList.Count;
        }
    }
}
