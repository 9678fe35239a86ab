using System;
using PixelEngine;

namespace KungFuFight
{
	/// <summary>
	/// The Warlord on his horse. He talks in the title sequence, rides ahead of the player throwing
	/// firebombs in both encounters, and in the final chase charges into the oak tree at one health.
	/// </summary>
	public class Villain : AnimatedPixEntity
	{
		/// <summary>
		/// Single shared instance, built when the class is first touched, so his images must already
		/// be loaded by then.
		/// </summary>
		public static Villain Instance = new Villain();

		private VillainHorse horse;
		private SpeechBubble speechBubble;
		private bool dead;
		private bool charging;
		private bool attackEnabled;
		private float matchPlayerOffset;
		private int lastThrow;
		private int betweenThrows;

		public SpeechBubble SpeechBubble
		{
			get { return speechBubble; }
		}

		public bool Dead
		{
			get { return dead; }
		}

		public bool Charging
		{
			get { return charging; }
		}

		public bool AttackEnabled
		{
			get { return attackEnabled; }
			set { attackEnabled = value; }
		}

		/// <summary>
		/// How far ahead of the player he keeps; 0 lets him move by his own DX.
		/// </summary>
		public float MatchPlayerOffset
		{
			get { return matchPlayerOffset; }
			set { matchPlayerOffset = value; }
		}

		public Villain()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("VillainFG"), 130, 130);
			Animation.AddSequence("StandLeft", new int[] { 0 }, 0.0f, false);
			Animation.AddSequence("WalkRight", new int[] { 1, 2 }, 0.07f, true);
			Animation.AddSequence("RunRight", new int[] { 1, 2 }, 0.2f, true);
			Animation.AddSequence("Throw", new int[] { 3, 4 }, 0.1f, false);
			Animation.AddSequence("Slouch", new int[] { 5, 6, 6, 5 }, 0.05f, false);
			Animation.AddSequence("StandRight", new int[] { 7 }, 0.0f, false);
			GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("VillainMask"));

			horse = new VillainHorse();
			horse.Depth = Depth + 0.05f;
			speechBubble = new SpeechBubble(true);
		}

		public override void AddedToGame()
		{
			base.AddedToGame("Villain");
		}

		/// <summary>
		/// Resets him for a new appearance; it does not add or remove him, so it runs before or after
		/// AddObject.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			dead = false;
			charging = false;
			attackEnabled = false;
			matchPlayerOffset = 0;
			Y = KungFuGame.FloorOffset - Animation.SpriteHeight;
			Gravity = 0;
			DX = 0;
			betweenThrows = 150;
			ResetThrow();
			speechBubble.SpeechText.Clear();
		}

		public void StandLeft()
		{
			Animation.PlaySequence("StandLeft");
			horse.Animation.PlaySequence("StandLeft");
		}

		public void WalkRight()
		{
			Animation.PlaySequence("WalkRight");
			horse.Animation.PlaySequence("WalkRight");
		}

		public void RunRight()
		{
			Animation.PlaySequence("RunRight");
			horse.Animation.PlaySequence("RunRight");
		}

		public void ResetThrow()
		{
			lastThrow = betweenThrows;
		}

		/// <summary>
		/// Each hit shortens the time between firebombs by 20 frames, down to 60.
		/// </summary>
		public void IncreaseThrowRate()
		{
			betweenThrows = Math.Max(60, betweenThrows - 20);
		}

		/// <summary>
		/// At one health he stops attacking and charges; the oak tree comes into play at the
		/// screen's right edge, ahead of him, and poses and stops him when he runs into it.
		/// </summary>
		public void Charge()
		{
			charging = true;
			RunRight();

			OakTree tree = OakTree.Instance;
			tree.Initialize();
			tree.X = PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth - tree.Width;
			PixGame.Instance.AddObject(tree);
		}

		/// <summary>
		/// He ends up in the tree and the game is won. The credits start once this frame's update
		/// is over, after the game has stopped.
		/// </summary>
		public void Die()
		{
			dead = true;
			PixGame.Instance.RemoveObject(this);
			KungFuGame.Instance.WinGame();
			PixGame.Instance.SetGameState("Credits", true, false);
			KungFuGame.Instance.DoEndGame(false, false);
		}

		public override void Update()
		{
			base.Update();
			horse.Update();

			if (matchPlayerOffset != 0)
				X = KungFuGame.Instance.Player.X + matchPlayerOffset;

			if (attackEnabled && !charging && !dead)
			{
				lastThrow--;
				if (lastThrow <= 0)
				{
					Firebomb firebomb = Firebomb.Pool.ObtainObject();
					firebomb.X = X + 20;
					firebomb.Y = Y + 40;
					PixGame.Instance.AddObject(firebomb);
					Animation.PlaySequence("Throw", 0f, true);
					lastThrow = betweenThrows;
				}
			}
			else if (!attackEnabled && !charging && X > PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth)
			{
				// Once he has fled past the screen's right edge he leaves the game, so the next
				// encounter can add him again.
				PixGame.Instance.RemoveObject(this);
			}
		}

		public override void Draw()
		{
			horse.X = X;
			horse.Y = Y;
			horse.Draw();
			base.Draw();
			speechBubble.Draw(X + 40, Y + 30);
		}
	}
}
