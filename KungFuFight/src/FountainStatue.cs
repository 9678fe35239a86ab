/*
 * A pooled level object that marks a checkpoint. Once the player walks past it, it asks the game
 * to record a checkpoint at its X, plays a sound and shows green text above itself. It removes
 * itself once it scrolls off the left of the camera. Initialize sets its height and clears the
 * activated flag, so a reused pool instance starts fresh.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace KungFuFight
{
	public class FountainStatue : PixEntity
	{
		public static PixObjectPool<FountainStatue> Pool = new PixObjectPool<FountainStatue>(1);

		bool activated = false;

		PixText checkpointText;

		public FountainStatue()
		{
			Image = PixGame.Instance.GetImage("FountainStatue");
			GenerateCollisionMaskFromImage();

			checkpointText = new PixText() { Text = "Checkpoint!", Color = new Color(0, 200, 0, 255) };
		}

		public override void AddedToGame()
		{
			AddedToGame("Fountain");
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();

			PixGame.Instance.RemoveObject(checkpointText);
		}

		public override void Initialize()
		{
			Y = KungFuGame.FloorOffset - Height - 25;
			Depth = 0.71f;

			activated = false;
		}

		public override void Update()
		{
			base.Update();

			if (!activated)
			{
				// A statue within 500 units of the stored checkpoint position counts as already
				// used.
				if (Math.Abs(X - KungFuGame.Instance.CheckPointPosition) < 500)
					activated = true;
				else if (KungFuGame.Instance.Player.X > X)
				{
					// The checkpoint is offered only while the player is between the statue's X
					// and 100 units past its right edge.
					if (KungFuGame.Instance.Player.X < BoundingBox.Right + 100)
					{
						if (KungFuGame.Instance.CheckPoint(X, false))
						{
							PixGame.Instance.PlaySound("Checkpoint");

							activated = true;
							checkpointText.X = X + (Width - checkpointText.Width) / 2;
							checkpointText.Y = Y - 40;
							PixGame.Instance.AddObject(checkpointText);
						}

						// This is set even when CheckPoint returns false, so each placement tries
						// only once.
						activated = true;
					}
				}
			}

			if (X < PixGame.Instance.CameraX - Image.Width)
				PixGame.Instance.RemoveObject(this);
		}
	}
}
