/*
 * Room behavior for the scrolling stage. Initialize computes a spawn window from the widths of the
 * room's start and end backdrop images, hands the room to each spawn collection and resets the
 * spawn cursors. Each active Update places fixed entities whose x position has reached the right
 * edge of the screen. It then lets each spawn collection produce at most one entity, keeping
 * collections clear of the last fixed entity and of each other through minSpawnPos. Spawned
 * IRoomObjects are chained through a static link shared by all rooms, so the chain continues
 * across room boundaries. EndGameRoom builds a scripted final chase on this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// A room that spawns its fixed entities and the entities of its
    /// spawn collections as the camera moves through it.
    /// </summary>
    public class StandardRoom : Room
    {
        public List<SpawnCollection> SpawnCollections
        {
            get { return spawnCollections; }
            set { spawnCollections = value; }
        }
        public List<FixedRoomEntity> FixedEntities
        {
            get { return fixedEntities; }
            set { fixedEntities = value; }
        }
        /// <summary>
        /// Initialize overwrites both bounds from startX, width and the backdrop image widths, so
        /// values set through these properties last only until the next Initialize; the stored
        /// values are absolute x positions.
        /// </summary>
        public int StartSpawn
        {
            get { return startSpawn; }
            set { startSpawn = value; }
        }
        public int EndSpawn
        {
            get { return endSpawn; }
            set { endSpawn = value; }
        }
        private List<SpawnCollection> spawnCollections = new List<SpawnCollection>();
        private List<FixedRoomEntity> fixedEntities = new List<FixedRoomEntity>();

        // The last IRoomObject to spawn. This is initialized to null here
        // once, but should *not* be reset in Initialize.
        private static IRoomObject lastObject;

        // The next FixedEntity to spawn.
        private int fixedEntityPos;

        // The farthest to the right that a spawn collection has spawned this room.
        // Ensures that spawn collections don't overlap each other.
        private float minSpawnPos;

        // The offset from startX where starting entities should stop spawning.
        private int startSpawn;

        // The offset from startX where ending entities should start spawning.
        private int endSpawn;

        /// <summary>
        /// Calculates spawn bounds and initializes the spawn collections.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            startSpawn = startX;
            if (BackdropStartImage != null)
            {
                // Start bound is startX plus the wider of the two start images; with startX 1000,
                // a 480-wide start image and a 600-wide front image, startSpawn is 1600.
                startSpawn = startX + BackdropStartImage.Width;
            }
            if (BackdropStartFrontImage != null)
            {
                startSpawn = Math.Max(startSpawn, startX + BackdropStartFrontImage.Width);
            }

            int endWidth = 0;
            if (BackdropEndImage != null)
            {
                endWidth = BackdropEndImage.Width;
            }
            if (BackdropEndFrontImage != null)
            {
                endWidth = Math.Max(endWidth, BackdropEndFrontImage.Width);
            }
            // The end bound sits before the wider end image and half a screen earlier still; with
            // startX 0, width 4800, an end image 480 wide and screen width 960, endSpawn is 3840.
            endSpawn = (int)(startX + width - endWidth - PixGame.Instance.ScreenWidth * 0.5f);

            foreach (SpawnCollection collection in spawnCollections)
            {
                // Collections are initialized after both bounds are set, so anything they read
                // from the room is current.
                collection.Initialize(this);
            }
            // The cursors reset on every Initialize, so a room object that is added again starts
            // placing from its beginning.
            fixedEntityPos = 0;
            minSpawnPos = 0;
        }

        public override void Update()
        {
            base.Update();

            if (!active)
            {
                return;
            }

            // Fixed entities must be ordered by XOffset: the loop stops at the first one not yet
            // in view, so a later entry with a smaller offset waits behind it.
            while (fixedEntityPos < fixedEntities.Count &&
                   PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth >= startX + fixedEntities[fixedEntityPos].XOffset)
            {
                PixEntity entity = fixedEntities[fixedEntityPos].Pool.ObtainPixObject() as PixEntity;
                entity.X = startX + fixedEntities[fixedEntityPos].XOffset;
                // A Y or Depth of 0 keeps the pooled entity's own value.
                if (fixedEntities[fixedEntityPos].Y != 0)
                {
                    entity.Y = fixedEntities[fixedEntityPos].Y;
                }
                if (fixedEntities[fixedEntityPos].Depth != 0)
                {
                    entity.Depth = fixedEntities[fixedEntityPos].Depth;
                }
                PixGame.Instance.AddObject(entity);

                // Collections may not spawn within 750 of the most recent fixed entity.
                minSpawnPos = entity.X + 750;
                fixedEntityPos++;
            }

            foreach (SpawnCollection collection in spawnCollections)
            {
                // minSpawnPos carries across collections in the same frame, so an entity from an
                // earlier collection in the list pushes the next spawn of later collections past
                // its right edge.
                collection.PushNextSpawn((int)minSpawnPos);
                PixEntity entity = collection.Update() as PixEntity;
                if (entity != null)
                {
                    // Links the new object after the previously spawned one, whichever room that
                    // came from, which builds a doubly linked chain in spawn order.
                    if (entity is IRoomObject)
                    {
                        ((IRoomObject)entity).SetRoom(this);
                        ((IRoomObject)entity).NextObject = null;
                        ((IRoomObject)entity).PreviousObject = lastObject;
                        if (lastObject != null)
                        {
                            lastObject.NextObject = entity as IRoomObject;
                        }
                        lastObject = entity as IRoomObject;
                    }
                    PixGame.Instance.AddObject(entity);
                    minSpawnPos = entity.X + entity.Width;
                }
            }
        }
    }

    /// <summary>
    /// When the player reaches the end of this room,
    /// the villain takes off running.
    /// </summary>
    public class EndGameRoom : StandardRoom
    {
        private bool failEnding;
        private bool ended;

        public EndGameRoom()
        {
            // Runs when the room starts: the villain runs right at player speed with
            // MatchPlayerOffset 800, and the health bar is shown with 6 health.
            StartAction = new RoomStartAction(room =>
                {
                    Villain.Instance.Animation.PlaySequence("RunRight");
                    Villain.Instance.DX = Player.RunSpeed;

                    Villain.Instance.MatchPlayerOffset = 800;

                    KungFuGame.Instance.HealthBar.Visible = true;
                    KungFuGame.Instance.HealthBar.NumHealth = 6;
                    KungFuGame.Instance.GameUI.NeedLayoutUpdate = true;
                });
            BackdropImage = PixGame.Instance.GetImage("BackdropOutside");
            BackdropStartImage = PixGame.Instance.GetImage("BackdropFortressExit");
            BackdropStartFrontImage = PixGame.Instance.GetImage("BackdropFortressEntryFront");
            Width = 240000;
            SpawnCollections = new List<SpawnCollection>()
            {
                new TreeCloudCollection(),
                new RandomSpawnCollection()
                    {
                        SpawnDeltaBase = 6000,
                        SpawnDeltaVariance = 1000,
                        SpawnPools = new RandomBucket<IPixObjectPool>(PixGame.Random)
                            .Add(BarrelPile.Pool, 1),
                    },
            };
        }

        public override void Initialize()
        {
            base.Initialize();
            failEnding = false;
            ended = false;
        }
        public override void Update()
        {
            // No fixed or collection spawning happens while the villain is charging.
            if (!Villain.Instance.Charging)
            {
                base.Update();
            }

            if (ended)
            {
                return;
            }

            if (failEnding)
            {
                // The ending fires 2400 past the failure point (50400 versus 48000 from StartX),
                // and ended stops all further checks.
                if (PixGame.Instance.CameraX > StartX + 50400)
                {
                    KungFuGame.Instance.DoEndGame(true, true);
                    ended = true;
                }
            }
            else if (!Villain.Instance.Charging && PixGame.Instance.CameraX > StartX + 48000)
            {
                // Once the camera is more than 48000 past StartX while the villain is not
                // charging, the villain drops the matched offset, stops attacking and runs 0.75
                // faster than Player.RunSpeed.
                failEnding = true;
                KungFuGame.Instance.Player.SpeechBubble.SpeechText.Text = "Noooo!";
                Villain.Instance.MatchPlayerOffset = 0;
                Villain.Instance.DX = Player.RunSpeed + 0.75f;
                Villain.Instance.AttackEnabled = false;
                Villain.Instance.RunRight();
                Villain.Instance.SpeechBubble.SpeechText.Text = "Ha Ha Ha Ha Ha!";
            }
        }
    }
}
