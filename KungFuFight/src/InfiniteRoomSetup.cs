/*
 * Builds the rooms for the endless stage once, in the constructor, then appends them to the stage
 * one segment per AddSegment call. Segments alternate between interior and courtyard, starting
 * with an interior because interior begins true. An interior segment is an empty 960-wide start
 * room, one or more rooms drawn from interiorBucket and a matching end room. A courtyard segment
 * is a 480-wide start room, one room from courtyardBucket and a 480-wide end room. The same Room
 * objects are passed to Room.AddRoom each time they are picked.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// Describes how to continuously build segments for the
    /// infinitely scrolling stage.
    /// </summary>
    public class InfiniteRoomSetup
    {
        /// <summary>
        /// Rooms per interior segment are interiorSizeBase + Random.Next(interiorSizeDelta); if
        /// Next(n) yields 0 to n-1, as System.Random does, that is 1 or 2 rooms.
        /// </summary>
        private const int interiorSizeBase = 1;
        private const int interiorSizeDelta = 2;

        /// <summary>
        /// Interior framing rooms have a fixed width and no spawn collections, so they leave an
        /// empty stretch before and after the randomly chosen interior rooms.
        /// </summary>
        private Room interiorStart;
        private Room interiorEnd;
        private RandomBucket<Room> interiorBucket;

        /// <summary>
        /// Courtyard framing rooms carry the transition art between interior and courtyard: the
        /// start room's BackdropStartImage and the end room's BackdropEndImage.
        /// StandardRoom.Initialize folds the widths of these images into its spawn bounds.
        /// </summary>
        private Room courtyardStart;
        private Room courtyardEnd;
        private RandomBucket<Room> courtyardBucket;

        /// <summary>
        /// Which kind of segment the next AddSegment call builds; flipped at the end of every call.
        /// </summary>
        private bool interior = true;

        public InfiniteRoomSetup()
        {
            interiorStart = new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("Backdrop"),
                Width = 960
            };

            interiorEnd = new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("Backdrop"),
                Width = 960
            };

            // Eight interior rooms follow, all added with the same weight of 1, among them two
            // kitchen rooms and one CrateRoom.
            interiorBucket = new RandomBucket<Room>(PixGame.Random);

            interiorBucket.Add(new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("Backdrop"),
                SpawnCollections = new List<SpawnCollection>()
                {
                    new CenterSpacedSpawnCollection("WallHanging")
                    {
                        // A single pool, so every spawn from this collection is a WallHanging,
                        // placed at YOffset 195.
                        PoolBucket = new RoomPoolBucket().Add(WallHanging.Pool, 1),
                        YOffset = 195,
                        SpawnBucket = new BoolBucket(PixGame.Random),
                    },
                    new MediumSpacedCollection()
                    {
                        SpawnPools = new RoomPoolBucket().AddEasyEnemy().Add(BreakableCrate.Pool, 1).Add(UnbreakableCrate.Pool, 1),
                    },
                }
            }, 1);

            // The two kitchen rooms differ only in their chef enemy pool, EnemyChefSake here and
            // EnemyChefCleaver in the next entry, so the kitchen backdrop comes up for two of the
            // eight entries.
            interiorBucket.Add(new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropKitchen"),
                SpawnCollections = new List<SpawnCollection>()
                {
                    new SpacedSpawnCollection()
                    {
                        // Kitchen shelves come only from this separate collection, with its own
                        // StartX, interval and Y settings, rather than from the medium-spaced pool
                        // below.
                        PoolBucket = new RoomPoolBucket().Add(KitchenShelf.Pool, 1),
                        StartX = 150,
                        SpawnInterval = 480,
                        YOffset = 200,
                        DeltaY = 25,
                        SpawnBucket = new BoolBucket(PixGame.Random),
                    },
                    new MediumSpacedCollection()
                    {
                        SpawnPools = new RoomPoolBucket().Add(TableKitchen.Pool, 2).Add(HangingTuna.Pool, 1).Add(EnemyChefSake.Pool, 1),
                    },
                }
            }, 1);

            interiorBucket.Add(new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropKitchen"),
                SpawnCollections = new List<SpawnCollection>()
                {
                    new SpacedSpawnCollection()
                    {
                        PoolBucket = new RoomPoolBucket().Add(KitchenShelf.Pool, 1),
                        StartX = 150,
                        SpawnInterval = 480,
                        YOffset = 200,
                        DeltaY = 25,
                        SpawnBucket = new BoolBucket(PixGame.Random),
                    },
                    new MediumSpacedCollection()
                    {
                        SpawnPools = new RoomPoolBucket().Add(TableKitchen.Pool, 2).Add(HangingTuna.Pool, 1).Add(EnemyChefCleaver.Pool, 1),
                    },
                }
            }, 1);

            interiorBucket.Add(new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropPink"),
                SpawnCollections = new List<SpawnCollection>()
                {
                    new MediumSpacedCollection()
                    {
                        // The pink room mixes hard enemies with jars, crates and tables in one
                        // medium-spaced collection and has no decoration collection.
                        SpawnPools = new RoomPoolBucket().AddHardEnemy().Add(LargeJarCracked.Pool, 2).Add(BreakableCrate.Pool, 1).Add(TableFoodNoChandalier.Pool, 2),
                    },
                }
            }, 1);

            interiorBucket.Add(new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropBlue"),
                SpawnCollections = new List<SpawnCollection>()
                {
                    new CenterSpacedSpawnCollection("LanternRed")
                    {
                        // Red lanterns hang at YOffset 175; unlike the wall-hanging and shelf
                        // collections above, this one sets no SpawnBucket.
                        PoolBucket = new RoomPoolBucket().Add(LanternRed.Pool, 1),
                        YOffset = 175,
                    },
                    new MediumSpacedCollection()
                    {
                        SpawnPools = new RoomPoolBucket().AddEasyEnemy().Add(EnemyPolearm.Pool, 3).Add(TableFoodNoChandalier.Pool, 2).Add(UnbreakableCrate.Pool, 1).Add(BreakableCrate.Pool, 1),
                    },
                }
            }, 1);

            // CrateRoom gets no spawn collections here; its crates come from its own Update, which
            // runs after StandardRoom's.
            interiorBucket.Add(new CrateRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropLatticed"),
            }, 1);

            // Uses CloselySpacedCollection instead of the MediumSpacedCollection that the other
            // interior rooms use, and TableFood rather than TableFoodNoChandalier.
            interiorBucket.Add(new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("Backdrop"),
                SpawnCollections = new List<SpawnCollection>()
                {
                    new CloselySpacedCollection()
                    {
                        SpawnPools = new RoomPoolBucket().AddHardEnemy().Add(EnemyPolearm.Pool, 3).Add(TableFood.Pool, 4).Add(UnbreakableCrate.Pool, 1).Add(BreakableCrate.Pool, 1),
                    },
                }
            }, 1);

            // No enemy helper is added, so EnemySumo is the only enemy pool named in this room,
            // alongside tables and crates.
            interiorBucket.Add(new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropBlue"),
                SpawnCollections = new List<SpawnCollection>()
                {
                    new MediumSpacedCollection()
                    {
                        SpawnPools = new RoomPoolBucket().Add(EnemySumo.Pool, 4).Add(TableFood.Pool, 3).Add(UnbreakableCrate.Pool, 1).Add(BreakableCrate.Pool, 1),
                    },
                }
            }, 1);

            courtyardStart = new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                BackdropStartImage = PixGame.Instance.GetImage("BackdropInteriorEnd"),
                Width = 480
            };

            courtyardEnd = new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                BackdropEndImage = PixGame.Instance.GetImage("BackdropInteriorStart"),
                Width = 480
            };


            // Five courtyard rooms follow; the first four share backdrop, trees and ox carts and
            // differ only in the enemy difficulty helper added: Easy, Medium, Hard or SuperHard.
            courtyardBucket = new RandomBucket<Room>(PixGame.Random);

            courtyardBucket.Add(new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                SpawnCollections = new List<SpawnCollection>()
                {
                    new TreeCloudCollection(),
                    new InfrequentCollection()
                    {
                        SpawnPools = new RoomPoolBucket().Add(OxCart.Pool, 2).AddEasyEnemy(),
                    },
                }
            }, 1);

            courtyardBucket.Add(new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                SpawnCollections = new List<SpawnCollection>()
                {
                    new TreeCloudCollection(),
                    new InfrequentCollection()
                    {
                        SpawnPools = new RoomPoolBucket().Add(OxCart.Pool, 2).AddMediumEnemy(),
                    },
                }
            }, 1);

            courtyardBucket.Add(new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                SpawnCollections = new List<SpawnCollection>()
                {
                    new TreeCloudCollection(),
                    new InfrequentCollection()
                    {
                        SpawnPools = new RoomPoolBucket().Add(OxCart.Pool, 2).AddHardEnemy(),
                    },
                }
            }, 1);

            courtyardBucket.Add(new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                SpawnCollections = new List<SpawnCollection>()
                {
                    new TreeCloudCollection(),
                    new InfrequentCollection()
                    {
                        SpawnPools = new RoomPoolBucket().Add(OxCart.Pool, 2).AddSuperHardEnemy(),
                    },
                }
            }, 1);

            // The garden room brings its own start and end backdrop images, so their widths narrow
            // its spawn bounds. It also spawns at medium spacing instead of the infrequent spacing
            // of the other courtyard rooms.
            courtyardBucket.Add(new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropGardenMid"),
                BackdropStartImage = PixGame.Instance.GetImage("BackdropGardenStart"),
                BackdropEndImage = PixGame.Instance.GetImage("BackdropGardenEnd"),
                SpawnCollections = new List<SpawnCollection>()
                {
                    new GardenDecorationCollection(),
                    new MediumSpacedCollection()
                    {
                        SpawnPools = new RoomPoolBucket().Add(OxCart.Pool, 1).AddHardEnemy(),
                    },
                }
            }, 1);
        }

        /// <summary>
        /// Appends one segment through Room.AddRoom, in the order start room, body rooms, end room.
        /// </summary>
        public void AddSegment()
        {
            if (interior)
            {
                int numInteriors = interiorSizeBase + PixGame.Random.Next(interiorSizeDelta);
                Room.AddRoom(interiorStart);
                // The bucket is reset when ChooseCount is below the number of rooms about to be
                // drawn. The check runs once, before any of this segment's draws; with ChooseCount
                // 1 and numInteriors 2, the reset happens first and both rooms are drawn after it.
                if (interiorBucket.ChooseCount() < numInteriors)
                {
                    interiorBucket.Reset();
                }
                for (int i = 0; i < numInteriors; i++)
                {
                    Room.AddRoom(interiorBucket.Choose());
                }
                Room.AddRoom(interiorEnd);
            }
            else
            {
                Room.AddRoom(courtyardStart);
                // Courtyards always hold exactly one body room, and courtyardBucket gets no reset
                // check.
                Room.AddRoom(courtyardBucket.Choose());
                Room.AddRoom(courtyardEnd);
            }

            interior = !interior;
        }
    }
}
