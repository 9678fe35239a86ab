/*
 * Pooled chef whose thrown weapons come from SakeThrown.Pool, returning itself to its own pool on
 * removal.
 */
using PixelEngine;

namespace KungFuFight
{
	public class EnemyChefSake : EnemyChef
	{
		public static PixObjectPool<EnemyChefSake> Pool = new PixObjectPool<EnemyChefSake>(4);

		public EnemyChefSake()
			: base(SakeThrown.Pool)
		{
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();
			Pool.ReleaseObject(this);
		}
	}
}
