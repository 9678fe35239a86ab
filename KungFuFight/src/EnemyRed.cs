/*
 * Pooled shuriken thrower that keeps the base class's random first delay and 1000-update gap,
 * starts in the Stand pose and is removed once more than a sprite width left of the camera.
 */
using PixelEngine;

namespace KungFuFight
{
	public class EnemyRed : ShurikenEnemy
	{
		public static PixObjectPool<EnemyRed> Pool = new PixObjectPool<EnemyRed>(5);

		public EnemyRed()
			: base(PixGame.Instance.GetImage("EnemyRed"))
		{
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

		public override void Initialize()
		{
			base.Initialize();
			Animation.PlaySequence("Stand");
		}

		public override void Update()
		{
			base.Update();

			if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
				PixGame.Instance.RemoveObject(this);
		}
	}
}
