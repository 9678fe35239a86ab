/*
 * Floor enemy that throws shurikens high or low on a timer. Each throw holds its pose for 30
 * updates before a pooled shuriken is launched at its X with the chosen height, and lastShuriken
 * then counts down again from betweenShuriken. When the previous room object is within 375, the
 * height follows what that object blocks; otherwise it is random.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
	public class ShurikenEnemy : Enemy
	{
		/// <summary>
		/// When false the timer stops, though ThrowHigh and ThrowLow still start a throw when
		/// called directly.
		/// </summary>
		public bool AutoThrow
		{
			get { return autoThrow; }
			set { autoThrow = value; }
		}

		/// <summary>
		/// Weights 2 and 2 make the random choice an even split.
		/// </summary>
		static RandomBucket<bool> throwBucket = new RandomBucket<bool>(KungFuGame.WorldRandom).Add(true, 2).Add(false, 2);

		protected int lastShuriken = 80;
		protected int betweenShuriken = 1000;
		bool autoThrow = true;
		int throwFrames;
		bool throwingHigh;

		public ShurikenEnemy(PixImage image)
		{
			Animation = new PixAnimation(image, 60, 60);
			Animation.AddSequence("Stand", new int[] { 0, 1 }, 0.02f, true);
			Animation.AddSequence("LookLeft", new int[] { 0 }, 0.0f, false);
			Animation.AddSequence("LookRight", new int[] { 1 }, 0.0f, false);
			Animation.AddSequence("ThrowHigh", new int[] { 2 }, 0.0f, false);
			Animation.AddSequence("ThrowLow", new int[] { 3 }, 0.0f, false);
			Animation.AddSequence("Die", new int[] { 4 }, 0.0f, false);
			Animation.AddSequence("WalkRight", new int[] { 6, 7 }, 0.1f, true);

			GenerateCollisionMaskFromAnimation();
			Depth = 0.55f;
		}

		public override void Initialize()
		{
			base.Initialize();
			lastShuriken = (int)(10f + PixGame.Random.Next() * 20);
			// Reset on each Initialize, so a pooled enemy reused after AutoThrow was switched off
			// throws again.
			autoThrow = true;
			throwFrames = 0;
		}

		public override void Update()
		{
			base.Update();
			
			if (throwFrames > 0)
			{
				throwFrames--;
				if (throwFrames == 0)
				{
					// Launch Shuriken
					Shuriken shuriken = Shuriken.Pool.ObtainObject();
					shuriken.X = X;
					shuriken.High = throwingHigh;

					// The quip is spoken only in the "InGame" state; the shuriken launches in any
					// state.
					if (KungFuGame.Instance.CurrentGameState == "InGame")
						KungFuGame.Instance.Quip("Shurikens!");
					PixGame.Instance.AddObject(shuriken);

					Animation.PlaySequence("Stand");
				}
			}
			else if (autoThrow)
			{
				lastShuriken--;
				if (lastShuriken == 0)
				{
					if (PreviousObject != null &&
						GetDistance(PreviousObject as PixCollidableObject) < 375)
					{
						// A plain Enemy blocks high below Hard difficulty, so on those settings
						// the throw next to one goes high.
						if (PreviousObject.BlocksHigh)
							ThrowHigh();
						else if (PreviousObject.BlocksLow)
							ThrowLow();
						else
						{
							// Random choice
							if (throwBucket.Choose())
								ThrowHigh();
							else
								ThrowLow();
						}
					}
					else
					{
						// Random choice
						if (throwBucket.Choose())
							ThrowHigh();
						else
							ThrowLow();
					}

					lastShuriken = betweenShuriken;
				}
			}
		}

		public void ThrowHigh()
		{
			Animation.PlaySequence("ThrowHigh");
			throwingHigh = true;
			throwFrames = 30;
		}

		public void ThrowLow()
		{
			Animation.PlaySequence("ThrowLow");
			throwingHigh = false;
			throwFrames = 30;
		}
	}
}
