/*
 * Pooled chef whose thrown weapons come from Cleaver.Pool, returning itself to its own pool on
 * removal.
 */
using PixelEngine;

namespace KungFuFight
{
	public class EnemyChefCleaver : EnemyChef
	{
		public static PixObjectPool<EnemyChefCleaver> Pool = new PixObjectPool<EnemyChefCleaver>(4);

		public EnemyChefCleaver()
			: base(Cleaver.Pool)
		{
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();
			Pool.ReleaseObject(this);
		}
	}
}
