/*
 * The death screen. Show pauses the game, takes input focus, shows the retry line that matches
 * whether a checkpoint exists, and shows the next tip. Continue resumes play and calls EndGame
 * with the checkpoint flag. MainMenu asks for confirmation first, and only a confirmed choice
 * hides the screen and switches to the main menu.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
	public class ResetUI : Dock
	{
		TextBlock restoreText;
		TextBlock tryAgainText;
		TextBlock tipText;

		/// <summary>
		/// Tips are shown in order, one per call to Show.
		/// </summary>
		string[] tips =
		{
			"Press { to kick while sliding/jumping.",
			"Wooden crates are breakable.",
			"You can slide under tables.",
			"Seeing this screen too much?\nTry easy mode.\n\nAlready on easy mode?\nSuck it up and try harder!",
			"Slide on tables to break stuff.",
			"You can't slide forever...",
			"Some enemies tip off their intended behavior.",
		};
		HorizontalStack tipStack;
		VerticalStack textStack;
		int tipPos = 0;
		bool haveCheckPoint = false;

		public ResetUI()
		{
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Center;
			Children.Add(new ImageElement(PixGame.Instance.GetImage("OutlineBox")));
			Children.Add(textStack = new VerticalStack() { HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Center });


			tipStack = new HorizontalStack() { VerticalPadding = 25 };
			tipStack.Children.Add(new TextBlock() { Text = "Tip:  ", TextColor = new Color(255, 255, 0, 255) });
			tipStack.Children.Add(tipText = new TextBlock() { });
			textStack.Children.Add(tipStack);

			textStack.Children.Add(tryAgainText = new TextBlock() { VerticalPadding = 25, Text = "~ Try Again      ^ Main Menu" });
			// Both prompt lines are built once; Show toggles which one is visible.
			textStack.Children.Add(restoreText = new TextBlock() { VerticalPadding = 25, Text = "~ Retry From CheckPoint      ^ Main Menu" });
		}

		public void Show(bool haveCheckPoint)
		{
			this.haveCheckPoint = haveCheckPoint;
			Visible = true;
			PixGame.Instance.PauseGame();
			restoreText.Visible = haveCheckPoint;
			tryAgainText.Visible = !haveCheckPoint;
			tipText.Text = tips[tipPos];
			// The index wraps after the last tip: with seven tips, index 6 is followed by 0.
			tipPos = (tipPos + 1) % tips.Length;

			PixGame.Instance.UserInterface.PushActiveInputElement(this);
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			if (PixGame.InputManager.WasPressed("Continue"))
			{
				Visible = false;
				KungFuGame.Instance.ResumeGame();
				PixGame.Instance.PlaySound("MenuSelect");

				PixGame.Instance.UserInterface.PopActiveInputElement();
				KungFuGame.Instance.EndGame(haveCheckPoint);
			}

			// This is not an else-if, so a frame with both presses handles Continue and then
			// MainMenu as well.
			if (PixGame.InputManager.WasPressed("MainMenu"))
			{
				PixGame.Instance.PlaySound("MenuMove");

				KungFuGame.Instance.ShowResetAreYouSurePopup("Yes, please", delegate()
				{
					Visible = false;
					KungFuGame.Instance.ResumeGame();

					PixGame.Instance.UserInterface.PopActiveInputElement();
					PixGame.Instance.SetGameState("MainMenu");
				}, null);
			}
		}
	}
}
