using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using PixelEngine;
using Xunit;

namespace KungFuFight.Tests
{
    /// <summary>
    /// Obstacles met on a story run: each is taken from its pool and added ahead of the running
    /// hero as the rooms do, once the game has taken the jump or strike held on the pad (how many
    /// frames that takes varies with the machine's load). The first room only spawns trees and
    /// clouds, so nothing else is in the way.
    /// </summary>
    [Collection("Game")]
    public class ObstacleTests
    {
        readonly GameFixture game;

        public ObstacleTests(GameFixture game)
        {
            this.game = game;
        }

        KungFuGame Game => game.Game;
        Player Hero => game.Game.Player;

        [Fact]
        public void SlidingOnATableBreaksItsItemAndTableAndItemGoBackToTheirPoolsOnce()
        {
            StartRun();
            try
            {
                Table table = null;
                PixEntity item = null;
                int smashed = game.Get(() => Game.Stats.LifetimeData.DecorationsBroken);
                // The hero jumps and comes down on the table's left end (solid placeholder art
                // makes a table a platform); holding Slide, he slides along its top.
                game.Pad.Hold(Buttons.A, true);
                game.Until(() => Hero.Jumping && Ahead(table = TableFoodNoChandalier.Pool.ObtainObject(), 70) && Hold(true, Buttons.DPadDown));
                game.Do(() => item = (PixEntity)PixGame.Instance.FindClosest(table, "SlideBreakableObstacle", 200));
                game.Until(() => !item.Visible && Hold(false, Buttons.A, Buttons.DPadDown), 60);
                game.Do(() =>
                {
                    Assert.Equal(smashed + 1, Game.Stats.LifetimeData.DecorationsBroken);
                    Assert.True(Particles() >= 30, "the item's 30x25 mask bursts into 6x5 pixels");
                });

                // The table scrolls off and takes its item out with it.
                game.Until(() => table.CollisionGroup == null, 300);
                game.Do(() =>
                {
                    Assert.False(Hero.Dead);
                    Assert.Null(item.CollisionGroup);
                    AssertIdleOnce(table);
                    AssertIdleOnce(item);
                    Assert.True(item.Visible, "handed out again, the broken item shows");
                    // A kitchen table still in play when the game stops.
                    Ahead(table = TableKitchen.Pool.ObtainObject(), 600);
                    item = (PixEntity)PixGame.Instance.FindClosest(table, "SlideBreakableObstacle", 200);
                });
                game.ToMainMenu();
                game.Do(() =>
                {
                    AssertIdleOnce(table);
                    AssertIdleOnce(item);
                });
            }
            finally
            {
                Hold(false, Buttons.A, Buttons.X, Buttons.DPadDown);
                game.ToMainMenu();
            }
        }

        [Fact]
        public void AnAttackBreaksABreakableCrateButAnUnbreakableCrateStopsThePlayerDead()
        {
            StartRun();
            try
            {
                BreakableCrate crate = null;
                UnbreakableCrate wall = null;
                int smashed = game.Get(() => Game.Stats.LifetimeData.DecorationsBroken);
                int deaths = game.Get(() => Game.Stats.LifetimeData.NumDeaths);
                // A strike lasts 10 frames: the crate comes 2 frames ahead as it starts, and the
                // unbreakable one as the crate breaks, so the same strike meets both.
                game.Pad.Hold(Buttons.X, true);
                game.Until(() => Hero.Animation.CurrentSequence.Name == "RunPunch" && Ahead(crate = BreakableCrate.Pool.ObtainObject(), 15));
                game.Until(() => crate.CollisionGroup == null && Ahead(wall = UnbreakableCrate.Pool.ObtainObject(), 15), 10);
                Assert.Equal(smashed + 1, game.Get(() => Game.Stats.LifetimeData.DecorationsBroken));
                game.Until(() => Hero.Dead && Hold(false, Buttons.X), 10);
                game.Do(() =>
                {
                    Assert.InRange(Hero.BoundingBox.Right - wall.BoundingBox.Left, 1, 8);
                    Assert.Equal("Obstacle", wall.CollisionGroup);
                    Assert.Equal(smashed + 1, Game.Stats.LifetimeData.DecorationsBroken);
                    Assert.Equal(deaths + 1, Game.Stats.LifetimeData.NumDeaths);
                });
                game.LeaveThroughResetScreen();
            }
            finally
            {
                Hold(false, Buttons.A, Buttons.X, Buttons.DPadDown);
                game.ToMainMenu();
            }
        }

        [Fact]
        public void ComingDownOnSpikesKillsThePlayerWhereATableWouldHoldHim()
        {
            StartRun();
            try
            {
                SpikesFloor spikes = null;
                int bottom = 0;
                int deaths = game.Get(() => Game.Stats.LifetimeData.NumDeaths);
                // Placed there as he jumps, the spikes are cleared going up and landed on.
                game.Pad.Hold(Buttons.A, true);
                game.Until(() => Hero.Jumping && Ahead(spikes = SpikesFloor.Pool.ObtainObject(), 68));
                game.Until(() =>
                {
                    bottom = Hero.BoundingBox.Bottom;
                    return Hero.Dead && Hold(false, Buttons.A);
                }, 60);
                Assert.True(bottom < KungFuGame.FloorOffset, "died in the air, on top of the spikes");
                game.Do(() =>
                {
                    Assert.Equal("Triggered", spikes.Animation.CurrentSequence.Name);
                    Assert.Equal(deaths + 1, Game.Stats.LifetimeData.NumDeaths);
                });
                game.LeaveThroughResetScreen();
            }
            finally
            {
                Hold(false, Buttons.A, Buttons.X, Buttons.DPadDown);
                game.ToMainMenu();
            }
        }

        [Fact]
        public void AShurikenThrowerAfterACrateThrowsLowAndAfterAnOxCartHigh()
        {
            StartRun();
            try
            {
                // The hero waits, as at the portcullis, while each thrower throws five times. Thrown
                // at random, five throws in a row hold both heights: the shared bucket deals two of
                // each a round.
                game.Do(() =>
                {
                    Hero.Enabled = false;
                    Hero.DX = 0;
                });
                foreach (bool cart in new[] { false, true })
                {
                    Obstacle obstacle = null;
                    EnemyBlack thrower = null;
                    game.Do(() =>
                    {
                        obstacle = cart ? OxCart.Pool.ObtainObject() : UnbreakableCrate.Pool.ObtainObject();
                        obstacle.X = Hero.X + 500;
                        PixGame.Instance.AddObject(obstacle);
                        thrower = EnemyBlack.Pool.ObtainObject();
                        thrower.X = obstacle.X + 200;
                        // Linked as StandardRoom links what it spawns.
                        thrower.PreviousObject = obstacle;
                        obstacle.NextObject = thrower;
                        PixGame.Instance.AddObject(thrower);
                    });
                    List<string> throws = new List<string>();
                    string pose = "";
                    game.Until(() =>
                    {
                        string now = thrower.Animation.CurrentSequence.Name;
                        if (now != pose && now.StartsWith("Throw"))
                            throws.Add(now);
                        pose = now;
                        return throws.Count == 5;
                    }, 400);
                    Assert.All(throws, t => Assert.Equal(cart ? "ThrowHigh" : "ThrowLow", t));
                    game.Do(() =>
                    {
                        PixGame.Instance.RemoveObject(thrower);
                        PixGame.Instance.RemoveObject(obstacle);
                    });
                }
            }
            finally
            {
                Hold(false, Buttons.A, Buttons.X, Buttons.DPadDown);
                game.ToMainMenu();
            }
        }

        [Fact]
        public void FireAheadOfTheScrolledCameraBurnsUntilTheHeroRunsIntoIt()
        {
            StartRun();
            try
            {
                Fire fire = null;
                int deaths = game.Get(() => Game.Stats.LifetimeData.NumDeaths);
                game.Until(() => Game.CameraX > 0);
                // As the crate room sets its fire.
                game.Do(() => { fire = Fire.Pool.ObtainObject(); fire.Y = 120; Ahead(fire, 100); });
                game.Until(() => Hero.Dead, 60);
                game.Do(() =>
                {
                    Assert.True(Hero.X > fire.X);
                    Assert.Equal(deaths + 1, Game.Stats.LifetimeData.NumDeaths);
                });
                game.LeaveThroughResetScreen();
            }
            finally
            {
                game.ToMainMenu();
            }
        }

        [Fact]
        public void ASakeThrownLowFliesItsArcBeforeItBreaksOnTheGround()
        {
            StartRun();
            try
            {
                SakeThrown sake = null;
                float highest = float.MaxValue;
                // The hero waits, out of its way.
                game.Do(() =>
                {
                    Hero.Enabled = false;
                    Hero.DX = 0;
                    sake = SakeThrown.Pool.ObtainObject();
                    sake.X = Hero.X + 600;
                    sake.High = false;
                    PixGame.Instance.AddObject(sake);
                });
                game.Until(() =>
                {
                    highest = System.Math.Min(highest, sake.Y);
                    return sake.CollisionGroup == null;
                }, 120);
                // Launched at 385, it rises at least 30 before it lands.
                Assert.True(highest < 355, "rose to " + highest);
                Assert.True(game.Get(() => sake.X > Game.CameraX), "broke on screen");
            }
            finally
            {
                game.ToMainMenu();
            }
        }

        /// <summary>
        /// Story Mode on Normal, its title sequence skipped with Start, until the hero runs.
        /// </summary>
        void StartRun()
        {
            game.ToMainMenu();
            game.Do(() =>
            {
                Room.IsInfinite = false; // as the mode menu's Story Mode sets it
                Game.StartAtMidPoint = false;
                // As closing the how-to screen leaves it, so StartGame does not show it.
                Game.SaveData.ShowHowTo = false;
                Game.StoryMode(EDifficultyMode.Normal);
            });
            game.Until(() => Game.CurrentGameState == "TitleSequence");
            game.Pad.Hold(Buttons.Start, true);
            game.Until(() => Game.CurrentGameState == "InGame" && Hold(false, Buttons.Start));
            game.Until(() => Hero.Enabled && Hero.DX == Player.RunSpeed && !Game.Paused, 300);
        }

        /// <summary>
        /// Puts obj, from its pool, on the floor gap pixels ahead of the hero's front.
        /// </summary>
        bool Ahead(PixEntity obj, int gap)
        {
            obj.X = Hero.BoundingBox.Right + gap;
            PixGame.Instance.AddObject(obj);
            return true;
        }

        /// <summary>
        /// Holds buttons down or lets them go; true, to chain in a check.
        /// </summary>
        bool Hold(bool down, params Buttons[] buttons)
        {
            foreach (Buttons button in buttons)
                game.Pad.Hold(button, down);
            return true;
        }

        /// <summary>
        /// Pixel particles in flight; the game keeps the count inside its particle system.
        /// </summary>
        int Particles()
        {
            FieldInfo system = typeof(PixelParticleSystem).GetField("particleSystem", BindingFlags.NonPublic | BindingFlags.Instance);
            return ((PixParticleSystem)system.GetValue(Game.PixelParticlSystem)).ActiveParticles.CurrentCount;
        }

        /// <summary>
        /// Takes out more objects than the pool of obj's class holds, puts them back, and checks
        /// obj was among them once: out of play and handed out once, not twice.
        /// </summary>
        static void AssertIdleOnce(PixObject obj)
        {
            IPixObjectPool pool = (IPixObjectPool)obj.GetType().GetField("Pool").GetValue(null);
            List<PixObject> taken = Enumerable.Range(0, 32).Select(i => pool.ObtainPixObject()).ToList();
            taken.ForEach(pool.ReleasePixObject);
            Assert.Equal(1, taken.Count(o => o == obj));
            Assert.Equal(taken.Count, taken.Distinct().Count());
        }
    }
}
