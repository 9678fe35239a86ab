/*
 * Faster variant of the black shuriken thrower using the same image; it is pooled and removed
 * behind the camera the same way.
 */
using PixelEngine;

namespace KungFuFight
{
	public class EnemyBlackBadass : ShurikenEnemy
	{
		public static PixObjectPool<EnemyBlackBadass> Pool = new PixObjectPool<EnemyBlackBadass>(5);

		public EnemyBlackBadass()
			: base(PixGame.Instance.GetImage("EnemyBlack"))
		{
		}

		public override void Initialize()
		{
			base.Initialize();
			// Overrides the base random delay: the first throw comes after 5 updates, then one
			// every 15, twice the rate of EnemyBlack.
			lastShuriken = 5;
			betweenShuriken = 15;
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
