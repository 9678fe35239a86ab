/*
 * Runs the credits as a playable scene. The player runs right and the camera follows, while
 * entries from the credits list appear just past the screen's right edge as pooled text resting
 * near the floor, with random breakable objects placed between them. Start clears the world and
 * sets up the backdrops, the player and two fixed prompts. Update paces spawning through
 * nextTextPos, the world X that the camera's right edge must pass before the next entry is
 * handled, and BeginTransition tears the scene down. Reaching the end of the list awards a trophy
 * unless the player chose only to watch, and then the list starts over.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// A pooled credit line that removes itself once it has scrolled fully past the camera's left
    /// edge.
    /// </summary>
    public class CreditText : PixText
    {
        public static PixObjectPool<CreditText> Pool =
            new PixObjectPool<CreditText>(5);

        public CreditText()
        {
            Font = PixGame.Instance.GetFont("Credits");
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            base.AddedToGame("Obstacle");
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Update()
        {
            base.Update();

            if (X < PixGame.Instance.CameraX - width)
            {
                PixGame.Instance.RemoveObject(this);
                return;
            }
        }
    }

    public class CreditDisplay : PixGameState
    {
        /// <summary>
        /// Index of the next credits entry; it equals credits.Length once every entry has been
        /// handled.
        /// </summary>
        int creditPos;
        /// <summary>
        /// World X that the camera's right edge must pass before the next entry is handled.
        /// </summary>
        int nextTextPos;

        PixBackdrop backdrop;

        PixText justWatchText;
        /// <summary>
        /// Set once the player asks only to watch. It hides and disables the player and blocks the
        /// trophy award.
        /// </summary>
        bool justWatching;
        PixText exitText;

        /// <summary>
        /// A null entry is a gap between sections, and it makes the line that follows draw in the
        /// heading colour.
        /// </summary>
        string[] credits = new string[]
        {
            "Programming/Game Design:",
            "Sam Carver",
            null,
            "Pixel Art:",
            "Sam Carver",
            "Dana Whitlow",
            null,
            "Fonts:",
            "Rowan T. Elling",
            "PrimaFont",
            null,
            "FreeSound Users:",
            "soundsmith01",
            "harborgull",
            "Quinn Marlowe",
            "BTallow",
            "echofield",
            "Zeb",
            "windrail",
            "copperleaf",
            "Ivo Brannock",
            "QuickTide",
            "FenRivers",
            "pebblecaster",
            "lantern_keeper",
            "driftowl",
            null,
            "Playtesting:",
            "ClayWorks",
            "Brindle",
            "Quiet Harbor",
            "Velvet Anchor Interactive",
            "Tangled Yarn Collective",
            "Hopping Sprite",
            "Marigold Workshop",
            "Torvin",
            "Ironfern",
            "Keeper of lanterns",
            "TheQuiet3rd",
            "orbivane",
            "lumiquest",
            "stonewhistle",
            "thebrightkel",
            "SplendidPlayHouse",
            "Zap Forge Dev",
            "hexwright",
            "Roundtop Interactive",
            "Bellquix",
            "ORN",
            "Spark2Byte",
            "QaQaQ",
            "slow river",
            "Aurelianus",
            "Mr. Fenwick",
            "Lou Garth",
            "Peter Ravenscroft",
            "WobblyTreeToad",
            "Coolgrandpa",
            "Tesh",
            "Bramblecode Ltd",
            "outofbounds",
            "Verin",
            "Nate Hollow",
            "Last Level Works",
            "Grumpy Kepler",
            "Impossiblo Co",
            "peterhalloway",
        };

        public CreditDisplay()
        {
            backdrop = new PixBackdrop(PixGame.Instance.GetImage("BackdropOutside"));
            backdrop.Depth = 0.9F;

            // Both prompts draw in screen space (DrawAbsolute), so they stay in place while the
            // camera scrolls.
            exitText = new PixText()
            {
                Text = "Visit us at brarafensoftware.example\nTwitter: @brarafensoft\n\n} Exit to Main Menu",
                DrawAbsolute = true,
            };

            justWatchText = new PixText()
                { Text = "^ Just Let Me Watch!", DrawAbsolute = true };

            exitText.X = PixGame.Instance.ScreenWidth - justWatchText.Width - 250;
            exitText.Y = 50;

            justWatchText.X = exitText.X;
            justWatchText.Y = exitText.Y + exitText.Height + 10;
        }

        public override void Start()
        {
            base.Start();
            Room.IsInfinite = false;
            KungFuGame.Instance.GamerDisplay.Visible = false;
            KungFuGame.Instance.OutlineBox.Visible = false;
            KungFuGame.Instance.UnlockTrophy("CreditWatcher");

            PixGame.InputManager.RepeatDelay = 0;

            creditPos = 0;
            // The first entry waits until the camera's right edge moves past its starting position
            // of one screen width.
            nextTextPos = PixGame.Instance.ScreenWidth;
            // Starting as true gives the first line the heading colour.
            lastWasNull = true;

            PixGame.Instance.CameraX = 0;
            // Clears whatever the previous state left in the world before the scene is rebuilt.
            PixGame.Instance.RemoveAllObjects();
            PixGame.Instance.AddObject(backdrop);
            PixGame.Instance.AddObject(KungFuGame.Instance.SkyBackdrop);
            PixGame.Instance.AddObject(KungFuGame.Instance.Player);

            KungFuGame.Instance.Player.Enabled = true;
            KungFuGame.Instance.Player.DoTrophies = false;
            KungFuGame.Instance.Player.StartRunning();
            KungFuGame.Instance.StartMusic();

            justWatching = false;
            PixGame.Instance.AddObject(exitText);
            PixGame.Instance.AddObject(justWatchText);
        }

        public override void BeginTransition()
        {
            base.BeginTransition();
            // Leaves only the sky backdrop, and stops the player and the music before the next
            // state takes over.
            PixGame.Instance.RemoveAllObjects();
            PixGame.Instance.AddObject(KungFuGame.Instance.SkyBackdrop);
            KungFuGame.Instance.Player.Enabled = false;
            KungFuGame.Instance.StopMusic();

            // Removes the prompt only if Update has not removed it already.
            if (!justWatching)
                PixGame.Instance.RemoveObject(justWatchText);
        }

        /// <summary>
        /// All four pools have equal weight, so each obstacle type comes up about a quarter of the
        /// time.
        /// </summary>
        RandomBucket<IPixObjectPool> breakables = new RandomBucket<IPixObjectPool>(PixGame.Random)
            .Add(LargeJarCracked.Pool, 2)
            .Add(BreakableCrate.Pool, 2)
            .Add(EnemyGray.Pool, 2)
            .Add(EnemySumo.Pool, 2);

        /// <summary>
        /// With weights of 1 to 3, roughly one credit line in four is followed by a breakable.
        /// </summary>
        RandomBucket<bool> doBreakable = new RandomBucket<bool>(PixGame.Random)
            .Add(true, 1)
            .Add(false, 3);

        /// <summary>
        /// Even odds between the low text height and the raised one.
        /// </summary>
        RandomBucket<bool> upDown = new RandomBucket<bool>(PixGame.Random)
            .Add(true, 2).Add(false, 2);

        /// <summary>
        /// True straight after a gap, at the start and after a wrap, so the next line is drawn as a
        /// heading.
        /// </summary>
        bool lastWasNull = true;

        public override void Update(float msElapsed)
        {
            // One press of the watch key hides and disables the player; nothing in this state
            // reverses it.
            if (!justWatching && PixGame.InputManager.WasPressed("WatchCredits"))
            {
                PixGame.Instance.RemoveObject(justWatchText);
                justWatching = true;
                KungFuGame.Instance.Player.Visible = false;
                KungFuGame.Instance.Player.Enabled = false;
            }

            if (PixGame.InputManager.WasPressed("MenuBack"))
            {
                PixGame.Instance.SetGameState("MainMenu");
            }

            // The camera tracks the player at a fixed screen offset, and this scrolling is what
            // moves the right edge past nextTextPos.
            KungFuGame.Instance.CameraX = (int)(KungFuGame.Instance.Player.X - KungFuGame.PlayerScreenOffset);

            if (PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth >
                nextTextPos)
            {
                // End of the list: wait 1000 px, start again from the first entry, and award the
                // trophy on each completed pass unless the player is only watching.
                if (creditPos == credits.Length)
                {
                    creditPos = 0;
                    nextTextPos = 
                        (int)(PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth + 1000);
                    lastWasNull = true;

                    if (!justWatching)
                        KungFuGame.Instance.AwardTrophy("CreditWatcher");
                }
                else if (credits[creditPos] == null)
                {
                    // Gap entry: nothing is spawned, and the next entry comes 300 px later.
                    nextTextPos = (int)(PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth + (300));
                    creditPos++;
                    lastWasNull = true;
                }
                else
                {
                    // Placed at the camera's right edge, so the text scrolls in from off-screen.
                    CreditText t = CreditText.Pool.ObtainObject();
                    t.Text = credits[creditPos];
                    t.X = PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth;

                    // Yellow heading colour after a gap, orange for every other line.
                    if (lastWasNull)
                        t.Color = new Color(220, 220, 000, 255);
                    else
                        t.Color = new Color(227, 112, 0, 255);

                    // The text rests either 5 or 35 px above the floor, chosen at random.
                    if (upDown.Choose())
                        t.Y = KungFuGame.FloorOffset - t.Height - 5F;
                    else
                        t.Y = KungFuGame.FloorOffset - t.Height - 35F;

                    PixGame.Instance.AddObject(t);

                    // Example: with the right edge at 1280 and text 200 px wide, the next entry
                    // waits until the right edge passes 1780.
                    nextTextPos = (int)(PixGame.Instance.CameraX +
                        PixGame.Instance.ScreenWidth + t.Width + 300);

                    creditPos++;

                    lastWasNull = false;

                    // In the example, a breakable stands on the floor at that same 1780 position,
                    // and the next text moves 300 px further to 2080 so the two do not overlap.
                    if (doBreakable.Choose())
                    {
                        // The pooled object is positioned as a PixCollidableObject, so every pool
                        // added to breakables must produce one.
                        PixCollidableObject c =
                            breakables.Choose().ObtainPixObject()
                            as PixCollidableObject;
                        c.X = PixGame.Instance.CameraX +
                            PixGame.Instance.ScreenWidth + t.Width +
                            300;
                        c.Y = KungFuGame.FloorOffset - c.Height;
                        PixGame.Instance.AddObject(c);
                        nextTextPos = nextTextPos + 300;
                    }
                }
            }
        }
    }
}
