/*
 * Drives the menus through the shared game fixture and checks where each choice leads, by reading
 * the game state name, whether a popup holds input, and the difficulty or minimap data left
 * behind. Every test starts from the main menu and, in its finally block, puts back any global it
 * changed before returning there. The changed globals are a trophy's award, the trial flag and
 * Room.IsInfinite. The xUnit "Game" collection keeps these tests from running in parallel with the
 * other classes that share the one game.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PixelEngine;
using Xunit;

namespace KungFuFight.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameFixture game;

        public MenuTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// The state is a string such as "ModeMenu" or "TitleSequence", read through the fixture.
        /// </summary>
        string State() => game.Get(() => game.Game.CurrentGameState);

        /// <summary>
        /// A refused choice shows a Popup that takes input, so this is how the tests see a refusal.
        /// </summary>
        bool PopupOpen() => game.Get(() => game.Game.UserInterface.ActiveInputUIElement is Popup);

        [Fact]
        public void FightStoryModeNormalStartsTheTitleSequenceOnNormal()
        {
            game.ToMainMenu();
            // Another difficulty first, so that Normal is seen to come from the menu.
            game.Do(() => game.Game.SetDifficultyMode(EDifficultyMode.Easy));
            try
            {
                game.Choose("FIGHT!");
                Assert.Equal("ModeMenu", State());
                game.Choose("Story Mode");
                Assert.Equal("DifficultyMenu", State());
                game.Choose("Normal");
                Assert.Equal("TitleSequence", State());
                // Easy was set beforehand, so Normal here can only have come from the difficulty
                // menu's choice.
                Assert.Equal(EDifficultyMode.Normal, game.Get(() => game.Game.DifficultyMode));
            }
            finally
            {
                // Runs even after a failed assert, so the next test still starts from the main
                // menu.
                game.ToMainMenu();
            }
        }

        [Fact]
        public void HardBeforeNormalCompleteAndInfiniteFortressInTheTrialAreRefused()
        {
            game.ToMainMenu();
            // The same Trophy object is read, cleared and restored, so the save's real award state
            // survives the test.
            Trophy normalComplete = game.Get(() => game.Game.Trophies["NormalComplete"]);
            bool wasAwarded = game.Get(() => normalComplete.Awarded);
            // With NormalComplete unawarded, Hard must be locked whatever the stored progress
            // says.
            game.Do(() => normalComplete.Awarded = false);
            try
            {
                game.Choose("FIGHT!");
                game.Choose("Story Mode");
                game.Choose("Hard");
                // A refusal opens the popup but leaves the state on the difficulty menu.
                Assert.True(PopupOpen());
                Assert.Equal("DifficultyMenu", State());
                game.Press(Buttons.A);
                Assert.False(PopupOpen());

                // B on the difficulty menu goes back to the mode menu.
                game.Press(Buttons.B);
                Assert.Equal("ModeMenu", State());

                // Refused too, with the trial flag as the other tests leave it.
                game.Choose("Infinite Fortress");
                Assert.True(PopupOpen());
                Assert.Equal("ModeMenu", State());
                game.Press(Buttons.A);
                Assert.False(PopupOpen());
            }
            finally
            {
                // If an assert failed while a popup was up, A closes it before the restore and the
                // return to the main menu.
                if (PopupOpen())
                    game.Press(Buttons.A);
                game.Do(() => normalComplete.Awarded = wasAwarded);
                game.ToMainMenu();
            }
        }

        [Fact]
        public void TunescapePromoReplaysItsVideoUntilBack()
        {
            game.ToMainMenu();
            try
            {
                // Bought: the main menu offers More Games in place of Buy Game Now.
                game.Do(() =>
                {
                    Guide.IsTrialMode = false;
                    // Refreshes the menu after the flag changes, so Choose can find "More Games".
                    game.Game.MainMenu.UpdateTrialSensitiveUI();
                });
                game.Choose("More Games");
                Assert.Equal("MoreGames", State());
                game.Choose("Tunescape");
                Assert.Equal("TunescapePromo", State());

                // The private player field is read by reflection to watch the video's playback
                // state.
                TunescapePromo promo = game.Get(() => (TunescapePromo)game.Game.UserInterface.ActiveInputUIElement);
                VideoPlayer player = game.Get(() => (VideoPlayer)typeof(TunescapePromo)
                    .GetField("player", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(promo));
                // The video lasts 1 s of real time; after several of them it is playing again.
                Stopwatch clock = Stopwatch.StartNew();
                // A plain wait for Playing would pass at once. Past 3.5 s of wall-clock time at 1
                // s per play, at least three plays have ended, so Playing means it restarted. The
                // large limit lets real time pass whatever the frame rate.
                game.Until(() => clock.Elapsed.TotalSeconds > 3.5 && player.State == MediaState.Playing, 100000);
                Assert.Equal("TunescapePromo", State());
                // The first child's texture carries the video frame, so its 512 by 288 size shows
                // the video is drawn.
                Texture2D frame = game.Get(() => ((ImageElement)promo.Children[0]).Image.Texture);
                Assert.Equal((512, 288), (frame.Width, frame.Height));

                // B leaves the promo and returns to the More Games list.
                game.Press(Buttons.B);
                Assert.Equal("MoreGames", State());
            }
            finally
            {
                game.Do(() =>
                {
                    // Restores the trial and refreshes the menu, so "Buy Game Now" is back for the
                    // other tests.
                    Guide.IsTrialMode = true;
                    game.Game.MainMenu.UpdateTrialSensitiveUI();
                });
                game.ToMainMenu();
            }
        }

        [Fact]
        public void InfiniteFortressRoomsShowNoStoryCheckpointsOnTheMiniMap()
        {
            game.ToMainMenu();
            // The list reference is taken once. The checks below see that same list's contents
            // after each rebuild, each copied with ToArray inside Get.
            List<int> checkpoints = game.Get(() => (List<int>)typeof(MiniMap)
                .GetField("checkPoints", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game.Game.MiniMap));
            try
            {
                // The rooms are built when the difficulty is chosen, the story's first.
                game.Do(() => { Room.IsInfinite = false; game.Game.SetDifficultyMode(EDifficultyMode.Normal); });
                Assert.NotEmpty(game.Get(() => checkpoints.ToArray()));
                // The same rebuild, flagged infinite, must leave the list empty.
                game.Do(() => { Room.IsInfinite = true; game.Game.SetDifficultyMode(EDifficultyMode.Normal); });
                Assert.Empty(game.Get(() => checkpoints.ToArray()));
            }
            finally
            {
                game.Do(() => Room.IsInfinite = false);
            }
        }
    }
}
