/*
 * Pooled standing enemy that switches to its alert pose the first time the player comes within 375
 * horizontally, and removes itself once more than a sprite width left of the camera. The alert
 * only changes the animation.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
	public class EnemyGray : Enemy
	{
		public static PixObjectPool<EnemyGray> Pool = new PixObjectPool<EnemyGray>(5);

		public EnemyGray()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("EnemyGray"), 60, 60);
			Animation.AddSequence("Stand", new int[] { 0, 1 }, 0.02f, true);
			Animation.AddSequence("Alert", new int[] { 5 }, 0.0f, false);
			Animation.AddSequence("Die", new int[] { 4 }, 0.0f, false);
			GenerateCollisionMaskFromAnimation();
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
			alert = false;
			Y = KungFuGame.FloorOffset - Animation.SpriteHeight;
			Gravity = 0;
		}

		public override void Update()
		{
			base.Update();
			
			if (!alert)
			{
				// Example: an enemy at X 800 with the player at 450 gives 350, which is under 375,
				// so it turns alert and stays so until reinitialised.
				if (Math.Abs(X - KungFuGame.Instance.Player.X) < 375)
				{
					alert = true;
					Animation.PlaySequence("Alert");
				}
			}

			if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
				PixGame.Instance.RemoveObject(this);
		}

		bool alert;
	}
}
