/*
 * Plays the scripted intro that comes before gameplay. Start hides the HUD, resets the game with
 * camera following off, places the cast and scenery, then builds one ScriptedSequence whose step
 * actions drive captions, speech bubbles, animations, sounds and camera motion, and starts it.
 * Update forwards elapsed time to that sequence each frame unless the Start input is pressed,
 * which switches straight to InGame; the final step switches to InGame too. Stop halts the drum
 * sound and camera motion before calling DoEndGame.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace KungFuFight
{
	public class TitleSequenceState : PixGameState
	{

		/// <summary>
		/// Built and started in Start; Update advances it, so Start has to run before the first
		/// Update.
		/// </summary>
		ScriptedSequence sequence;

		/// <summary>
		/// Handle from StartSound, null until the second step runs and replaced when the drum
		/// restarts after the record scratch, so Stop sees the latest instance.
		/// </summary>
		PixSoundInstance drumIntro;

		/// <summary>
		/// Caption display shared by the step actions; each FadeText is followed one step later by
		/// a FadeOut.
		/// </summary>
		TextDisplay textDisplay;

		public override void Start()
		{
			KungFuGame.Instance.GamerDisplay.Visible = false;
			KungFuGame.Instance.OutlineBox.Visible = false;

			KungFuGame.Instance.ResetGame(false);
			// With following off, the CameraX/CameraY values and speeds set here and in the steps
			// are what move the view.
			KungFuGame.Instance.CameraFollowsPlayer = false;

			// get the camera away from here
			PixGame.Instance.CameraY = -1600;
			// Positive DY carries the camera down from -1600 toward 0; a later step waits for
			// CameraY >= 0 and then pins it there.
			PixGame.Instance.CameraDY = 1;

			KungFuGame.Instance.Player.Animation.PlaySequence("PeasantStand");

			Villain villain = Villain.Instance;
			villain.Initialize();
			// Villain stands two of its widths in from the right edge, and the red ninja two ninja
			// widths left of the villain, both facing left.
			villain.X = PixGame.Instance.ScreenWidth - (villain.Width * 2);
			villain.StandLeft();
			PixGame.Instance.AddObject(villain);

			EnemyRed redNinja = EnemyRed.Pool.ObtainObject();
			// AutoThrow is off; the script triggers the ninja's throw itself with ThrowLow.
			redNinja.AutoThrow = false;
			redNinja.X = villain.X - (redNinja.Width * 2);
			redNinja.Animation.PlaySequence("LookLeft");
			PixGame.Instance.AddObject(redNinja);

			Cloud cloud = Cloud.Pool.ObtainObject();
			cloud.X = 0;
			cloud.Y = 25;
			cloud.Image = PixGame.Instance.GetImage("Cloud1");
			cloud.DX = 0.25f;
			PixGame.Instance.AddObject(cloud);

			cloud = Cloud.Pool.ObtainObject();
			cloud.X = (PixGame.Instance.ScreenWidth * 0.3f);
			cloud.Y = 75;
			cloud.Image = PixGame.Instance.GetImage("Cloud2");
			cloud.DX = 0.2f;
			PixGame.Instance.AddObject(cloud);

			OxCart oxCart = OxCart.Pool.ObtainObject();
			oxCart.X = 50;
			PixGame.Instance.AddObject(oxCart);

			CherryTree cherryTree = CherryTree.Pool.ObtainObject();
			cherryTree.X = 25;
			cherryTree.Y = 150;
			PixGame.Instance.AddObject(cherryTree);

			cherryTree = CherryTree.Pool.ObtainObject();
			cherryTree.X = 385;
			cherryTree.Y = 230;
			PixGame.Instance.AddObject(cherryTree);

			cherryTree = CherryTree.Pool.ObtainObject();
			// Third tree sits 100 pixels in from the right edge and is flagged as foreground.
			cherryTree.X = PixGame.Instance.ScreenWidth - 100;
			cherryTree.IsForeground = true;
			PixGame.Instance.AddObject(cherryTree);
					
			KungFuGame.Instance.Player.X = (PixGame.Instance.ScreenWidth * 0.35f);
			// Enabled is false while the script moves the player itself through DX and animation
			// sequences.
			KungFuGame.Instance.Player.Enabled = false;

			OldMan oldMan = OldMan.Instance;
			// Old man starts two player widths right of the player, who sits at 35% of the screen
			// width; the walk step later closes this gap.
			oldMan.X = KungFuGame.Instance.Player.X + (KungFuGame.Instance.Player.Width * 2);
			PixGame.Instance.AddObject(oldMan);

			// The three title words form a diagonal: each image is 50 pixels below the previous
			// one and shifted right by half the previous image's Width. With ScreenWidth 800 and a
			// Kung width of 120, Kung sits at (320, 160) and Fu at (380, 210).
			int cX = (int)(PixGame.Instance.ScreenWidth * 0.4f);
			int cY = 160;

			// Built up front and captured by the step actions that add them one at a time and
			// later remove them.
			PixDrawable kungImage = new PixDrawable
			{
				Image = PixGame.Instance.GetImage("Kung"),
				DrawAbsolute = true,
				Scale = 2,
				X = cX,
				Y = cY,
			};
			cX += (int)(kungImage.Width / 2);
			cY += 50;

			PixDrawable fuImage = new PixDrawable
			{
				Image = PixGame.Instance.GetImage("Fu"),
				DrawAbsolute = true,
				Scale = 2,
				X = cX,
				Y = cY,
			};
			cX += (int)(fuImage.Width / 2);
			cY += 50;

			PixDrawable fightImage = new PixDrawable
			{
				Image = PixGame.Instance.GetImage("Fight"),
				DrawAbsolute = true,
				Scale = 2,
				X = cX,
				Y = cY,
			};

			textDisplay = new TextDisplay(PixGame.Instance.GetFont("Score"), Color.White);
			textDisplay.X = PixGame.Instance.ScreenWidth * 0.25f;
			textDisplay.Y = PixGame.Instance.ScreenHeight * 0.40f;
			// FadeOut with 0 is called before any text is set, so the caption starts out hidden.
			textDisplay.FadeOut(0);
			PixGame.Instance.AddObject(textDisplay);

			sequence = new ScriptedSequence
			{
				Steps = new SequenceStep[]
				{
					new SequenceStep
					{
						// No action, only a 1000 ms pause before the drum starts.
						StepLengthMS = 1000,
					},
					new SequenceStep
					{
						StepLengthMS = 2000,
						StartAction = delegate()
						{
							// The handle is kept so later steps and Stop can stop this sound.
							drumIntro = PixGame.Instance.StartSound("DrumIntro", true);
						},
					},
					new SequenceStep
					{
						StepLengthMS = 3000,
						StartAction = delegate()
						{
							textDisplay.FadeText("A long time ago in Feudal China...", 200f);
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							textDisplay.FadeOut(200f);
						},
					},
					new SequenceStep
					{
						StepLengthMS = 200,
						StartAction = delegate()
						{
							textDisplay.FadeText("...or was it Japan? I always get those two mixed up.", 200f);
						},
					},
					new SequenceStep
					{
						StepLengthMS = 3000,
						StartAction = delegate()
						{
							// Stops the drum under the record scratch; a later step starts a new
							// instance into the same field.
							drumIntro.Stop();
							PixGame.Instance.PlaySound("RecordScratch");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							textDisplay.FadeOut(200f);
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							textDisplay.FadeText("Anyway...", 200f);
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							textDisplay.FadeOut(200f);
						},
					},
					new SequenceStep
					{
						StepLengthMS = 4000,
						StartAction = delegate()
						{
							drumIntro = PixGame.Instance.StartSound("DrumIntro", true);
							textDisplay.FadeText("A long time ago in one of those countries\nwhere they practice martial arts...", 200f);
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							textDisplay.FadeOut(200f);
						},
					},
					new SequenceStep
					{
						StepLengthMS = 4000,
						StartAction = delegate()
						{
							textDisplay.FadeText("...there was a small village under the thumb\nof a cruel warlord.", 200f);
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							textDisplay.FadeOut(200f);
						},
					},
					new SequenceStep
					{
						FinishCheck = delegate(ScriptedSequence sequence)
						{
							// This step has no length and ends on this check, so the camera's
							// downward drift from -1600 decides when the dialogue begins.
							return PixGame.Instance.CameraY >= 0;
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							// Snaps CameraY to 0 and halts the drift, so any overshoot past the
							// check is undone.
							PixGame.Instance.CameraY = 0;
							PixGame.Instance.CameraDY = 0;
						},
					},
					new SequenceStep
					{
						StepLengthMS = 2000,
						StartAction = delegate()
						{
							// Each line of dialogue is appended in one step and cleared in the
							// following 1000 ms step, which leaves a short gap between lines.
							oldMan.SpeechBubble.SpeechText.Append("Release my Granddaughter!");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							oldMan.SpeechBubble.SpeechText.Clear();
						},
					},
					new SequenceStep
					{
						StepLengthMS = 2000,
						StartAction = delegate()
						{
							// The ninja turns toward whoever is speaking: right for the villain,
							// left for the old man.
							redNinja.Animation.PlaySequence("LookRight");
							villain.SpeechBubble.SpeechText.Append("You have failed to pay my tribute.");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							villain.SpeechBubble.SpeechText.Clear();
						},
					},
					new SequenceStep
					{
						StepLengthMS = 2000,
						StartAction = delegate()
						{
							villain.SpeechBubble.SpeechText.Append("I am taking the girl as payment.");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							villain.SpeechBubble.SpeechText.Clear();
						},
					},
					new SequenceStep
					{
						StepLengthMS = 2000,
						StartAction = delegate()
						{
							redNinja.Animation.PlaySequence("LookLeft");
							oldMan.SpeechBubble.SpeechText.Append("I demand you let her go!");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							oldMan.SpeechBubble.SpeechText.Clear();
						},
					},
					new SequenceStep
					{
						StepLengthMS = 2000,
						StartAction = delegate()
						{
							redNinja.Animation.PlaySequence("LookRight");
							villain.SpeechBubble.SpeechText.Append("Ha Ha Ha Ha Ha!");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							villain.SpeechBubble.SpeechText.Clear();
						},
					},
					new SequenceStep
					{
						StepLengthMS = 4000,
						StartAction = delegate()
						{
							// The ninja's throw and the end of the drum come together, followed by
							// a 4000 ms wait.
							redNinja.ThrowLow();
							drumIntro.Stop();
						},
					},
					new SequenceStep
					{
						StartAction = delegate()
						{
							redNinja.Animation.PlaySequence("LookLeft");
							KungFuGame.Instance.Player.Animation.PlaySequence("PeasantWalk");
							// The player walks at WalkSpeed until its X plus 40 passes the old
							// man's X; with the old man at 330, the walk ends once X exceeds 290.
							KungFuGame.Instance.Player.DX = Player.WalkSpeed;
						},
						FinishCheck = delegate(ScriptedSequence sequence)
						{
							return (KungFuGame.Instance.Player.X + 40) > oldMan.X;
						},
					},
					new SequenceStep
					{
						StartAction = delegate()
						{
							// Ends the walk started in the previous step.
							KungFuGame.Instance.Player.DX = 0;
							KungFuGame.Instance.Player.Animation.PlaySequence("PeasantStand");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 2000,
						StartAction = delegate()
						{
							KungFuGame.Instance.Player.SpeechBubble.SpeechText.Append("I will make you pay for this!");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							KungFuGame.Instance.Player.SpeechBubble.SpeechText.Clear();
						},
					},
					new SequenceStep
					{
						StepLengthMS = 2000,
						StartAction = delegate()
						{
							villain.SpeechBubble.SpeechText.Append("YOU?! Puny farmer boy!");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							villain.SpeechBubble.SpeechText.Clear();
						},
					},
					new SequenceStep
					{
						StepLengthMS = 2000,
						StartAction = delegate()
						{
							villain.SpeechBubble.SpeechText.Append("You can not possibly beat me!");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							villain.SpeechBubble.SpeechText.Clear();
							// Villain and ninja leave to the right, the ninja at twice the
							// villain's DX; a few steps later both are removed from the game.
							villain.WalkRight();
							villain.DX = 1;
							redNinja.Animation.PlaySequence("WalkRight");
							redNinja.DX = 2;
						},
					},
					new SequenceStep
					{
						StepLengthMS = 4000,
						StartAction = delegate()
						{
							villain.SpeechBubble.SpeechText.Append("Ha Ha Ha Ha Ha!");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							villain.SpeechBubble.SpeechText.Clear();
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							PixGame.Instance.RemoveObject(villain);
							PixGame.Instance.RemoveObject(redNinja);
							oldMan.Animation.PlaySequence("SitUp");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 2000,
						StartAction = delegate()
						{
							oldMan.Animation.PlaySequence("HandHeadband");
							oldMan.SpeechBubble.SpeechText.Append("Take this headband!");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							oldMan.SpeechBubble.SpeechText.Clear();
						},
					},
					new SequenceStep
					{
						StepLengthMS = 2000,
						StartAction = delegate()
						{
							oldMan.SpeechBubble.SpeechText.Append("It will give you strength!");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							oldMan.SpeechBubble.SpeechText.Clear();
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							KungFuGame.Instance.Player.Animation.PlaySequence("GrabHeadband");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							KungFuGame.Instance.Player.Animation.PlaySequence("WearHeadband");
							oldMan.Animation.PlaySequence("SitUp");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							KungFuGame.Instance.Player.Animation.PlaySequence("Stand");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 2000,
						StartAction = delegate()
						{
							oldMan.Animation.PlaySequence("Die");
							oldMan.SpeechBubble.SpeechText.Append("Ahhh...");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							// Starts the rightward pan while the title words appear; a later
							// FinishCheck decides when it stops.
							PixGame.Instance.CameraDX = 1;
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							oldMan.SpeechBubble.SpeechText.Clear();
						},
					},
					new SequenceStep
					{
						StepLengthMS = 500,
						StartAction = delegate()
						{
							// Title words are added one per step, each with a Thwack and its own
							// sound, at 500, 500 and 1000 ms spacing.
							PixGame.Instance.AddObject(kungImage);
							PixGame.Instance.PlaySound("Thwack");
							PixGame.Instance.PlaySound("Kung");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 500,
						StartAction = delegate()
						{
							PixGame.Instance.AddObject(fuImage);
							PixGame.Instance.PlaySound("Thwack");
							PixGame.Instance.PlaySound("Fu");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
						{
							PixGame.Instance.AddObject(fightImage);
							PixGame.Instance.PlaySound("Thwack");
							PixGame.Instance.PlaySound("Fight");
						},
					},
					new SequenceStep
					{
						FinishCheck = delegate(ScriptedSequence sequence)
						{
							// Waits until CameraX reaches the player's X minus
							// KungFuGame.PlayerScreenOffset; the next step then zeroes CameraDX.
							return PixGame.Instance.CameraX >= KungFuGame.Instance.Player.X - KungFuGame.PlayerScreenOffset;
						}
					},
					new SequenceStep
					{
						StepLengthMS = 3000,
						StartAction = delegate()
						{
							PixGame.Instance.CameraDX = 0;
							KungFuGame.Instance.Player.SpeechBubble.SpeechText.Append("Kung Fu? I only know Karate...");
						},
					},
					new SequenceStep
					{
						StepLengthMS = 1000,
						StartAction = delegate()
							{
								KungFuGame.Instance.Player.SpeechBubble.SpeechText.Clear();
								// Clears the last line and takes down the three title images
								// before the hand-off.
								PixGame.Instance.RemoveObject(kungImage);
								PixGame.Instance.RemoveObject(fuImage);
								PixGame.Instance.RemoveObject(fightImage);
							},
					},
					new SequenceStep
					{
						StartAction = delegate()
							{
								// Hands over to InGame, the same target as the Start skip in
								// Update.
								PixGame.Instance.SetGameState("InGame");
							},
					},
				},
			};
			sequence.Start();
		}

		public override void Update(float msElapsed)
		{
			// On a skip the method returns before sequence.Update, so no further step action fires
			// after the state change is requested.
			base.Update(msElapsed);

			if (PixGame.InputManager.WasPressed("Start"))
			{
				PixGame.Instance.SetGameState("InGame");
				return;
			}

			sequence.Update(msElapsed);
		}

		public override void Stop()
		{
			// drumIntro is still null if the skip comes before the second step, and IsPlaying
			// avoids stopping an instance the script already stopped.
			if (drumIntro != null && drumIntro.IsPlaying)
			{
				drumIntro.Stop();
			}
			// The skip can happen during the initial descent or the pan, which would otherwise keep
			// scrolling the camera.
			PixGame.Instance.CameraDX = 0;
			PixGame.Instance.CameraDY = 0;
			// Runs last, after the sound and camera motion have been halted.
			KungFuGame.Instance.DoEndGame(false, true);
		}
	}
}
