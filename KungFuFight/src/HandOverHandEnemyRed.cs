/*
 * Pooled hanging enemy that creeps left and stops from time to time to throw a shuriken. Each
 * throw halts movement for a 30-update windup, launches the shuriken 35 below its own Y and then
 * resumes moving left; later throws come every 1000 updates.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
	public class HandOverHandEnemyRed : HandOverHandEnemy
	{
		public static PixObjectPool<HandOverHandEnemyRed> Pool = new PixObjectPool<HandOverHandEnemyRed>(5);

		int throwFrames;
		int lastShuriken = 80;
		int betweenShuriken = 1000;

		public HandOverHandEnemyRed()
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

			lastShuriken = (int)(10f + PixGame.Random.Next() * 20);
			throwFrames = 0;
			Animation.PlaySequence("HandOverHand");

			DX = -1;
		}

		public override void SetRoom(Room room)
		{
			base.SetRoom(room);
			Y = room.CeilingOffset;
		}

		public override void Update()
		{
			base.Update();

			if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
			{
				PixGame.Instance.RemoveObject(this);
				// Returning after removal stops a removed enemy from launching a shuriken.
				return;
			}

			if (throwFrames > 0)
			{
				throwFrames--;
				if (throwFrames == 0)
				{
					// Launch Shuriken
					Shuriken shuriken = Shuriken.Pool.ObtainObject();
					shuriken.X = X;
					shuriken.Y = Y + 35;
					PixGame.Instance.AddObject(shuriken);

					Animation.PlaySequence("HandOverHand");
					DX = -1;
				}
			}
			else
			{
				lastShuriken--;
				if (lastShuriken == 0)
				{
					Animation.PlaySequence("HandOverHandThrow");
					// Movement stops for the windup and is restored once the shuriken is launched.
					DX = 0;
					throwFrames = 30;
					lastShuriken = betweenShuriken;
				}
			}
		}
	}
}
