/*
 * Pooled sumo that leans as the player nears, leaps at the player after 30 leaning updates and
 * lands as an obstacle. Before the jump, Update tracks the distance and the lean countdown. After
 * it, Update waits for the fall to pass the floor line, then snaps to the floor, shakes the
 * camera, vibrates and re-registers under the "Obstacle" collision group.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
	public class EnemySumo : Enemy
	{
		public static PixObjectPool<EnemySumo> Pool = new PixObjectPool<EnemySumo>(5);

		static RandomBucket<bool> jumpEarlyBucket = new RandomBucket<bool>(PixGame.Random).Add(true, 1).Add(false, 1);

		bool jumping;

		// Player is close and enemy is "Winding up"
		bool leaning;
		int leanFrames;
		int jumpDistance;

		public EnemySumo()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Sumo"), 90, 90);
			Animation.AddSequence("Stand", new int[] { 0 }, 0, false);
			Animation.AddSequence("Lean", new int[] { 1 }, 0, false);
			Animation.AddSequence("Jump", new int[] { 2, 3 }, 0.2f, false);
			Animation.AddSequence("Flop", new int[] { 4 }, 0, false);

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
			Y = KungFuGame.FloorOffset - Animation.SpriteHeight;
			Gravity = 0;
			jumping = false;
			leaning = false;
			// Half the time this is 5 × 135 = 675, otherwise 5 × 90 = 450.
			jumpDistance = 5 * (jumpEarlyBucket.Choose() ? 135 : 90);
		}

		public override bool CheckWeaponCollision(PixEntity entity)
		{
			// Any contact counts as a weapon hit.
			return true;
		}

		public override void Update()
		{
			base.Update();
			
			if (jumping)
			{
				// Snapping Y back to the floor line makes this test false afterwards, so the
				// landing runs once.
				if (Y > KungFuGame.FloorOffset - Height)
				{
					DY = 0;
					DX = 0;
					Y = KungFuGame.FloorOffset - Height;
					Gravity = 0;
					Animation.PlaySequence("Flop");
					PixGame.Instance.PlaySound("Flop");

					// Set collision group to Obstacle and reregister for player collision
					KungFuGame.Instance.ShakeCamera(7.5f, 7.5f, 400);
					PixGame.InputManager.AddVibration(.25f, .25f, 500);
					// The group is changed while the sumo is unregistered, and then it is
					// registered again under the new group.
					PixGame.Instance.UnregisterForCollisions(this);
					CollisionGroup = "Obstacle";
					PixGame.Instance.RegisterForCollisions(this);
				}
			}
			else
			{
				// Player has approached
				if (Math.Abs(X - KungFuGame.Instance.Player.X) < jumpDistance)
				{
					if (leaning)
					{
						// Counts down only while the player stays in range, so retreating pauses
						// the lean rather than cancelling it.
						leanFrames--;
						if (leanFrames == 0)
						{
							// Jump
							jumping = true;
							Animation.PlaySequence("Jump");
							DY = -10;
							DX = -5;
							Gravity = 0.75f;
						}
					}
					else
					{
						Animation.PlaySequence("Lean");
						leaning = true;
						leanFrames = 30;
					}
				}
			}

			if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
				PixGame.Instance.RemoveObject(this);
		}
	}
}
