/*
 * Checks three paths. Progress and options reach the save and come back through ReadSaveData. "Buy
 * Game Now" in the trial opens the Guide, which pauses and resumes the game and may or may not
 * record a purchase. Options menu changes end up in SoundEffect.MasterVolume and
 * ForceFeedbackManager.Enabled. Each test records the values it touches and, in finally, writes
 * them back with WriteSaveData so the stored save ends as it began. The helpers drive the Options
 * list, start and leave runs, and hold A across the Guide's pause.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using PixelEngine;
using Xunit;

namespace KungFuFight.Tests
{
    [Collection("Game")]
    public class SaveAndTrialTests
    {
        // The Options menu's entries, in the order ReadSaveData builds them.
        const int Rumble = 0, Volume = 1, Tutorial = 2;

        readonly GameFixture game;
        KungFuGame Game { get { return game.Game; } }

        public SaveAndTrialTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Presses down until SelectedIndex equals index, at most three times, so it never loops
        /// for good; it does not check that it arrived. For example, from 0 to Tutorial (2) takes
        /// two presses.
        /// </summary>
        void ChooseOption(int index)
        {
            for (int i = 0; i < 3 && game.Get(() => Game.OptionsMenu.SelectedIndex) != index; i++)
                game.Press(Buttons.DPadDown);
        }

        /// <summary>
        /// Each Options entry is a ListUIElement whose second child is the TextBlock holding the
        /// value text, such as "Off ".
        /// </summary>
        string OptionShown(int index)
        {
            return game.Get(() => ((TextBlock)((ListUIElement)Game.OptionsMenu.Children[index]).Children[1]).Text);
        }

        /// <summary>
        /// Starts a run as the start-point menu does, without the how-to screen.
        /// </summary>
        void StartRun()
        {
            // Turning ShowHowTo off keeps the how-to screen from showing; the run then gets ten
            // frames before the test goes on.
            game.Do(() =>
            {
                Game.SaveData.ShowHowTo = false;
                Game.SetDifficultyMode(EDifficultyMode.Easy);
                Game.SetGameState("InGame");
                Game.DoEndGame(false, false);
            });
            game.Frames(10);
        }

        /// <summary>
        /// From the pause menu: "Main Menu", then yes.
        /// </summary>
        void LeaveRunFromPause()
        {
            // Choose selects "Main Menu", and A answers yes to the confirmation.
            game.Choose("Main Menu");
            game.Press(Buttons.A);
            // Waits for both the state and the end of the pause.
            game.Until(() => Game.CurrentGameState == "MainMenu" && !Game.Paused);
        }

        /// <summary>
        /// Presses A on "Buy Game Now", all within one step so no frame of the Guide is missed;
        /// whileOpen runs on the first frame the Guide has paused the game; returns once resumed.
        /// </summary>
        void BuyFromMainMenu(System.Action whileOpen)
        {
            // Press, release and the callback all happen inside one Until, so the frame where the
            // Guide pauses the game is seen.
            game.Choose("Buy Game Now", false);
            bool held = false, paused = false;
            try
            {
                game.Until(() =>
                {
                    // The held flag makes A go down only on the first check.
                    if (!held)
                        game.Pad.Hold(Buttons.A, held = true);
                    else if (Game.Paused && !paused)
                    {
                        paused = true;
                        game.Pad.Hold(Buttons.A, false);
                        whileOpen();
                    }
                    // Done only after a pause has been seen and then lifted.
                    return paused && !Game.Paused;
                }, 60);
            }
            finally
            {
                // Releases A even when the wait timed out before any pause.
                game.Pad.Hold(Buttons.A, false);
            }
            game.Frames(5);
        }

        [Fact]
        public void ProgressMadeInARunIsSavedWhenTheRunStopsAndReadBack()
        {
            game.ToMainMenu();
            // The midpoint is flipped from this value, so the change shows whatever the save held.
            bool before = game.Get(() => Game.SaveData.MidPointEnabled[0]);
            try
            {
                StartRun();
                // As EnableMidPoint marks a reached midpoint.
                game.Do(() => Game.SaveData.MidPointEnabled[0] = !before);
                // Stopping the run from the pause menu is the path expected to write the save.
                game.Press(Buttons.Start);
                game.Until(() => Game.CurrentGameState == "Paused");
                LeaveRunFromPause();

                SaveData written = game.Get(() => Game.SaveData);
                game.Do(() => Game.ReadSaveData());
                // ReadSaveData must build a new object, so the value checked next comes from
                // storage and not from the object in memory.
                Assert.NotSame(written, game.Get(() => Game.SaveData));
                Assert.Equal(!before, game.Get(() => Game.SaveData.MidPointEnabled[0]));
            }
            finally
            {
                // Restores the flag and writes it, leaving the stored save as found.
                game.Do(() => { Game.SaveData.MidPointEnabled[0] = before; Game.WriteSaveData(); });
            }
        }

        [Fact]
        public void BuyGameNowInTheTrialOpensTheGuideWhichPausesAndResumesAndSellsNothing()
        {
            game.ToMainMenu();
            // The callback does nothing, so the trial stays unpaid.
            BuyFromMainMenu(() => { });

            // After the resume, nothing was sold: still a trial, no BigSpender, and the menu still
            // on "Buy Game Now".
            Assert.True(game.Get(() => Game.IsTrialMode));
            Assert.False(game.Get(() => Game.Trophies["BigSpender"].Awarded));
            Assert.Equal("Buy Game Now", game.Selected());
            Assert.Equal("MainMenu", game.Get(() => Game.CurrentGameState));
        }

        [Fact]
        public void APurchaseWhileTheGuideIsOpenAwardsBigSpenderAndTheMenuOffersMoreGames()
        {
            game.ToMainMenu();
            // Kept so finally can put it back along with the unawarded trophy.
            string description = game.Get(() => Game.Trophies["BigSpender"].Description);
            try
            {
                // Clearing the trial flag while the Guide has the game paused stands in for a
                // purchase.
                BuyFromMainMenu(() => Guide.IsTrialMode = false);

                Assert.True(game.Get(() => Game.Trophies["BigSpender"].Awarded));
                // The award is stored in the save's AwardedTrophies too, not just flagged.
                Assert.Contains("BigSpender", game.Get(() => Game.SaveData.AwardedTrophies));
                Assert.Equal("More Games", game.Selected());
            }
            finally
            {
                Guide.IsTrialMode = true;
                // Back to an unpaid game: not awarded, not saved, the menu offering the purchase.
                game.Do(() =>
                {
                    // Undoes the award in the save, the trophy table and the menu, then writes, so
                    // later tests see an unpaid game.
                    Game.SaveData.AwardedTrophies.Remove("BigSpender");
                    Game.Trophies["BigSpender"].Description = description;
                    Game.UpdateTrophies();
                    Game.MainMenu.UpdateTrialSensitiveUI();
                    Game.WriteSaveData();
                });
            }
        }

        [Fact]
        public void VolumeAndRumbleSetInOptionsAreTheEnginesOnceTheSaveIsReadBack()
        {
            game.ToMainMenu();
            float volume = game.Get(() => Game.MasterVolume);
            bool rumble = game.Get(() => Game.RumbleEnabled);
            try
            {
                game.Choose("Options");
                game.Until(() => Game.CurrentGameState == "OptionsMenu");
                // A toggles rumble; the assert at the end expects the opposite of the value
                // recorded above.
                ChooseOption(Rumble);
                game.Press(Buttons.A);
                ChooseOption(Volume);
                // Steps toward the middle so the change stays in range. For example, 0.8 goes to
                // 0.7 and 0.3 to 0.4; the float is compared to three places.
                game.Press(volume > 0.5f ? Buttons.DPadLeft : Buttons.DPadRight);
                game.Press(Buttons.B);
                game.Until(() => Game.CurrentGameState == "MainMenu");
                // Leaving Options with B is expected to have put the new volume in SaveData.
                float saved = game.Get(() => Game.SaveData.MasterVolume);
                Assert.Equal(volume > 0.5f ? volume - 0.1f : volume + 0.1f, saved, 3);

                // Written, the engine set back to what it had, then read as a new start does.
                game.Do(() =>
                {
                    Game.WriteSaveData();
                    // The engine values are put back first, so the checks below pass only if
                    // ReadSaveData applies the save to the engine.
                    Game.MasterVolume = volume;
                    Game.RumbleEnabled = rumble;
                    Game.ReadSaveData();
                });

                Assert.Equal(saved, game.Get(() => SoundEffect.MasterVolume));
                Assert.Equal(!rumble, game.Get(() => ForceFeedbackManager.Enabled));
            }
            finally
            {
                game.Do(() =>
                {
                    // Restores the save's copies and writes them.
                    Game.SaveData.MasterVolume = volume;
                    Game.SaveData.RumbleEnabled = rumble;
                    Game.WriteSaveData();
                });
            }
        }

        [Fact]
        public void OptionsFromThePauseMenuShowATutorialSettingChangedInPlay()
        {
            game.ToMainMenu();
            bool tutorial = game.Get(() => Game.SaveData.TutorialEnabled);
            // StartRun clears ShowHowTo, so it is recorded here for the restore.
            bool howTo = game.Get(() => Game.SaveData.ShowHowTo);
            try
            {
                // The Options menu last showed the tutorial on.
                game.Do(() => { Game.SaveData.TutorialEnabled = true; Game.OptionsMenu.UpdateBindings(); });
                StartRun();
                // As the room after the tutorial turns it off.
                game.Do(() => Game.SaveData.TutorialEnabled = false);
                game.Press(Buttons.Start);
                game.Until(() => Game.CurrentGameState == "Paused");
                game.Choose("Options");
                game.Until(() => Game.CurrentGameState == "OptionsMenu");
                // Read while Options shows, but asserted only after the run has ended, so a
                // failure does not leave a run going.
                string shown = OptionShown(Tutorial);
                game.Press(Buttons.B);
                game.Until(() => Game.CurrentGameState == "Paused");
                LeaveRunFromPause();

                // The value text carries a trailing space.
                Assert.Equal("Off ", shown);
            }
            finally
            {
                game.Do(() =>
                {
                    // Puts back both flags this test changed and writes the save.
                    Game.SaveData.TutorialEnabled = tutorial;
                    Game.SaveData.ShowHowTo = howTo;
                    Game.WriteSaveData();
                });
            }
        }
    }
}
