/*
 * Builds the pause screen as a centered menu. Its entries resume play, push the how-to, trophy and
 * options states, show the current streak stats, or return to the main menu after a confirmation
 * popup. Resume pops the pause state and unpauses the game. Resume is also handed to GameMenu
 * alongside the entries.
 */
using System.Collections.Generic;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
	public class PauseDisplay : Dock
	{
		GameMenu pauseMenu;

		public PauseDisplay()
		{
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Center;

			List<GameMenuObject> pauseMenuObjects = new List<GameMenuObject>();
			pauseMenuObjects.Add(new GameMenuObject() { Name = "Resume", SelectAction = Resume });
			pauseMenuObjects.Add(new GameMenuObject() { Name = "How To Play", SelectAction = delegate() { PixGame.Instance.PushGameState("HowToPlay"); } });
			pauseMenuObjects.Add(new GameMenuObject() { Name = "Current Streak Statistics", SelectAction = delegate() { KungFuGame.Instance.ShowStats(true); } });
			pauseMenuObjects.Add(new GameMenuObject() { Name = "Trophy Case", SelectAction = delegate() { PixGame.Instance.PushGameState("TrophyCase"); } });
			pauseMenuObjects.Add(new GameMenuObject() { Name = "Options", SelectAction = delegate() { KungFuGame.Instance.OptionsMenu.UpdateBindings(); PixGame.Instance.PushGameState("OptionsMenu"); } });
			// The confirmation's cancel action does nothing, so declining leaves the pause menu as
			// it was.
			pauseMenuObjects.Add(new GameMenuObject() { Name = "Main Menu", SelectAction = delegate() { KungFuGame.Instance.ShowResetAreYouSurePopup("Yes, please", DoMainMenu, Cancel); } });
			pauseMenu = new GameMenu(pauseMenuObjects, Resume, 0);
			pauseMenu.HorizontalAlignment = EHorizontalAlignment.Center;
			pauseMenu.VerticalAlignment = EVerticalAlignment.Center;
			Children.Add(pauseMenu);
		}

		/// <summary>
		/// Moves the highlight back to the first entry, Resume.
		/// </summary>
		public void ResetMenu()
		{
			pauseMenu.SelectIndex(0, false);
		}

		void Resume()
		{
			PixGame.Instance.PopGameState();
			PixGame.Instance.ResumeGame();
		}

		void Cancel()
		{
		}

		void DoMainMenu()
		{
			// Leaves the pause state the same way Resume does, then switches to the main menu.
			PixGame.Instance.PopGameState();
			PixGame.Instance.ResumeGame();
			PixGame.Instance.SetGameState("MainMenu");
		}
	}
}
