/*
 * Enemy that counts down to a high throw, holds the throw pose for 30 updates and then launches
 * one object from the pool given to its constructor at its own X. The delay before the first throw
 * is picked in Initialize, and each later throw waits betweenShuriken updates.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
	public class EnemyChef : Enemy
	{
		protected int lastShuriken = 80;
		/// <summary>
		/// Gap in updates between throws after the first.
		/// </summary>
		protected int betweenShuriken = 1000;
		int throwFrames;
		IPixObjectPool weaponPool;

		public EnemyChef(IPixObjectPool weaponPool)
		{
			this.weaponPool = weaponPool;

			Animation = new PixAnimation(PixGame.Instance.GetImage("EnemyChef"), 60, 70);
			Animation.AddSequence("Stand", new int[] { 0, 1 }, 0.02f, true);
			Animation.AddSequence("LookLeft", new int[] { 0 }, 0.0f, false);
			Animation.AddSequence("LookRight", new int[] { 1 }, 0.0f, false);
			Animation.AddSequence("ThrowHigh", new int[] { 2 }, 0.0f, false);

			GenerateCollisionMaskFromAnimation();
			Depth = 0.55f;
		}

		public override void AddedToGame()
		{
			base.AddedToGame("Enemy");
		}

		public override void Initialize()
		{
			base.Initialize();
			lastShuriken = (int)(10f + PixGame.Random.Next() * 20);
			throwFrames = 0;
		}

		public override void Update()
		{
			base.Update();
			
			// While throwFrames is above zero the throw countdown is paused; the launch happens on
			// the update that brings it to zero.
			if (throwFrames > 0)
			{
				throwFrames--;
				if (throwFrames == 0)
				{
					// Launch Projectile
					PixCollidableObject projectile = weaponPool.ObtainPixObject() as PixCollidableObject;
					// The pool must yield a PixCollidableObject that also implements
					// IHighLowProjectile; only X and High are set here.
					projectile.X = X;
					((IHighLowProjectile)projectile).High = true;
					PixGame.Instance.AddObject(projectile);

					Animation.PlaySequence("Stand");
				}
			}
			else
			{
				lastShuriken--;
				if (lastShuriken == 0)
				{
					Animation.PlaySequence("ThrowHigh");
					throwFrames = 30;
					lastShuriken = betweenShuriken;
				}
			}
		}
	}
}
