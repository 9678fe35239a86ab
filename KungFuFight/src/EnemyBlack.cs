/*
 * Pooled shuriken thrower that removes itself once it is more than a sprite width left of the
 * camera, returning itself to its pool on removal.
 */
using PixelEngine;

namespace KungFuFight
{
	public class EnemyBlack : ShurikenEnemy
	{
		public static PixObjectPool<EnemyBlack> Pool = new PixObjectPool<EnemyBlack>(5);

		public EnemyBlack()
			: base(PixGame.Instance.GetImage("EnemyBlack"))
		{
		}

		public override void Initialize()
		{
			base.Initialize();
			// Set after the base picks a random delay, so the first throw comes 10 updates in and
			// then one every 30.
			lastShuriken = 10;
			betweenShuriken = 30;
		}

		public override void AddedToGame()
		{
			base.AddedToGame("Enemy");
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();
			Pool.ReleaseObject(this);
		}

		public override void Update()
		{
			base.Update();

			if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
				PixGame.Instance.RemoveObject(this);
		}
	}
}
