using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using PixelEngine;
using Xunit;

namespace KungFuFight.Tests
{
    /// <summary>
    /// The Warlord: the title sequence, the first encounter, the barrel fight that ends in the oak
    /// tree and the credits, and the ending where he gets away. The game runs on between steps, so
    /// whatever must happen at one moment is read in the frame it happens.
    /// </summary>
    [Collection("Game")]
    public class VillainTests
    {
        readonly GameFixture game;
        KungFuGame Game => game.Game;
        static Villain Villain => Villain.Instance;

        public VillainTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void TitleSequencePlaysThroughToTheRun()
        {
            game.ToMainMenu();
            game.Do(() => Game.SaveData.ShowHowTo = false);
            game.Choose("FIGHT!");
            game.Choose("Story Mode");
            game.Choose("Normal");

            HashSet<string> said = new HashSet<string>();
            bool villainGone = false, firstRoom = false;
            EDifficultyMode mode = EDifficultyMode.Easy;
            game.Until(() =>
            {
                said.Add(Villain.SpeechBubble.SpeechText.Text);
                if (Game.CurrentGameState != "InGame" || !Game.Player.Enabled)
                    return false;
                villainGone = Villain.CollisionGroup == null;
                firstRoom = Room.CurrentRoom == Room.Rooms[0] && Game.CameraFollowsPlayer;
                mode = Game.DifficultyMode;
                return true;
            }, 8000);

            Assert.Contains("I am taking the girl as payment.", said);
            Assert.Contains("You can not possibly beat me!", said);
            Assert.True(villainGone);   // he rode off before the run
            Assert.True(firstRoom);
            Assert.Equal(EDifficultyMode.Normal, mode);
            game.ToMainMenu();
        }

        [Fact]
        public void StartDuringTheTitlePanSkipsToTheRunWithTheCameraStill()
        {
            game.ToMainMenu();
            game.Do(() => Game.SaveData.ShowHowTo = false);
            game.Choose("FIGHT!");
            game.Choose("Story Mode");
            game.Choose("Normal");
            try
            {
                // Start is pressed as the camera pans to the hero.
                game.Until(() => Game.CurrentGameState == "TitleSequence" && Game.CameraDX != 0, 8000);
                game.Pad.Hold(Buttons.Start, true);
                game.Until(() => Game.CurrentGameState == "InGame", 60);
                // Still in the fade before the run is set up again.
                Assert.Equal(0f, game.Get(() => Game.CameraDX));
                Assert.Equal(0f, game.Get(() => Game.CameraDY));
            }
            finally
            {
                game.Pad.Hold(Buttons.Start, false);
                game.ToMainMenu();
            }
        }

        [Fact]
        public void FirstEncounterThrowsFirebombsUntilHeFleesThenLeavesTheGame()
        {
            game.ToMainMenu();
            try
            {
                string greeting = null, fleeing = null;
                int thrownAttacking = 0, thrownFleeing = 0;
                float pastEdge = 0;
                PlayUntil(() =>
                {
                    if (Villain.CollisionGroup == null)
                        return true;
                    if (Villain.AttackEnabled)
                    {
                        greeting = greeting ?? Villain.SpeechBubble.SpeechText.Text;
                        thrownAttacking += Thrown() ? 1 : 0;
                    }
                    else
                    {
                        fleeing = fleeing ?? Villain.SpeechBubble.SpeechText.Text;
                        thrownFleeing += Thrown() ? 1 : 0;
                        // Where this frame's ride takes him, against the screen's right edge.
                        pastEdge = Villain.X + Villain.DX - (Game.CameraX + Game.ScreenWidth);
                    }
                    return false;
                }, 700, () =>
                {
                    // The camera's right edge 1500 short of the room where he flees: inside the
                    // first encounter, which starts at once.
                    Story(EDifficultyMode.Normal);
                    Room flee = Room.Rooms[Room.Rooms.FindIndex(r => r.StartX == Room.MidPointPosition) - 3];
                    RestartAt(flee.StartX - 1500 - 1030);
                });

                Assert.Equal("Haven't had enough yet?", greeting);
                Assert.Equal(1, thrownAttacking);
                Assert.Equal("Ha Ha Ha Ha Ha!", fleeing);
                Assert.Equal(0, thrownFleeing);
                Assert.True(pastEdge > 0);   // he left in the frame that took him past it
            }
            finally
            {
                Leave();
            }
            game.ToMainMenu();
        }

        [Fact]
        public void BattedBackBarrelsCostHealthUntilHeChargesIntoTheTreeAndTheCreditsRoll()
        {
            game.ToMainMenu();
            Guide.IsTrialMode = false;
            try
            {
                List<string> fight = new List<string>();
                int creditsFrames = 0;
                float creditsX = 0;
                bool running = false;
                PlayUntil(() =>
                {
                    if (Game.CurrentGameState == "Credits")
                    {
                        // The credits keep their own objects once InGame has stopped.
                        if (creditsFrames++ == 0)
                            creditsX = Game.Player.X;
                        running = Game.Player.CollisionGroup == "Player" && Game.Player.X > creditsX + 150;
                        return creditsFrames > 30;
                    }
                    if (fight.Count == 0 && Game.HealthBar.Visible)
                    {
                        fight.Add(Game.HealthBar.NumHealth.ToString());
                        Game.HealthBar.NumHealth = 3;   // three barrels have landed
                    }
                    string now = Game.HealthBar.NumHealth + (Villain.Charging ? " charging" : "");
                    if (fight.Count > 0 && fight.Last() != now)
                        fight.Add(now);
                    return false;
                }, 3500, () =>
                {
                    // The second encounter and the chase start together, 100 short of the last
                    // room.
                    Story(EDifficultyMode.Hard);
                    // Not won on Hard yet.
                    Game.SaveData.AwardedTrophies.Remove("HardComplete");
                    Game.UpdateTrophies();
                    RestartAt(Room.Rooms.Last().StartX - 100);
                });

                Assert.Equal(new[] { "6", "3", "2", "1 charging" }, fight);
                Assert.True(game.Get(() => Villain.Dead && Villain.CollisionGroup == null));
                Assert.True(game.Get(() => Game.Trophies["HardComplete"].Awarded));
                Assert.True(running);
            }
            finally
            {
                Leave();
            }
            game.ToMainMenu();
        }

        [Fact]
        public void WithoutTheChargeHeGetsAwayAndTheResetScreenComesUp()
        {
            game.ToMainMenu();
            Guide.IsTrialMode = false;
            try
            {
                string fleeing = null;
                bool breaksAway = false, resetScreen = false, dead = true;
                int thrown = 0;
                float pastEdge = 0;
                PlayUntil(() =>
                {
                    if (fleeing == null && Game.Player.SpeechBubble.SpeechText.Text == "Noooo!")
                    {
                        fleeing = Villain.SpeechBubble.SpeechText.Text;
                        breaksAway = Villain.MatchPlayerOffset == 0 && !Villain.AttackEnabled && Villain.DX > Player.RunSpeed;
                    }
                    if (fleeing != null && Villain.CollisionGroup != null)
                    {
                        // A barrel pile he rides past arms him again; unarmed, he throws nothing.
                        thrown += !Villain.AttackEnabled && Thrown() ? 1 : 0;
                        pastEdge = Villain.X + Villain.DX - (Game.CameraX + Game.ScreenWidth);
                    }
                    // Read as it pauses: a jump or strike pressed just before can reach the game
                    // a frame later and answer the reset screen.
                    resetScreen = Game.UserInterface.ActiveInputUIElement is ResetUI;
                    dead = Game.Player.Dead;
                    return Game.Paused;
                }, 700, () =>
                {
                    // 150 short of the fail ending at 48000 into the last room; he comes in by
                    // the StartAction of the room before it, run as Room runs it.
                    Story(EDifficultyMode.Normal);
                    Room last = Room.Rooms[Room.Rooms.Count - 1], before = Room.Rooms[Room.Rooms.Count - 2];
                    RestartAt(last.StartX + 48000 + KungFuGame.PlayerScreenOffset - 150);
                    before.StartAction(before);
                });

                Assert.Equal("Ha Ha Ha Ha Ha!", fleeing);
                Assert.True(breaksAway);
                Assert.Equal(0, thrown);
                Assert.True(resetScreen);
                Assert.False(dead);
                Assert.True(pastEdge > 0);   // out of sight when last seen in the game
            }
            finally
            {
                Leave();
            }
            game.ToMainMenu();
        }

        /// <summary>
        /// Builds the story's rooms, as Story Mode does.
        /// </summary>
        void Story(EDifficultyMode mode)
        {
            Room.IsInfinite = false;
            Game.SaveData.ShowHowTo = false;
            Game.SetDifficultyMode(mode);
        }

        /// <summary>
        /// Starts a run from a checkpoint at x, as "Retry From CheckPoint" does.
        /// </summary>
        void RestartAt(float x)
        {
            Game.SetGameState("InGame");
            Game.CheckPointPosition = x;
            Game.EndGame(true);
        }

        /// <summary>
        /// A firebomb just out of his hand: thrown 20 in front of his left edge, it is behind that
        /// the next frame.
        /// </summary>
        bool Thrown()
        {
            return Game.FindClosest(Villain, "Weapon", 60) is Firebomb bomb && bomb.X > Villain.X + 10;
        }

        /// <summary>
        /// Runs start in one frame, then the game until done, the player jumping each firebomb and
        /// striking each barrel through the pad.
        /// </summary>
        void PlayUntil(Func<bool> done, int maxFrames, Action start)
        {
            int frame = 0;
            game.Until(() =>
            {
                if (frame++ == 0)
                {
                    start();
                    return false;
                }
                bool over = done();
                Player p = Game.Player;
                PixEntity w = over ? null : Game.FindClosest(p, "Weapon", 400) as PixEntity;
                // Frames until it meets his front, 60 wide: a jump taken 1 to 8 frames before clears
                // a firebomb, a strike lasts 10.
                float frames = w == null ? 99 : (w.X - p.X - 60) / (p.DX - w.DX);
                game.Pad.Hold(Buttons.A, w is Firebomb && frames > 0 && frames < 5);
                game.Pad.Hold(Buttons.X, w is BarrelFlying && w.DX < 0 && frames < 4 && frame % 2 == 0);
                return over;
            }, maxFrames);
        }

        /// <summary>
        /// Lets go of the pad and ends the run: from the reset screen by Main Menu and "Yes,
        /// please", otherwise at once, so no reset screen comes up later. The trial goes back on.
        /// </summary>
        void Leave()
        {
            game.Pad.Hold(Buttons.A, false);
            game.Pad.Hold(Buttons.X, false);
            // A jump or strike still on its way to the game lands first.
            game.Until(() => GamePad.GetState(PlayerIndex.One).IsButtonUp(Buttons.A) && GamePad.GetState(PlayerIndex.One).IsButtonUp(Buttons.X), 120);
            game.Frames(1);
            bool resetScreen = game.Get(() =>
            {
                if (Game.UserInterface.ActiveInputUIElement is ResetUI)
                    return true;
                Game.SetGameState("MainMenu");
                return false;
            });
            if (resetScreen)
                game.LeaveThroughResetScreen();
            Guide.IsTrialMode = true;
        }
    }
}
