/*
 * Fills a random bucket of enemy object pools, drawn using the game's shared world random source,
 * with a mix chosen by the current difficulty mode. Each tier method reads
 * KungFuGame.Instance.DifficultyMode when it is called, adds one to three pools with counts, and
 * returns the same bucket, so calls chain, e.g. new
 * RoomPoolBucket().AddEasyEnemy().AddHardEnemy(). Because the mode is read per call, changing it
 * partway through a chain mixes tiers from different modes.
 */
using PixelEngine;


namespace KungFuFight
{
    public class RoomPoolBucket : RandomBucket<IPixObjectPool>
    {
        /// <summary>
        /// Uses KungFuGame.WorldRandom rather than a private generator, so what this bucket yields
        /// depends on that shared source's state.
        /// </summary>
        public RoomPoolBucket()
            : base(KungFuGame.WorldRandom)
        {
        }

        /// <summary>
        /// Passes pool and num unchanged to the base Add and returns this bucket so the tier
        /// methods below can chain.
        /// </summary>
        public RoomPoolBucket Add(IPixObjectPool pool, int num)
        {
            base.Add(pool, num);
            return this;
        }

        public RoomPoolBucket AddEasyEnemy()
        {
            // A mode matching no case adds nothing, yet the bucket is still returned.
            switch (KungFuGame.Instance.DifficultyMode)
            {
                // Easy and Normal add the same entry; Hard and Brutal replace gray with runner and
                // red.
                case EDifficultyMode.Easy:
                    Add(EnemyGray.Pool, 2);
                    break;
                case EDifficultyMode.Normal:
                    Add(EnemyGray.Pool, 2);
                    break;
                case EDifficultyMode.Hard:
                    Add(EnemyGrayRunner.Pool, 1);
                    Add(EnemyRed.Pool, 1);
                    break;
                case EDifficultyMode.Brutal:
                    Add(EnemyGrayRunner.Pool, 1);
                    Add(EnemyRed.Pool, 2);
                    break;
            }
            return this;
        }

        public RoomPoolBucket AddMediumEnemy()
        {
            switch (KungFuGame.Instance.DifficultyMode)
            {
                case EDifficultyMode.Easy:
                    Add(EnemyGray.Pool, 2);
                    Add(EnemyRed.Pool, 1);
                    break;
                case EDifficultyMode.Normal:
                    Add(EnemyGray.Pool, 1);
                    Add(EnemyRed.Pool, 1);
                    break;
                case EDifficultyMode.Hard:
                    Add(EnemyGrayRunner.Pool, 1);
                    Add(EnemyRed.Pool, 2);
                    break;
                // Brutal is the only mode whose medium tier includes EnemyBlack.
                case EDifficultyMode.Brutal:
                    Add(EnemyGrayRunner.Pool, 1);
                    Add(EnemyRed.Pool, 1);
                    Add(EnemyBlack.Pool, 1);
                    break;
            }
            return this;
        }

        public RoomPoolBucket AddHardEnemy()
        {
            // Counts sum to three in every mode here, e.g. Hard adds 2 red plus 1 black.
            switch (KungFuGame.Instance.DifficultyMode)
            {
                case EDifficultyMode.Easy:
                    Add(EnemyGray.Pool, 1);
                    Add(EnemyRed.Pool, 2);
                    break;
                case EDifficultyMode.Normal:
                    Add(EnemyGrayRunner.Pool, 1);
                    Add(EnemyRed.Pool, 2);
                    break;
                case EDifficultyMode.Hard:
                    Add(EnemyRed.Pool, 2);
                    Add(EnemyBlack.Pool, 1);
                    break;
                case EDifficultyMode.Brutal:
                    Add(EnemyRed.Pool, 1);
                    Add(EnemyBlack.Pool, 2);
                    break;
            }
            return this;
        }

        public RoomPoolBucket AddSuperHardEnemy()
        {
            switch (KungFuGame.Instance.DifficultyMode)
            {
                case EDifficultyMode.Easy:
                    Add(EnemyRed.Pool, 2);
                    Add(EnemyBlack.Pool, 1);
                    break;
                // Normal, Hard and Brutal all add three EnemyBlack; only Easy mixes in red.
                case EDifficultyMode.Normal:
                    Add(EnemyBlack.Pool, 3);
                    break;
                case EDifficultyMode.Hard:
                    Add(EnemyBlack.Pool, 3);
                    break;
                case EDifficultyMode.Brutal:
                    Add(EnemyBlack.Pool, 3);
                    break;
            }
            return this;
        }
    }
}
