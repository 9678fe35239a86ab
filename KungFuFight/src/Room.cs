/*
 * Lays the level out as a strip of rooms placed end to end along the x axis, then updates and
 * draws them as the camera scrolls. A static registry holds the rooms and a running x cursor. It
 * is filled either with a long fixed campaign of rooms and checkpoints or, in infinite mode, with
 * two opening rooms, after which an InfiniteRoomSetup appends segments as the camera nears the
 * end. AddRoom gives each room its start x from the cursor, moves the cursor on by the room's
 * width and initializes it, so rooms must be added in left-to-right order with Width already set.
 * Each frame a room activates when the camera's right edge reaches it, runs its StartAction, ends
 * 200 pixels before its right edge and stops drawing once the camera has passed it. In infinite
 * mode, rooms that have ended and scrolled out of view are pruned.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace KungFuFight
{
    public class Room
    {
        /// <summary>
        /// Kept in increasing StartX order because AddRoom only appends at the cursor. Every static
        /// method here reads or changes it. In infinite mode, rooms leave it once they have ended
        /// and are no longer visible.
        /// </summary>
        public static List<Room> Rooms = new List<Room>();

        /// <summary>
        /// Chooses between the fixed campaign and the endless generator. It also decides whether
        /// checkpoints reach the minimap, whether passed rooms are pruned, and whether ResetRooms
        /// rebuilds the list or reinitializes it in place.
        /// </summary>
        public static bool IsInfinite = true;

        /// <summary>
        /// X cursor where the next added room will start. After rooms of width 1440 and 960 it
        /// holds 2400. InitalizeRooms resets it to 0 before building.
        /// </summary>
        private static int currentRoomStart = 0;

        /// <summary>
        /// Scale factor for room lengths. The Room constructor makes the default width 15 * 480 =
        /// 7200, and several entity offsets and widths below are computed from it, so changing it
        /// moves those placements too.
        /// </summary>
        public static int DefaultRoomSize = 15;

        /// <summary>
        /// Records the cursor value at one fixed point in the campaign build, the start of the
        /// rainy courtyard room. It is not assigned in infinite mode.
        /// </summary>
        public static int MidPointPosition;

        /// <summary>
        /// Records the cursor value at the start of the second kitchen room in the campaign build.
        /// It is not assigned in infinite mode.
        /// </summary>
        public static int DebugPosition;

        /// <summary>
        /// Set by UpdateRooms to a room whose span contains the player's X. It keeps its previous
        /// value when no room contains the player.
        /// </summary>
        public static Room CurrentRoom;

        /// <summary>
        /// Throws away the current level and builds a new one from x 0. Checkpoints are attached to
        /// whichever room was added last, so each AddCheckpoint call has to follow the AddRoom it
        /// belongs to.
        /// </summary>
        public static void InitalizeRooms()
        {
            // Both the list and the cursor must be reset. Otherwise the rebuilt rooms would be
            // placed after the end of the old level.
            Rooms.Clear();
            currentRoomStart = 0;

            // Cleared in both modes. The campaign puts its markers back through AddCheckpoint as
            // it rebuilds, and infinite mode adds none here.
            KungFuGame.Instance.MiniMap.ClearCheckpoints();

            // Infinite mode skips the whole campaign and only lays down the opening rooms.
            if(IsInfinite)
            {
                InitializeInfinite();
                return;
            }

            // Base offset, in units that are later multiplied by 5, for the crate staircase in the
            // first rafter room. It is only assigned just before that room is added.
            float crateRunStart;

            // Opening room, 1440 wide. It is the only campaign room that sets SkyImage, and Update
            // copies that image into the shared sky backdrop when the room activates.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropOutside"),
                BackdropStartImage = PixGame.Instance.GetImage("BackdropVillage"),
                SkyImage = PixGame.Instance.GetImage("Sky"),
                Width = 1440,
                SpawnCollections = new List<SpawnCollection> { new TreeCloudCollection() }
            });

            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropOutside"),
                Width = 960,
                SpawnCollections = new List<SpawnCollection> { new TreeCloudCollection() }
            });

            // Leaves Width unset, so the room takes the default 7200. Its two end backdrops are
            // right-aligned to the room's end by Initialize.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropOutside"),
                BackdropEndImage = PixGame.Instance.GetImage("BackdropFortressEntryBack"),
                BackdropEndFrontImage = PixGame.Instance.GetImage("BackdropFortressEntryFront"),
                FixedEntities = new List<FixedRoomEntity>
                {
                    new FixedRoomEntity
                    {
                        // For the default width, 5 * (15 * 96 - 170) = 6350, which is 850 pixels
                        // before the room's 7200 end. Each following entity moves 50 pixels right,
                        // up to the gate at 6550. Subtracting the flag image height puts each
                        // flag's bottom edge on the 370 or 460 line.
                        Pool = Flag.Pool,
                        XOffset = 5 * (DefaultRoomSize * 96 - 170),
                        Y = 370 - PixGame.Instance.GetImage("Flag").Height,
                        Depth = .75f
                    },
                    new FixedRoomEntity
                    {
                        Pool = Flag.Pool,
                        XOffset = 5 * (DefaultRoomSize * 96 - 160),
                        Y = 460 - PixGame.Instance.GetImage("Flag").Height,
                        Depth = .4f
                    },
                    new FixedRoomEntity
                    {
                        Pool = Flag.Pool,
                        XOffset = 5 * (DefaultRoomSize * 96 - 150),
                        Y = 370 - PixGame.Instance.GetImage("Flag").Height,
                        Depth = .75f
                    },
                    new FixedRoomEntity
                    {
                        Pool = Flag.Pool,
                        XOffset = 5 * (DefaultRoomSize * 96 - 140),
                        Y = 460 - PixGame.Instance.GetImage("Flag").Height,
                        Depth = .4f
                    },
                    new FixedRoomEntity
                    {
                        Pool = GardenGate.Pool,
                        XOffset = 5 * (DefaultRoomSize * 96 - 130)
                    }
                },
                SpawnCollections = new List<SpawnCollection>
                {
                    new TreeCloudCollection(),
                    new InfrequentCollection
                    {
                        SpawnPools = new RoomPoolBucket()
                            .Add(OxCart.Pool, 2)
                            .Add(PeasantYoke.Pool, 2)
                    }
                }
            });

            // Default-width courtyard that ends in the interior-start image. It starts at 1440 +
            // 960 + 7200 = 9600.
            AddRoom(new StandardRoom
            { BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                BackdropEndImage = PixGame.Instance.GetImage("BackdropInteriorStart"),
                SpawnCollections = new List<SpawnCollection> 
                { 
                    new TreeCloudCollection(),
                    new InfrequentCollection
                    {
                        SpawnPools = new RoomPoolBucket()
                            .Add(OxCart.Pool, 2)
                            .AddEasyEnemy()
                            .Add(PeasantYoke.Pool, 2)
                    } 
                }
            });

            // Puts the checkpoint 300 pixels into the courtyard instead of the usual 25. Its
            // minimap marker lands at 9600 + 300 = 9900.
            AddCheckpoint(300);

            // First interior room. When it activates, it turns the tutorial off in the save data
            // and shows a quip.
            AddRoom(new StandardRoom
            {
                StartAction = (room => { KungFuGame.Instance.SaveData.TutorialEnabled = false; KungFuGame.Instance.Quip("Here we go!"); }),
                BackdropImage = PixGame.Instance.GetImage("Backdrop"),
                SpawnCollections = new List<SpawnCollection>()
                    {
                        new CenterSpacedSpawnCollection("WallHanging") 
                        { 
                            // Wall hangings in this room are chosen through a BoolBucket built on
                            // the shared random source. The hangings are offset 195 on Y.
                            PoolBucket = new RoomPoolBucket().Add(WallHanging.Pool, 1),
                            YOffset = 195,
                            SpawnBucket = new BoolBucket(PixGame.Random), 
                        },
                        new MediumSpacedCollection
                        {
                            SpawnPools = new RoomPoolBucket()
                                .AddEasyEnemy()
                                .Add(BreakableCrate.Pool, 1)
                                .Add(UnbreakableCrate.Pool, 1)
                        }
                    }
            });

            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropPink"),
                SpawnCollections = new List<SpawnCollection> 
                { 
                    new MediumSpacedCollection
                        {
                            SpawnPools = new RoomPoolBucket()
                                .AddMediumEnemy()
                                .Add(LargeJarCracked.Pool, 2)
                                .Add(BreakableCrate.Pool, 1)
                                .Add(TableFoodNoChandalier.Pool, 2)
                        } 
                }
            });

            // The fountain goes 25 pixels into the pink room just added, not into the kitchen that
            // follows.
            AddCheckpoint();

            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropKitchen"),
                SpawnCollections = new List<SpawnCollection> 
                {
                    new SpacedSpawnCollection 
                    { 
                        // Shelf layout that the second kitchen room repeats unchanged. Only the
                        // chef enemy pool differs between the two kitchens.
                        PoolBucket = new RoomPoolBucket().Add(KitchenShelf.Pool, 1), 
                        StartX = 150, 
                        SpawnInterval = 480, 
                        YOffset = 200,
                        DeltaY = 25,
                        SpawnBucket = new BoolBucket(PixGame.Random), 
                    },
                    new MediumSpacedCollection
                        {
                            SpawnPools = new RoomPoolBucket()
                                .Add(TableKitchen.Pool, 2)
                                .Add(HangingTuna.Pool, 1)
                                .Add(EnemyChefCleaver.Pool, 1),
                        } 
                }
            });

            // Short 480-wide plain room that links the kitchen to the courtyard.
            AddRoom(new StandardRoom { BackdropImage = PixGame.Instance.GetImage("Backdrop"), Width = 480 });

            // Width is (15 / 3) * 5 * 96 = 5 * 480 = 2400. The division is integer division, so a
            // DefaultRoomSize that is not a multiple of 3 would be truncated first.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                BackdropStartImage = PixGame.Instance.GetImage("BackdropInteriorEnd"),
                Width = (DefaultRoomSize / 3) * 5 * 96,
                SpawnCollections = new List<SpawnCollection> 
                {
                    new RandomSpawnCollection
                    {
                        // The same scenery trio of cherry tree, cloud and stone lantern, with base
                        // 500 and variance 250, reappears in later courtyards.
                        SpawnDeltaBase = 500,
                        SpawnDeltaVariance = 250,
                        SpawnPools = new RoomPoolBucket()
                            .Add(CherryTree.Pool, 2)
                            .Add(Cloud.Pool, 2)
                            .Add(StoneLantern.Pool, 2)
                    },
                    new MediumSpacedCollection
                        {
                            SpawnPools = new RoomPoolBucket()
                                .Add(OxCart.Pool, 1)
                                .AddHardEnemy()
                        }
                }
            });

            // Attaches to the 2400-wide courtyard just added, at 25 pixels.
            AddCheckpoint();

            // Garden start, middle and end rooms. The 480-wide ends frame a 2400-wide middle.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropGardenStart"),
                Width = 480,
            });

            // Quip split over two rooms: the first half is shown when the garden middle activates.
            AddRoom(new StandardRoom
            {
                StartAction = (room => KungFuGame.Instance.Quip("This would be peaceful...")),
                BackdropImage = PixGame.Instance.GetImage("BackdropGardenMid"),
                Width = (DefaultRoomSize / 3) * 5 * 96,
                SpawnCollections = new List<SpawnCollection>
                {
                    new GardenDecorationCollection(),
                    new MediumSpacedCollection
                    {
                        SpawnPools = new RoomPoolBucket()
                            .Add(OxCart.Pool, 1)
                            .AddHardEnemy()
                    }
                }
            });

            // Second half of the quip, shown when the garden end activates.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropGardenEnd"),
                Width = 480,
                StartAction = (room => KungFuGame.Instance.Quip("...if everyone wasn't trying to kill me!")),
            });

            // Courtyard that leads into the blue interior. It is 2400 wide, by the same integer
            // arithmetic as the earlier courtyard.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                BackdropEndImage = PixGame.Instance.GetImage("BackdropInteriorStartBlue"),
                Width = (DefaultRoomSize / 3) * 5 * 96,
                SpawnCollections = new List<SpawnCollection> 
                {
                    new RandomSpawnCollection
                    {
                        SpawnDeltaBase = 500,
                        SpawnDeltaVariance = 250,
                        SpawnPools = new RoomPoolBucket()
                            .Add(CherryTree.Pool, 2)
                            .Add(Cloud.Pool, 2)
                            .Add(StoneLantern.Pool, 2)
                    },
                    new MediumSpacedCollection
                        {
                            SpawnPools = new RoomPoolBucket()
                                .Add(OxCart.Pool, 1)
                                .AddHardEnemy()
                        }
                }
            });

            // Blue interior lined with red lanterns, with polearm enemies weighted 3 in its pool.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropBlue"),
                SpawnCollections = new List<SpawnCollection> 
                {
                    new CenterSpacedSpawnCollection("LanternRed") 
                        { 
                            // The lantern collection has no SpawnBucket set, unlike the
                            // wall-hanging collections that pass a BoolBucket.
                            PoolBucket = new RoomPoolBucket().Add(LanternRed.Pool, 1),
                            YOffset = 175,
                        },
                    new MediumSpacedCollection
                        {
                            SpawnPools = new RoomPoolBucket()
                                .Add(EnemyPolearm.Pool, 3)
                                .Add(TableFoodNoChandalier.Pool, 1)
                                .Add(UnbreakableCrate.Pool, 1)
                                .Add(BreakableCrate.Pool, 1)
                        } 
                }
            });

            // Default-width room whose pool is weighted toward sumo enemies.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("Backdrop"),
                SpawnCollections = new List<SpawnCollection> 
                { 
                    new MediumSpacedCollection
                        {
                            SpawnPools = new RoomPoolBucket()
                                .Add(EnemySumo.Pool, 4)
                                .Add(TableFood.Pool, 3)
                                .Add(UnbreakableCrate.Pool, 1)
                                .Add(BreakableCrate.Pool, 1)
                        } 
                }
            });

            // Attaches to the sumo room, at 25 pixels.
            AddCheckpoint();

            // Crate room with the default width. It shows a quip about sumos when it activates.
            AddRoom(new CrateRoom
            {
                StartAction = (room => KungFuGame.Instance.Quip("I hate Sumos!")),
                BackdropImage = PixGame.Instance.GetImage("BackdropLatticed")
            });

            // Courtyard of the default width that starts with the interior-end image and draws
            // from the super-hard enemy pool.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                BackdropStartImage = PixGame.Instance.GetImage("BackdropInteriorEnd"),
                SpawnCollections = new List<SpawnCollection> 
                { 
                    new TreeCloudCollection(),
                    new InfrequentCollection
                    {
                        SpawnPools = new RoomPoolBucket()
                            .Add(OxCart.Pool, 2)
                            .AddSuperHardEnemy()
                    } 
                }
            });

            // Attaches to that courtyard, just before the villain chase begins.
            AddCheckpoint();

            // Chase room whose width scales with difficulty: 480 * (20 + mode * 2). A mode whose
            // integer value is 1 gives 480 * 22 = 10560.
            AddRoom
                (new StandardRoom
                    {
                        StartAction = (room =>
                        {
                            // The villain is added to the game before Initialize and before its
                            // position and speed are set.
                            PixGame.Instance.AddObject(Villain.Instance);
                            // Placed at the camera's right edge, so the villain appears as the
                            // room first comes into view.
                            Villain.Instance.Initialize();
                            Villain.Instance.X = PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth;
                            // Speed is set 0.35 below Player.RunSpeed with attacks enabled. The
                            // next room raises it to 0.75 above and turns attacks off.
                            Villain.Instance.DX = Player.RunSpeed - .35f;
                            Villain.Instance.RunRight();
                            Villain.Instance.AttackEnabled = true;
                            Villain.Instance.SpeechBubble.SpeechText.Text = "Haven't had enough yet?";
                        }),
                        BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                        Width = 480 * (20 + (int)KungFuGame.Instance.DifficultyMode * 2),
                        SpawnCollections = new List<SpawnCollection>
                        {
                            new TreeCloudCollection()
                        }
                    });
            // Runs as soon as this 2400-wide room activates and changes the villain's behaviour
            // without re-adding it.
            AddRoom
                (new StandardRoom
                    {
                        StartAction = (room =>
                        {
                            // The villain now outruns RunSpeed by 0.75 and stops attacking.
                            Villain.Instance.DX = Player.RunSpeed + .75f;
                            Villain.Instance.AttackEnabled = false;
                            Villain.Instance.RunRight();
                            Villain.Instance.SpeechBubble.SpeechText.Text = "Ha Ha Ha Ha Ha!";
                        }),
                        BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                        Width = 2400,
                        SpawnCollections = new List<SpawnCollection>
                        {
                            new TreeOnlyCollection()
                        }
                    });

            // Added directly instead of through AddCheckpoint, so no fountain statue is placed.
            // Here the cursor equals the start of the next 960-wide room, and subtracting 390 from
            // its right end matches where that room's StartAction puts the portcullis.
            KungFuGame.Instance.MiniMap.AddCheckpoint(currentRoomStart + 960 - 390);

            // Gateway room, 960 wide. It clears the villain's speech and places the portcullis.
            AddRoom(new StandardRoom
            {
                StartAction = (room =>
                {
                    Villain.Instance.SpeechBubble.SpeechText.Clear();
                    PixGame.Instance.AddObject(Portcullis.Instance);
                    // Placed 390 pixels in from this room's right edge, the same x the minimap
                    // marker above was given.
                    Portcullis.Instance.X = room.StartX + room.Width - 390;
                }),
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                BackdropEndImage = PixGame.Instance.GetImage("BackdropFortressMid"),
                BackdropEndFrontImage = PixGame.Instance.GetImage("BackdropFortressEntryFront"),
                Width = 960,
            });


            // The portcullis is lowered when this following room activates, that is, when the
            // camera's right edge reaches the gateway room's end.
            AddRoom(new StandardRoom
            {
                StartAction = (room =>
                {
                    // Relies on the previous room's StartAction having already added and
                    // positioned the portcullis. Update activates rooms in list order, so that
                    // happens first.
                    Portcullis.Instance.Lower();
                }),
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                Width = 1440,
                SpawnCollections = new List<SpawnCollection>
                {
                    new TreeOnlyCollection()
                }
            });

            // Captures the start x of the rainy courtyard that follows.
            MidPointPosition = currentRoomStart;

            // Starts rain only if it is not already running, then sets its strength to 1 with a
            // second argument of 0. The garden start later passes 0 strength with 720.
            AddRoom(new StandardRoom
            {
                StartAction = (room => { if (!KungFuGame.Instance.Rain.Running) KungFuGame.Instance.StartRain(); KungFuGame.Instance.ChangeRainStrength(1f, 0); }),
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                Width = 960,
                SpawnCollections = new List<SpawnCollection>
                {
                    new TreeOnlyCollection()
                }
            });

            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                SpawnCollections = new List<SpawnCollection>
                {
                    new TreeOnlyCollection(),
                    new InfrequentCollection
                    {
                        SpawnPools = new RoomPoolBucket()
                            .Add(OxCart.Pool, 2)
                            .AddMediumEnemy()
                    }
                }
            });

            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                SpawnCollections = new List<SpawnCollection>
                {
                    new TreeOnlyCollection(),
                    new MediumSpacedCollection
                    {
                        SpawnPools = new RoomPoolBucket()
                            .Add(OxCart.Pool, 2)
                            .AddHardEnemy()
                    }
                }
            });

            // Lowers the rain strength to 0 with 720 as the second argument. StopRain is called
            // two rooms later.
            AddRoom(new StandardRoom
            {
                StartAction = (room => { KungFuGame.Instance.ChangeRainStrength(0f, 720); }),
                BackdropImage = PixGame.Instance.GetImage("BackdropGardenStart"),
                Width = 480,
                FixedEntities = new List<FixedRoomEntity>
                {
                    new FixedRoomEntity 
                    {
                        // Gate 30 pixels into the 480-wide garden start. The garden end places its
                        // own gate at 175.
                        Pool = GardenGate.Pool,
                        XOffset = 30
                    }
                }
            });

            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropGardenMid"),
                SpawnCollections = new List<SpawnCollection>
                {
                    new GardenDecorationCollection(),
                    new MediumSpacedCollection
                    {
                        SpawnPools = new RoomPoolBucket()
                            .Add(OxCart.Pool, 2)
                            .AddHardEnemy()
                    }
                },
                FixedEntities = new List<FixedRoomEntity>
                {
                    new FixedRoomEntity
                    {
                        // (15 / 2) * 96 * 5 truncates 7.5 to 7, so this is 3360. That is 240
                        // pixels left of the centre of the default 7200-wide room.
                        Pool = GardenPagoda.Pool,
                        XOffset = (DefaultRoomSize / 2) * 96 * 5
                    }
                }
            });

            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropGardenEnd"),
                Width = 480,
                FixedEntities = new List<FixedRoomEntity>
                {
                    new FixedRoomEntity 
                    {
                        Pool = GardenGate.Pool,
                        XOffset = 175
                    }
                }
            });

            // Stops the rain that the rainy courtyard started.
            AddRoom(new StandardRoom
            {
                StartAction = (room => { KungFuGame.Instance.StopRain(); }),
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                BackdropEndImage = PixGame.Instance.GetImage("BackdropInteriorStart"),
                Width = 960,
                SpawnCollections = new List<SpawnCollection>
                {
                    new TreeCloudCollection()
                }
            });

            // 1440-wide plain interior that carries the next checkpoint.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("Backdrop"),
                Width = 1440
            });

            // Attaches to the 1440-wide room just added.
            AddCheckpoint();

            // Captures the start x of the second kitchen room.
            DebugPosition = currentRoomStart;

            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropKitchen"),
                SpawnCollections = new List<SpawnCollection> 
                {
                    new SpacedSpawnCollection 
                    { 
                        // Same shelf spacing as the first kitchen. The enemy pool now holds
                        // EnemyChefSake.
                        PoolBucket = new RoomPoolBucket().Add(KitchenShelf.Pool, 1), 
                        StartX = 150, 
                        SpawnInterval = 480, 
                        YOffset = 200,
                        DeltaY = 25,
                        SpawnBucket = new BoolBucket(PixGame.Random), 
                    },
                    new MediumSpacedCollection
                        {
                            SpawnPools = new RoomPoolBucket()
                                .Add(TableKitchen.Pool, 2)
                                .Add(HangingTuna.Pool, 1)
                                .Add(EnemyChefSake.Pool, 1),
                        } 
                }
            });

            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("Backdrop"),
                SpawnCollections = new List<SpawnCollection>
                {
                    new CenterSpacedSpawnCollection("WallHanging") 
                    { 
                        // Wall hangings chosen by a BoolBucket, with an offset of 195 on Y.
                        PoolBucket = new RoomPoolBucket().Add(WallHanging.Pool, 1),
                        YOffset = 195,
                        SpawnBucket = new BoolBucket(PixGame.Random), 
                    },
                    new CloselySpacedCollection
                    {
                        SpawnPools = new RoomPoolBucket()
                            .AddHardEnemy()
                            .Add(EnemyPolearm.Pool, 3)
                            .Add(TableFood.Pool, 4)
                            .Add(UnbreakableCrate.Pool, 1)
                            .Add(BreakableCrate.Pool, 1)
                    }
                }
            });

            // First dungeon room, 1920 wide, that starts with the from-green image and places
            // torches.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropDungeon"),
                BackdropStartImage = PixGame.Instance.GetImage("BackdropFromGreen"),
                Width = 1920,
                SpawnCollections = new List<SpawnCollection>
                {
                    new SpacedSpawnCollection 
                    { 
                        // This bucket holds a single entry, true, with weight 1. The wall-hanging
                        // collections use a BoolBucket instead.
                        SpawnBucket = new RandomBucket<bool>(PixGame.Random).Add(true, 1), 
                        PoolBucket = new RoomPoolBucket().Add(Torch.Pool, 1),
                        StartX = 600,
                        SpawnInterval = 480
                    }
                }
            });

            // Attaches to the 1920-wide dungeon room, not to the spike room that follows.
            AddCheckpoint();

            // Spike dungeon of the default width. It shows a quip when it activates and ends with
            // the to-green image.
            AddRoom(new StandardRoom
            {
                StartAction = (room => KungFuGame.Instance.Quip("This doesn't look good...")),
                BackdropImage = PixGame.Instance.GetImage("BackdropDungeon"),
                BackdropEndImage = PixGame.Instance.GetImage("BackdropToGreen"),
                SpawnCollections = new List<SpawnCollection>
                {
                    new SpikeSpawnCollection(),
                    new SpacedSpawnCollection 
                    { 
                        SpawnBucket = new RandomBucket<bool>(PixGame.Random).Add(true, 1), 
                        PoolBucket = new RoomPoolBucket().Add(Torch.Pool, 1),
                        StartX = 600,
                        SpawnInterval = 480
                    }
                }
            });

            // 15 * 480 = 7200, the same value the constructor already gives. It is spelled out
            // here explicitly.
            AddRoom(new CrateRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropLatticed"),
                Width = DefaultRoomSize * 480
            });

            // 2400-wide latticed room whose pool holds super-hard enemies and cracked jars.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropLatticed"),
                Width = 2400,
                SpawnCollections = new List<SpawnCollection>
                {
                    new MediumSpacedCollection
                    {
                        // Pool of super-hard enemies plus cracked jars, each jar entry weighted 1.
                        SpawnPools = new RoomPoolBucket()
                            .AddSuperHardEnemy()
                            .Add(LargeJarCracked.Pool, 1)
                    }
                }
            });

            // Courtyard that starts with the interior-end image and ends with the blue
            // interior-start image.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                BackdropStartImage = PixGame.Instance.GetImage("BackdropInteriorEnd"),
                BackdropEndImage = PixGame.Instance.GetImage("BackdropInteriorStartBlue"),
                SpawnCollections = new List<SpawnCollection>
                {
                    new TreeCloudCollection(),
                    new InfrequentCollection
                    {
                        SpawnPools = new RoomPoolBucket()
                            .Add(OxCart.Pool, 2)
                            .AddSuperHardEnemy()
                    } 
                }
            });

            // Attaches to that courtyard.
            AddCheckpoint();

            // 3360 is 7 * 480, the same width as the two rooms that follow.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropBlue"),
                Width = 3360,
                SpawnCollections = new List<SpawnCollection>
                {
                    new CloselySpacedCollection
                    {
                        SpawnPools = new RoomPoolBucket()
                            .AddHardEnemy()
                            .Add(EnemyPolearm.Pool, 3)
                            .Add(TableFood.Pool, 4)
                            .Add(UnbreakableCrate.Pool, 1)
                            .Add(BreakableCrate.Pool, 1)
                    }
                }
            });

            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropPink"),
                Width = 3360,
                SpawnCollections = new List<SpawnCollection>
                {
                    new CenterSpacedSpawnCollection("LanternRed") 
                        { 
                            // Red lanterns again, with an offset of 175 on Y and no SpawnBucket
                            // set.
                            PoolBucket = new RoomPoolBucket().Add(LanternRed.Pool, 1),
                            YOffset = 175,
                        },
                    new CloselySpacedCollection
                    {
                        SpawnPools = new RoomPoolBucket()
                            .Add(EnemySumo.Pool, 4)
                            .Add(TableFoodNoChandalier.Pool, 3)
                            .Add(UnbreakableCrate.Pool, 1)
                            .Add(BreakableCrate.Pool, 1)
                    }
                }
            });

            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("Backdrop"),
                Width = 3360,
                SpawnCollections = new List<SpawnCollection>
                {
                    new CloselySpacedCollection
                    {
                        SpawnPools = new RoomPoolBucket()
                            .AddHardEnemy()
                            .Add(EnemyPolearm.Pool, 3)
                            .Add(TableFood.Pool, 4)
                            .Add(UnbreakableCrate.Pool, 1)
                            .Add(BreakableCrate.Pool, 1)
                    }
                }
            });

            // Repeats the first dungeon room: 1920 wide, torches, starting with the from-green
            // image.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropDungeon"),
                BackdropStartImage = PixGame.Instance.GetImage("BackdropFromGreen"),
                Width = 1920,
                SpawnCollections = new List<SpawnCollection>
                {
                    new SpacedSpawnCollection 
                    { 
                        // Torch bucket with a single entry, true, as in the earlier dungeon rooms.
                        SpawnBucket = new RandomBucket<bool>(PixGame.Random).Add(true, 1), 
                        PoolBucket = new RoomPoolBucket().Add(Torch.Pool, 1),
                        StartX = 600,
                        SpawnInterval = 480
                    }
                }
            });

            // Attaches to that 1920-wide dungeon room.
            AddCheckpoint();

            // Second spike dungeon, with no quip this time.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropDungeon"),
                BackdropEndImage = PixGame.Instance.GetImage("BackdropToGreen"),
                SpawnCollections = new List<SpawnCollection>
                {
                    new SpikeSpawnCollection(),
                    new SpacedSpawnCollection 
                    { 
                        SpawnBucket = new RandomBucket<bool>(PixGame.Random).Add(true, 1), 
                        PoolBucket = new RoomPoolBucket().Add(Torch.Pool, 1),
                        StartX = 600,
                        SpawnInterval = 480
                    }
                }
            });

            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("Backdrop"),
                SpawnCollections = new List<SpawnCollection>
                {
                    new CloselySpacedCollection
                    {
                        // Pool of hard enemies, with polearms weighted 3 and food tables weighted
                        // 4.
                        SpawnPools = new RoomPoolBucket()
                            .AddHardEnemy()
                            .Add(EnemyPolearm.Pool, 3)
                            .Add(TableFood.Pool, 4)
                            .Add(UnbreakableCrate.Pool, 1)
                            .Add(BreakableCrate.Pool, 1)
                    }
                }
            });

            // Crate room of the same 7200 width as the earlier one.
            AddRoom(new CrateRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropLatticed"),
                Width = DefaultRoomSize * 480
            });

            // Attaches to the crate room just added.
            AddCheckpoint();

            // 2400-wide latticed room whose pool holds only polearm enemies and cracked jars.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropLatticed"),
                Width = 2400,
                SpawnCollections = new List<SpawnCollection>
                {
                    new CloselySpacedCollection
                    {
                        // Polearms weighted 2 against cracked jars weighted 1.
                        SpawnPools = new RoomPoolBucket()
                            .Add(EnemyPolearm.Pool, 2)
                            .Add(LargeJarCracked.Pool, 1)
                    }
                }
            });

            // Third crate room. It shows a quip when it activates.
            AddRoom(new CrateRoom
            {
                StartAction = (room => KungFuGame.Instance.Quip("Enough crates already!!")),
                BackdropImage = PixGame.Instance.GetImage("BackdropLatticed"),
                Width = DefaultRoomSize * 480
            });

            // Courtyard placed between the crate rooms and the rafter section.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                BackdropStartImage = PixGame.Instance.GetImage("BackdropInteriorEnd"),
                BackdropEndImage = PixGame.Instance.GetImage("BackdropInteriorStartBlue"),
                SpawnCollections = new List<SpawnCollection>
                {
                    new RandomSpawnCollection
                    {
                        SpawnDeltaBase = 500,
                        SpawnDeltaVariance = 250,
                        SpawnPools = new RoomPoolBucket()
                            .Add(CherryTree.Pool, 2)
                            .Add(Cloud.Pool, 2)
                            .Add(StoneLantern.Pool, 2)
                    },
                    new MediumSpacedCollection
                        {
                            SpawnPools = new RoomPoolBucket()
                                .Add(OxCart.Pool, 1)
                                .AddHardEnemy()
                        }
                }
            });

            // With a base of 200, the staircase's first crate sits at 1000. Each next piece is 5 *
            // 9 = 45 pixels further right: four single, four double and four triple crates end at
            // 1495, and the fire at 5 * 308 = 1540.
            crateRunStart = 200;

            // 1920-wide rafter room with a grabbable ceiling at offset 175, holding the fixed
            // crate staircase.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropRafter"),
                Width = 1920,
                CeilingIsGrabbable = true,
                CeilingOffset = 175,
                FixedEntities = new List<FixedRoomEntity>
                {
                    new FixedRoomEntity 
                    {
                        Pool = FountainStatue.Pool,
                        XOffset = 25
                    },
                    new FixedRoomEntity 
                    {
                        Pool = UnbreakableCrate.Pool,
                        XOffset = 5 * crateRunStart
                    },
                    new FixedRoomEntity 
                    {
                        Pool = UnbreakableCrate.Pool,
                        XOffset = 5 * (crateRunStart + 9)
                    },
                    new FixedRoomEntity 
                    {
                        Pool = UnbreakableCrate.Pool,
                        XOffset = 5 * (crateRunStart + 18)
                    },
                    new FixedRoomEntity 
                    {
                        Pool = UnbreakableCrate.Pool,
                        XOffset = 5 * (crateRunStart + 27)
                    },
                    new FixedRoomEntity 
                    {
                        Pool = UnbreakableCrates2.Pool,
                        XOffset = 5 * (crateRunStart + 36)
                    },
                    new FixedRoomEntity 
                    {
                        Pool = UnbreakableCrates2.Pool,
                        XOffset = 5 * (crateRunStart + 45)
                    },
                    new FixedRoomEntity 
                    {
                        Pool = UnbreakableCrates2.Pool,
                        XOffset = 5 * (crateRunStart + 54)
                    },
                    new FixedRoomEntity 
                    {
                        Pool = UnbreakableCrates2.Pool,
                        XOffset = 5 * (crateRunStart + 63)
                    },
                    new FixedRoomEntity 
                    {
                        Pool = UnbreakableCrates3.Pool,
                        XOffset = 5 * (crateRunStart + 72)
                    },
                    new FixedRoomEntity 
                    {
                        Pool = UnbreakableCrates3.Pool,
                        XOffset = 5 * (crateRunStart + 81)
                    },
                    new FixedRoomEntity 
                    {
                        Pool = UnbreakableCrates3.Pool,
                        XOffset = 5 * (crateRunStart + 90)
                    },
                    new FixedRoomEntity 
                    {
                        Pool = UnbreakableCrates3.Pool,
                        XOffset = 5 * (crateRunStart + 99)
                    },
                    new FixedRoomEntity 
                    {
                        Pool = Fire.Pool,
                        XOffset = 5 * (crateRunStart + 108),
                        Y = 120
                    }
                }
            });

            // Attaches to the rafter room, at 25 pixels.
            AddCheckpoint();

            // Default-width rafter room with a grabbable ceiling, hand-over-hand enemies and
            // random jars and crates.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropRafter"),
                CeilingIsGrabbable = true,
                CeilingOffset = 175,
                SpawnCollections = new List<SpawnCollection>
                {
                    new MediumSpacedCollection
                    {
                        // Pool that holds only the gray hand-over-hand enemy.
                        SpawnPools = new RoomPoolBucket()
                            .Add(HandOverHandEnemyGray.Pool, 1)
                    },
                    new RandomSpawnCollection
                    {
                        SpawnDeltaBase = 250,
                        SpawnDeltaVariance = 500,
                        SpawnPools = new RoomPoolBucket()
                            .Add(LargeJarCracked.Pool, 2)
                            .Add(BreakableCrate.Pool, 1)
                    }
                }
            });

            // Crate room that also sets the rafter ceiling properties and adds its own collection
            // of hand-over-hand enemies.
            AddRoom(new CrateRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropRafter"),
                CeilingIsGrabbable = true,
                CeilingOffset = 175,
                SpawnCollections = new List<SpawnCollection>
                {
                    new MediumSpacedCollection
                    {
                        // Red hand-over-hand enemies weighted 2 against gray weighted 1.
                        SpawnPools = new RoomPoolBucket()
                            .Add(HandOverHandEnemyRed.Pool, 2)
                            .Add(HandOverHandEnemyGray.Pool, 1)
                    }
                }
            });

            // 1920-wide plain room that carries the last checkpoint.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("Backdrop"),
                Width = 1920
            });

            // Attaches to that 1920-wide room.
            AddCheckpoint();

            // Final chase: the villain is re-added and re-initialized with the same steps as the
            // first chase, and only its speech text differs.
            AddRoom(new StandardRoom
            {
                StartAction = (room =>
                {
                    // Same order as the first chase: add the villain, initialize it, then position
                    // it.
                    PixGame.Instance.AddObject(Villain.Instance);
                    Villain.Instance.Initialize();
                    // Placed at the camera's right edge, as in the first chase.
                    Villain.Instance.X = PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth;
                    Villain.Instance.DX = Player.RunSpeed - .35f;
                    Villain.Instance.RunRight();
                    Villain.Instance.AttackEnabled = true;
                    Villain.Instance.SpeechBubble.SpeechText.Text = "This little game ends now!";
                }),
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                BackdropStartImage = PixGame.Instance.GetImage("BackdropInteriorEnd"),
                SpawnCollections = new List<SpawnCollection> 
                { 
                    new TreeCloudCollection()
                }
            });
            // Last room in the campaign list. Its width is the constructor default unless
            // EndGameRoom sets its own.
            AddRoom(new EndGameRoom());
        }

        /// <summary>
        /// Created afresh on each infinite build. UpdateRooms calls AddSegment on it to extend the
        /// level.
        /// </summary>
        private static InfiniteRoomSetup infiniteRoomSetup;

        /// <summary>
        /// Lays down the two fixed opening rooms of infinite mode. Everything after them is
        /// appended by AddSegment while the game runs.
        /// </summary>
        private static void InitializeInfinite()
        {
            // A new setup object is created on each call, so a rebuild gets a fresh generator
            // along with the cleared list.
            infiniteRoomSetup = new InfiniteRoomSetup();

            // Opening room, 2880 wide. Its flags and gate use absolute pixel offsets instead of
            // the campaign's 5 * (...) expressions.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropOutside"),
                BackdropEndImage = PixGame.Instance.GetImage("BackdropFortressEntryBack"),
                BackdropEndFrontImage = PixGame.Instance.GetImage("BackdropFortressEntryFront"),
                Width = 2880,
                SpawnCollections = new List<SpawnCollection> { new TreeCloudCollection() },
                FixedEntities = new List<FixedRoomEntity>
                {
                    new FixedRoomEntity
                    {
                        // Flags 50 pixels apart from 2030 to 2180, alternating between depth .75
                        // with a bottom at 370 and depth .4 with a bottom at 460. The gate follows
                        // at 2230.
                        Pool = Flag.Pool,
                        XOffset = 2030,
                        Y = 370 - PixGame.Instance.GetImage("Flag").Height,
                        Depth = .75f
                    },
                    new FixedRoomEntity
                    {
                        Pool = Flag.Pool,
                        XOffset = 2080,
                        Y = 460 - PixGame.Instance.GetImage("Flag").Height,
                        Depth = .4f
                    },
                    new FixedRoomEntity
                    {
                        Pool = Flag.Pool,
                        XOffset = 2130,
                        Y = 370 - PixGame.Instance.GetImage("Flag").Height,
                        Depth = .75f
                    },
                    new FixedRoomEntity
                    {
                        Pool = Flag.Pool,
                        XOffset = 2180,
                        Y = 460 - PixGame.Instance.GetImage("Flag").Height,
                        Depth = .4f
                    },
                    new FixedRoomEntity
                    {
                        Pool = GardenGate.Pool,
                        XOffset = 2230
                    }
                },
            });

            // Default-width courtyard of easy enemies. It is the last room placed here before
            // segments take over.
            AddRoom(new StandardRoom
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                BackdropEndImage = PixGame.Instance.GetImage("BackdropInteriorStart"),
                SpawnCollections = new List<SpawnCollection> 
                { 
                    new TreeCloudCollection(),
                    new InfrequentCollection
                    {
                        SpawnPools = new RoomPoolBucket()
                            .Add(OxCart.Pool, 2)
                            .AddEasyEnemy()
                    } 
                },
            });
        }

        /// <summary>
        /// Places a room at the cursor and moves the cursor past it. Width is read before
        /// Initialize, so it must already be set, usually through an object initializer.
        /// </summary>
        public static void AddRoom(Room room)
        {
            // StartX has to be set before Initialize, because Initialize positions the backdrops
            // from startX and width.
            room.StartX = currentRoomStart;
            Rooms.Add(room);
            // Example: a 960-wide room added at 1440 leaves the cursor at 2400 for the next room.
            currentRoomStart += room.Width;
            room.Initialize();
        }

        /// <summary>
        /// Default checkpoint, 25 pixels into the most recently added room.
        /// </summary>
        private static void AddCheckpoint()
        {
            AddCheckpoint(25);
        }

        /// <summary>
        /// Adds a fountain statue to the last room in the list, so it must be called after that
        /// room's AddRoom and before the next. The offset is relative to the room's start.
        /// </summary>
        private static void AddCheckpoint(int offset)
        {
            // Uses "as", so the last room is read as a StandardRoom. Its FixedEntities list must
            // exist for the Add below.
            StandardRoom room = Rooms[Rooms.Count - 1] as StandardRoom;
            room.FixedEntities.Add(new FixedRoomEntity
            {
                Pool = FountainStatue.Pool,
                XOffset = offset
            });
            // In infinite mode no marker is added. In the campaign the marker uses the world x: a
            // checkpoint 300 pixels into a room at 9600 gives 9900.
            if(!IsInfinite)
                KungFuGame.Instance.MiniMap.AddCheckpoint(room.StartX + offset);
        }

        /// <summary>
        /// Returns the level to its starting state. Infinite mode rebuilds from scratch because
        /// earlier rooms were pruned and segments were appended.
        /// </summary>
        public static void ResetRooms()
        {
            if(IsInfinite)
            {
                InitalizeRooms();
                return;
            }
            // In the campaign, Initialize clears active, visible and ended on each room, so every
            // StartAction fires again when its room is reached.
            foreach(Room room in Rooms)
                room.Initialize();
        }

        /// <summary>
        /// Runs every frame. It updates each room in list order, tracks which room holds the player
        /// and, in infinite mode, prunes finished rooms and extends the level.
        /// </summary>
        public static void UpdateRooms()
        {
            foreach(Room room in Rooms)
            {
                room.Update();
                // Both edges are inclusive, so a player exactly on a shared boundary belongs to
                // both rooms. The later room wins because it is assigned last.
                if(room.StartX <= KungFuGame.Instance.Player.X && room.StartX + room.Width >= KungFuGame.Instance.Player.X)
                    CurrentRoom = room;
                // Rooms are collected for removal instead of removed here, because changing a List
                // while a foreach walks it throws InvalidOperationException.
                if(IsInfinite && room.Ended && !room.visible)
                    toDelete.Add(room);
            }
            if(IsInfinite)
            {
                // A room is removed only once Update has ended it and Draw has cleared visible,
                // which happens when the camera's left edge has passed its right edge.
                foreach(Room room in toDelete)
                    Rooms.Remove(room);
                // The scratch list is static and reused, so it has to be emptied after each prune.
                toDelete.Clear();
                // Adds at most one segment per frame, and only when the last room's right edge is
                // left of the camera's right edge. Because Count is checked first, an empty list
                // adds nothing.
                if(Rooms.Count > 0 && Rooms[Rooms.Count - 1].StartX + Rooms[Rooms.Count - 1].Width < PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth)
                    infiniteRoomSetup.AddSegment();
            }
        }

        /// <summary>
        /// Draws rooms in list order. Each room returns early when it is not visible.
        /// </summary>
        public static void DrawRooms()
        {
            foreach(Room room in Rooms)
                room.Draw();
        }

        /// <summary>
        /// Static scratch list shared by every UpdateRooms call. It is empty between calls.
        /// </summary>
        private static List<Room> toDelete = new List<Room>();

        /// <summary>
        /// Left edge of the room in world x. It is assigned by AddRoom and read by Initialize,
        /// Update and Draw.
        /// </summary>
        protected int startX;
        protected int width;
        /// <summary>
        /// True from the frame the camera first overlaps the room until the end trigger fires.
        /// </summary>
        protected bool active;
        /// <summary>
        /// Once set, only Initialize clears it. Until then Update returns immediately, so
        /// StartAction cannot fire twice.
        /// </summary>
        private bool ended;
        /// <summary>
        /// Set on activation and cleared by Draw once the camera has passed the room. Draw skips
        /// the room while it is false.
        /// </summary>
        protected bool visible;

        /// <summary>
        /// Read-only view of ended. UpdateRooms uses it to decide which rooms to prune.
        /// </summary>
        protected bool Ended { get { return ended; } }

        private RoomStartAction startAction;

        /// <summary>
        /// Invoked with this room as its argument, at most once per Initialize, at the moment the
        /// room activates.
        /// </summary>
        public RoomStartAction StartAction { get { return startAction; } set { startAction = value; } }

        /// <summary>
        /// Main backdrop. Initialize and Draw use it without a null check, so every room that
        /// reaches them must have set BackdropImage.
        /// </summary>
        private PixDrawable backdrop;

        public PixImage BackdropImage
        {
            get { return backdrop.Image; }
            // Each assignment builds a new drawable at Y -10 and depth .9. Its X and source
            // rectangle are only filled in later by Initialize.
            set { backdrop = new PixDrawable { Y = -10, Image = value, Depth = .9f }; }
        }

        /// <summary>
        /// Optional image aligned to the room's right end. When it is null it is skipped in
        /// Initialize and Draw.
        /// </summary>
        private PixDrawable backdropEnd;

        public PixImage BackdropEndImage
        {
            get { return backdropEnd == null ? null : backdropEnd.Image; }
            // Depth .89, close to the main backdrop's .9. The front variants use .10.
            set { backdropEnd = new PixDrawable { Y = -10, Image = value, Depth = .89f }; }
        }

        /// <summary>
        /// Optional front-layer image at the room's right end, placed like backdropEnd but at depth
        /// .10.
        /// </summary>
        private PixDrawable backdropEndFront;

        public PixImage BackdropEndFrontImage
        {
            get { return backdropEndFront == null ? null : backdropEndFront.Image; }
            // Front layer at depth .10, the same right-end placement as backdropEnd.
            set { backdropEndFront = new PixDrawable { Y = -10, Image = value, Depth = .10f }; }
        }

        /// <summary>
        /// Optional image aligned to the room's left edge at startX.
        /// </summary>
        private PixDrawable backdropStart;

        public PixImage BackdropStartImage
        {
            get { return backdropStart == null ? null : backdropStart.Image; }
            // Same depth as the end image, but placed at the room's start by Initialize.
            set { backdropStart = new PixDrawable { Y = -10, Image = value, Depth = .89f }; }
        }

        private PixDrawable backdropStartFront;

        /// <summary>
        /// Front-layer counterpart of the start image, at depth .10. None of the rooms built here
        /// set it.
        /// </summary>
        public PixImage BackdropStartFrontImage
        {
            get { return backdropStartFront == null ? null : backdropStartFront.Image; }
            set { backdropStartFront = new PixDrawable { Y = -10, Image = value, Depth = .10f }; }
        }

        /// <summary>
        /// When it is set, it replaces the shared sky backdrop's image as the room activates. When
        /// it is null, the sky is left as it is.
        /// </summary>
        private PixImage skyImage;

        public PixImage SkyImage { get { return skyImage; } set { skyImage = value; } }

        /// <summary>
        /// Assigned by AddRoom from the cursor.
        /// </summary>
        public int StartX { get { return startX; } set { startX = value; } }

        /// <summary>
        /// Read by AddRoom to advance the cursor, so changing it after the room is added leaves the
        /// next room's start unchanged.
        /// </summary>
        public int Width { get { return width; } set { width = value; } }

        private int ceilingOffset;
        /// <summary>
        /// Stored here only. The rafter rooms set it to 175.
        /// </summary>
        public int CeilingOffset { get { return ceilingOffset; } set { ceilingOffset = value; } }

        private bool ceilingIsGrabbable;
        /// <summary>
        /// Stored here only. The rafter rooms set it to true.
        /// </summary>
        public bool CeilingIsGrabbable { get { return ceilingIsGrabbable; } set { ceilingIsGrabbable = value; } }

        /// <summary>
        /// Gives every room a default width of 7200. An object initializer's Width runs after this
        /// constructor and overrides it.
        /// </summary>
        public Room()
        {
            this.Width = DefaultRoomSize * 480;
        }

        /// <summary>
        /// Positions the backdrops from startX and width and resets the activation state. AddRoom
        /// calls it after setting StartX, and ResetRooms calls it again in the campaign.
        /// </summary>
        public virtual void Initialize()
        {
            this.backdrop.X = this.startX;
            // Uses a source rectangle as wide as the room and as tall as the backdrop, starting at
            // the image's top-left.
            this.backdrop.SrcRectangle = new Rectangle(0, 0, this.width, (int)this.backdrop.Height);
            if(this.backdropEnd != null)
                this.backdropEnd.X = this.startX + this.width - this.backdropEnd.Width;
            if(this.backdropEndFront != null)
                this.backdropEndFront.X = this.startX + this.width - this.backdropEndFront.Width;
            if(this.backdropStart != null)
                this.backdropStart.X = this.startX;
            if(this.backdropStartFront != null)
                this.backdropStartFront.X = this.startX;
            // Clearing all three flags lets the room activate and run its StartAction again after
            // a reset.
            this.active = false;
            this.visible = false;
            this.ended = false;
        }

        /// <summary>
        /// Per-frame state machine: it waits until the camera reaches the room, activates once,
        /// then ends as the camera nears the room's far edge.
        /// </summary>
        public virtual void Update()
        {
            if(this.ended)
                return;

            if(!this.active)
            {
                // Overlap test: the camera's right edge has reached startX and its left edge is
                // not yet past the room's end. With a 800-pixel screen, a room at 9600 activates
                // once CameraX reaches 8800.
                if(PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth >= this.startX && 
                    !(PixGame.Instance.CameraX > this.startX + this.Width))
                {
                    // Runs before active and visible are set, so a StartAction still sees this
                    // room's flags as they were before activation.
                    if(StartAction != null)
                        StartAction(this);
                    this.active = true;
                    this.visible = true;
                    if(this.skyImage != null)
                        KungFuGame.Instance.SkyBackdrop.Image = this.skyImage;
                }
                else
                {
                    // A room the camera has not reached returns here and never gets to the end
                    // test below.
                    return;
                }
            }

            // Ends once the camera's right edge passes 200 pixels before the room's end. For a
            // room spanning 9600 to 16800 that is beyond 16600. A room can activate and end in the
            // same call if the camera is already that far in.
            if(this.active && PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth > this.startX + this.Width - 200)
            {
                this.active = false;
                this.ended = true;
            }
        }

        /// <summary>
        /// Draws the room's backdrops while it is visible. It clears visible for good once the
        /// camera has passed the room.
        /// </summary>
        public virtual void Draw()
        {
            if(!this.visible)
                return;

            // Compares the camera's left edge with the room's right edge. Update cannot set
            // visible again afterwards because the room has already ended.
            if(PixGame.Instance.CameraX > this.startX + this.Width)
            {
                this.visible = false;
                return;
            }

            // Draw order is the main backdrop, then end, end front, start and start front. Each
            // optional one is drawn only when it has been set.
            this.backdrop.Draw();
            if(this.backdropEnd != null)
                this.backdropEnd.Draw();
            if(this.backdropEndFront != null)
                this.backdropEndFront.Draw();
            if(this.backdropStart != null)
                this.backdropStart.Draw();
            if(this.backdropStartFront != null)
                this.backdropStartFront.Draw();
        }
    }
}
