using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using KungFuFight;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PixelEngine;
using Stubs;
using Xunit;

namespace KungFuFight.Tests
{
    /// <summary>
    /// One running game for the whole test run, on its own thread. Tests hand steps to its update
    /// loop, press buttons through the pad stand-in and read the game's own state.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public KungFuGame Game { get; private set; }
        public XNAGame Host { get; private set; }
        public VirtualGamePad Pad { get; private set; }

        /// <summary>
        /// Every game state the game entered, in order, from its start.
        /// </summary>
        public List<string> StateHistory { get; } = new List<string>();

        readonly Queue<Step> steps = new Queue<Step>();
        readonly Thread thread;
        Exception crash;

        public GameFixture()
        {
            // Saves go to a folder of this run, not the user's own.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("kungfufight-tests").FullName);

            ManualResetEventSlim built = new ManualResetEventSlim();
            thread = new Thread(() =>
            {
                try
                {
                    Game = new KungFuGame();
                    // A small back buffer draws the same 1280x480 game many times faster
                    // under Xvfb's software renderer; nothing the game decides depends on it.
                    Host = new XNAGame(Game, 320, 180, false);
                    Pad = new VirtualGamePad(Host);
                    Host.AddComponent(Pad);
                    Host.AddComponent(new Driver(Host, this));
                    built.Set();
                    Game.Run();
                }
                catch (Exception e)
                {
                    crash = e;
                    built.Set();
                    lock (steps)
                        foreach (Step step in steps)
                            step.Done.TrySetException(e);
                }
            });
            thread.IsBackground = true;
            thread.Start();
            built.Wait();
            if (crash != null)
                throw crash;

            // The start every test begins after: the logos play out, then Start on the pad.
            Until(() => Game.CurrentGameState == "PressStart", 5000);
            Press(Buttons.Start);
            Until(() => Game.CurrentGameState == "MainMenu", 600);
        }

        /// <summary>
        /// Runs check once a frame, on the game thread before the game's own update, until it
        /// returns true; fails after maxFrames.
        /// </summary>
        public void Until(Func<bool> check, int maxFrames = 1200)
        {
            Step step = new Step { Check = check, FramesLeft = maxFrames };
            lock (steps)
            {
                if (crash != null)
                    throw crash;
                steps.Enqueue(step);
            }
            if (!step.Done.Task.Wait(TimeSpan.FromMinutes(3)))
                throw new TimeoutException("The game did not run the step.");
            step.Done.Task.GetAwaiter().GetResult();
        }

        public void Do(Action action)
        {
            Until(() => { action(); return true; });
        }

        public T Get<T>(Func<T> read)
        {
            T value = default(T);
            Do(() => value = read());
            return value;
        }

        public void Frames(int count)
        {
            Until(() => --count <= 0, count + 1);
        }

        /// <summary>
        /// Holds a button until the game's pad reads it down, and lets it go until it reads up,
        /// as a player's press.
        /// </summary>
        public void Press(Buttons button)
        {
            Pad.Hold(button, true);
            Until(() => GamePad.GetState(PlayerIndex.One).IsButtonDown(button), 120);
            Pad.Hold(button, false);
            Until(() => GamePad.GetState(PlayerIndex.One).IsButtonUp(button), 120);
            Frames(1);
        }

        /// <summary>
        /// The label of the entry selected in the text menu that has the input: a menu state's
        /// own, or the one in the main or pause menu.
        /// </summary>
        public string Selected()
        {
            return Get(() =>
            {
                UIElement active = Game.UserInterface.ActiveInputUIElement;
                GameMenu menu = active as GameMenu ?? ((ListUIElement)active).Children.OfType<GameMenu>().First();
                return menu.MenuObjects[menu.SelectedIndex].DisplayText.Text;
            });
        }

        /// <summary>
        /// Moves down that menu with the pad to the entry; with select, presses A on it.
        /// </summary>
        public void Choose(string entry, bool select = true)
        {
            for (int i = 0; i < 10 && Selected() != entry; i++)
                Press(Buttons.DPadDown);
            Assert.Equal(entry, Selected());
            if (select)
                Press(Buttons.A);
        }

        /// <summary>
        /// From the reset screen a death brings up: Main Menu, then "Yes, please".
        /// </summary>
        public void LeaveThroughResetScreen()
        {
            Until(() => Game.UserInterface.ActiveInputUIElement is ResetUI, 300);
            Press(Buttons.Y);
            Press(Buttons.A);
            Until(() => Game.CurrentGameState == "MainMenu");
        }

        /// <summary>
        /// Leaves whatever state a test left behind for the main menu, through the game's own
        /// state switch and teardown, unpaused. A test closes its own popups.
        /// </summary>
        public void ToMainMenu()
        {
            Do(() =>
            {
                Game.ResumeGame();
                Game.SetGameState("MainMenu");
                Game.StopGame();
            });
            Until(() => Game.CurrentGameState == "MainMenu" && !Game.Paused);
            Frames(20);
        }

        public void Dispose()
        {
            Host?.Exit();
            thread.Join(TimeSpan.FromSeconds(10));
        }

        sealed class Step
        {
            public Func<bool> Check;
            public int FramesLeft;
            public readonly TaskCompletionSource<bool> Done = new TaskCompletionSource<bool>();
        }

        /// <summary>
        /// The game component that runs the tests' steps inside the game's update loop.
        /// </summary>
        sealed class Driver : GameComponent
        {
            readonly GameFixture fixture;

            public Driver(Game game, GameFixture fixture)
                : base(game)
            {
                this.fixture = fixture;
            }

            public override void Update(GameTime gameTime)
            {
                string state = fixture.Game.CurrentGameState;
                if (state != null && (fixture.StateHistory.Count == 0 || fixture.StateHistory[fixture.StateHistory.Count - 1] != state))
                    fixture.StateHistory.Add(state);

                Step step;
                lock (fixture.steps)
                {
                    if (fixture.steps.Count == 0)
                        return;
                    step = fixture.steps.Peek();
                }
                try
                {
                    if (step.Check())
                        step.Done.SetResult(true);
                    else if (--step.FramesLeft <= 0)
                        step.Done.SetException(new TimeoutException("Not reached within the frames allowed."));
                }
                catch (Exception e)
                {
                    step.Done.SetException(e);
                }
                if (step.Done.Task.IsCompleted)
                    lock (fixture.steps)
                        fixture.steps.Dequeue();
            }
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
