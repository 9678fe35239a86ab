/*
 * Base for pooled room enemies: it keeps links to the neighbouring room objects, reports whether
 * the enemy blocks high or low attacks, and marks the enemy as spared once the player gets past
 * it. Die turns off collision, removes the enemy, bursts its mask into pixel particles and zeroes
 * the Pacifist trophy count, while Initialize puts the enemy on the floor at rest.
 */
using PixelEngine;

namespace KungFuFight
{
	public class Enemy : AnimatedPixEntity, IRoomObject
	{
		public IRoomObject PreviousObject
		{
			get { return previousObject; }
			set { previousObject = value; }
		}

		public IRoomObject NextObject
		{
			get { return nextObject; }
			set { nextObject = value; }
		}

		/// <summary>
		/// True only while the difficulty is below Hard; ShurikenEnemy reads this on its previous
		/// object to pick a throw height.
		/// </summary>
		public virtual bool BlocksHigh
		{
			get { return KungFuGame.Instance.DifficultyMode < EDifficultyMode.Hard; }
		}

		public virtual bool BlocksLow
		{
			get { return false; }
		}

		public virtual void SetRoom(Room room){}
		
		public virtual void Die()
		{
			CollisionEnabled = false;

			if (this is EnemyBlack)
				KungFuGame.Instance.Quip("Two shurikens? That's not fair!");
			else if (this is EnemyChef)
				KungFuGame.Instance.Quip("I guess lunch is out of the question?");

			PixGame.Instance.RemoveObject(this);
			PixGame.Instance.PlaySound("EnemyDie");
			KungFuGame.Instance.PixelParticlSystem.EmitFromMask("Pixel", X, Y, Depth, mask, (int)width, (int)height);

			if (KungFuGame.Instance.Player.DoTrophies)
				KungFuGame.Instance.Trophies["Pacifist"].NumberAcheived = 0;
		}

		public override void Initialize()
		{
			base.Initialize();
			wasJumped = false;
			Y = KungFuGame.FloorOffset - Animation.SpriteHeight;
			Gravity = 0;
			DX = 0;
		}

		public virtual void KilledPlayer(){}

		public virtual bool CheckWeaponCollision(PixEntity entity)
		{
			return false;
		}

		public override void Update()
		{
			base.Update();

			// Fires once per life, when the player's X passes this enemy's right edge (X + Width)
			// while it can still collide; a sumo never counts as spared.
			if (!wasJumped && CollisionEnabled && KungFuGame.Instance.Player.X > X + Width)
			{
				wasJumped = true;

				if (!(this is EnemySumo) && KungFuGame.Instance.Player.DoTrophies)
				{
					KungFuGame.Instance.BumpTrophy("Pacifist");
					KungFuGame.Instance.Stats.AddSpare();
				}
			}
		}

		bool wasJumped;
		IRoomObject previousObject;
		IRoomObject nextObject;
	}
}
