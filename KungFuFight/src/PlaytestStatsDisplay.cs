/*
 * Shows playtest numbers on a centered text block. SetStats builds the text and makes the panel
 * visible. Input then either exits the application or returns to the main menu.
 */
using System.Collections.Generic;
using System.Text;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
	public class PlaytestStatsDisplay : Dock
	{
		TextBlock statsText;

		StringBuilder statsSB = new StringBuilder();

		public PlaytestStatsDisplay()
		{
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Center;
			Children.Add(statsText = new TextBlock() { HorizontalPadding = 40, VerticalPadding = 40 });
		}

		public void SetStats(float playSeconds, float trialSeconds, int numDeaths, int maxPenetration, string gamerTag)
		{
			Visible = true;

			// One StringBuilder is cleared and reused on each call.
			statsSB.Remove(0, statsSB.Length);
			statsSB.Append("Thanks for playing" + (gamerTag == null ? "" : ", " + gamerTag) + "!  Please help me out\nby giving me these numbers.\n\nThanks!\n\n");
			
			statsSB.Append("Play Time: ");
			// Minutes and seconds come from whole-number casts: 125.7 seconds gives
			// (int)(125.7/60) = 2 and (int)(125.7%60) = 5.
			PixUtil.AppendNumber(statsSB, (int)(playSeconds / 60));
			statsSB.Append(":");
			PixUtil.AppendNumber(statsSB, (int)(playSeconds % 60), 2);
			// Trial time is added in parentheses only when it is positive.
			if (trialSeconds > 0)
			{
				statsSB.Append(" (");
				PixUtil.AppendNumber(statsSB, (int)(trialSeconds / 60));
				statsSB.Append(":");
				PixUtil.AppendNumber(statsSB, (int)(trialSeconds % 60), 2);
				statsSB.Append(")");
			}

			statsSB.Append("\nDeaths: " + numDeaths);

			// Integer division drops the last digit, so 1234 shows as 123.
			statsSB.Append("\nMax Distance: " + (maxPenetration / 10));

			statsSB.Append("\n\n~ Exit Game    } Return");

			statsText.Text = statsSB.ToString();
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			// Continue is read from the passed manager and MenuBack from the static
			// PixGame.InputManager.
			if (inputManager.WasPressed("Continue"))
				PixGame.Instance.Exit();
			else if (PixGame.InputManager.WasPressed("MenuBack"))
			{
				PixGame.Instance.PlaySound("MenuSelect");
				PixGame.Instance.SetGameState("MainMenu");
			}
		}
	}
}
