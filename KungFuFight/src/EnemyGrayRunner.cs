/*
 * Pooled enemy that stands until the player is within a random trigger distance. It then runs left
 * at 3.75 per update and halts in its alert pose 50 short of the right edge of the previous room
 * object.
 */
using PixelEngine;
using System;

namespace KungFuFight
{
	public class EnemyGrayRunner : Enemy
	{
		public static PixObjectPool<EnemyGrayRunner> Pool = new PixObjectPool<EnemyGrayRunner>(5);

		public EnemyGrayRunner()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("EnemyGray"), 60, 60);
			Animation.AddSequence("Stand", new int[] { 0, 1 }, 0.02f, true);
			Animation.AddSequence("Alert", new int[] { 5 }, 0.0f, false);
			Animation.AddSequence("RunLeft", new int[] { 6, 7 }, 0.1f, true);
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
			running = false;
			// Next(50) gives 0 to 49, so the trigger distance is 5 × 125 = 625 up to 5 × 174 =
			// 870.
			runDistance = 5 * (125 + PixGame.Random.Next(50));
			Y = KungFuGame.FloorOffset - Animation.SpriteHeight;
			Gravity = 0;
		}

		public override void Update()
		{
			base.Update();

			if (!running)
			{
				if (Math.Abs(X - KungFuGame.Instance.Player.X) < runDistance)
				{
					running = true;
					Animation.PlaySequence("RunLeft");
					DX = -3.75f;
				}
			}

			// The stop check applies only while moving; a previous object that is not a
			// PixCollidableObject never stops the run.
			if (running && DX != 0 && PreviousObject != null)
				if (PreviousObject is PixCollidableObject &&
					X < ((PixCollidableObject)PreviousObject).BoundingBox.Right + 50)
				{
					DX = 0;
					Animation.PlaySequence("Alert");
				}

			if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
				PixGame.Instance.RemoveObject(this);
		}

		bool running;
		int runDistance;
	}
}
