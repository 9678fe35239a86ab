/*
 * Pooled spear enemy that thrusts once, high or low, when it comes within 500 of the player,
 * lunging 15 to the left as it does. Its BlocksHigh and BlocksLow follow the thrust height, which
 * ShurikenEnemy reads when this enemy is its previous object. Weapon hits are tested with a
 * separate mask shifted to match the pose.
 */
using PixelEngine;

namespace KungFuFight
{
	public class EnemyPolearm : Enemy
	{
		public static PixObjectPool<EnemyPolearm> Pool = new PixObjectPool<EnemyPolearm>(4);

		/// <summary>
		/// Equal weights, so a free choice is high or low half the time each.
		/// </summary>
		static RandomBucket<bool> thrustBucket = new RandomBucket<bool>(KungFuGame.WorldRandom).Add(true, 1).Add(false, 1);

		bool thrusting = false;
		bool thrustingHigh;
		PixMask weaponMask;

		public bool ThrustingHigh
		{
			get { return thrustingHigh; }
		}

		public override bool BlocksHigh
		{
			get { return thrustingHigh; }
		}

		public override bool BlocksLow
		{
			get { return !thrustingHigh; }
		}

		public EnemyPolearm()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("EnemyPolearm"), 80, 80);
			Animation.AddSequence("Stand", new int[] { 0, 1 }, 0.03f, true);
			Animation.AddSequence("ThrustLow", new int[] { 2 }, 0.0f, false);
			Animation.AddSequence("ThrustHigh", new int[] { 3 }, 0.0f, false);
			Animation.AddSequence("Die", new int[] { 4 }, 0.0f, false);

			GenerateCollisionMaskFromAnimation();

			Y = KungFuGame.FloorOffset - Animation.SpriteHeight;
			Gravity = 0;

			weaponMask = new PixMask(PixGame.Instance.GetImage("PolearmMask"));
		}

		public override void AddedToGame()
		{
			base.AddedToGame("Enemy");
			// Counts as blocking high until a thrust decides otherwise; Initialize does not reset
			// this.
			thrustingHigh = true;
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
			thrusting = false;
		}

		public override void Update()
		{
			base.Update();

			if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
			{
				PixGame.Instance.RemoveObject(this);
				// Returning here keeps a removed spear from starting a thrust.
				return;
			}

			// Thrust when about to hit player
			if (!thrusting && X - KungFuGame.Instance.Player.X < 500)
			{
				// The difference is signed, so a player to the right of the spear also triggers
				// this; thrusting stays set until Initialize, so it happens once.
				X -= 15;
				thrusting = true;
				
				// A shuriken enemy within 375 as the next object forces a high thrust.
				if (NextObject is ShurikenEnemy &&
					GetDistance(NextObject as PixCollidableObject) < 375)
					thrustingHigh = true;
				else
					thrustingHigh = thrustBucket.Choose();

				if (thrustingHigh)
				{
					Animation.PlaySequence("ThrustHigh");
					weaponMask.MaskOffsetX = Animation.SpriteWidth;
				}
				else
				{
					Animation.PlaySequence("ThrustLow");
					weaponMask.MaskOffsetX = 0;
				}
			}
		}

		public override bool CheckWeaponCollision(PixEntity entity)
		{
			return PixGame.Instance.CheckCollision(this, weaponMask, entity, entity.Mask);
		}

		public override void KilledPlayer()
		{
			Animation.PlaySequence("Stand");
		}
	}
}
