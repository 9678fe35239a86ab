/*
 * Tables are pooled floor obstacles that bring a background layer, a breakable item on top, and
 * sometimes a chandelier after them. AddedToGame adds the background as its own object and gets an
 * item from the subclass's GetBreakable. It places that item on the tabletop and, when
 * hasChandalier allows and the bucket picks true, adds a pooled Chandalier 50 past the table's
 * right edge. RemovedFromGame removes the background and item, then calls ReleaseToPool, which
 * each subclass overrides to return itself to its own pool. Subclasses differ in item pools,
 * images and whether chandeliers may appear.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
    public class Table : Obstacle
    {
        /// <summary>
        /// true is added once and false with a weight argument of 2. The picks use PixGame.Random,
        /// while the item buckets in the subclasses use KungFuGame.WorldRandom.
        /// </summary>
        private static RandomBucket<bool> chandalierBucket = new RandomBucket<bool>(PixGame.Random)
            .Add(true)
            .Add(false, 2);

        private SlideBreakableObstacle breakable;

        private PixDrawable background;


        private Chandalier chandalier;


        public Table()
            : this(PixGame.Instance.GetImage("TableFG"),
                   PixGame.Instance.GetImage("TableBG"))
        {
        }

        /// <summary>
        /// The field initializer runs before any constructor body. Subclasses that set it to false
        /// in their constructors therefore override the default.
        /// </summary>
        protected bool hasChandalier = true;

        public Table(PixImage fgImage, PixImage bgImage)
        {
            this.Image = fgImage;
            this.background = new PixDrawable();
            this.background.Image = bgImage;
            this.background.Depth = 0.65f;

            // Every table, including the dark kitchen variant, takes its collision shape from the
            // shared "TableMask" image.
            this.GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("TableMask"));

            this.Y = KungFuGame.FloorOffset - Image.Height;
            this.Gravity = 0f;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void AddedToGame()
        {
            base.AddedToGame("Obstacle");

            // Here the background is added as a separate game object. Draw only keeps its position
            // in sync and never draws it directly.
            PixGame.Instance.AddObject(background);
            breakable = GetBreakable();
            // The item's bottom sits 5 below the table's top, so it overlaps the surface. For
            // example, with table Y 280 and an item 30 tall, Y is 255. Its depth is 0.01 greater
            // than the table's.
            breakable.Y = Y - breakable.Image.Height + 5;
            breakable.Depth = this.Depth + 0.01f;
            // The horizontal offset is PixGame.Random.Next() scaled by the table's spare width,
            // Width minus the item's width.
            breakable.X = X + PixGame.Random.Next() * (Width - breakable.Width);
            PixGame.Instance.AddObject(breakable);

            // This is cleared on every add so a reused table holds no reference to a previous
            // chandelier. The chandelier is not removed with the table and leaves through its own
            // off-screen check.
            chandalier = null;
            if(hasChandalier && chandalierBucket.Choose()) {
                chandalier = Chandalier.Pool.ObtainObject();
                chandalier.X = this.X + this.Width + 50;
                PixGame.Instance.AddObject(chandalier);
            }
        }

        protected virtual SlideBreakableObstacle GetBreakable()
        {
            return null;
        }
        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            PixGame.Instance.RemoveObject(background);

            // The item is removed only if one was obtained. The chandelier is left in the game.
            if(breakable != null)
                PixGame.Instance.RemoveObject(breakable);

            ReleaseToPool();
        }
        /// <summary>
        /// The base version releases nothing. Each subclass returns itself to its own static pool.
        /// </summary>
        protected virtual void ReleaseToPool() { }

        public override void Update()
        {
            base.Update();

            if(X < PixGame.Instance.CameraX - Image.Width)
                PixGame.Instance.RemoveObject(this);
        }
        public override void Draw()
        {
            // Only the position is updated here, because the background was added as its own
            // object in AddedToGame.
            background.X = X;
            background.Y = Y;
            base.Draw();
        }
    }
    public class TableFlowers : Table
    {
        /// <summary>
        /// Each table picks an item from either the Flowers or the Oranges pool. The result is cast
        /// with as to SlideBreakableObstacle.
        /// </summary>
        private static RandomBucket<IPixObjectPool> breakablePool = new RandomBucket<IPixObjectPool>(KungFuGame.WorldRandom)
            .Add(Flowers.Pool)
            .Add(Oranges.Pool);

        protected override SlideBreakableObstacle GetBreakable()
        {
            return breakablePool.Choose().ObtainPixObject() as SlideBreakableObstacle;
        }
        protected override void ReleaseToPool()
        {
            Pool.ReleasePixObject(this);
        }

        public static PixObjectPool<TableFlowers> Pool = new PixObjectPool<TableFlowers>(4);
    }
    public class TableFood : Table
    {
        private static RandomBucket<IPixObjectPool> breakablePool = new RandomBucket<IPixObjectPool>(KungFuGame.WorldRandom)
            .Add(RiceBowl.Pool)
            .Add(TeaPot.Pool)
            .Add(FishPlate.Pool);

        protected override SlideBreakableObstacle GetBreakable()
        {
            return breakablePool.Choose().ObtainPixObject() as SlideBreakableObstacle;
        }
        protected override void ReleaseToPool()
        {
            Pool.ReleasePixObject(this);
        }

        public static PixObjectPool<TableFood> Pool = new PixObjectPool<TableFood>(4);
    }
    /// <summary>
    /// It uses the same three food item pools as TableFood but never spawns a chandelier.
    /// </summary>
    public class TableFoodNoChandalier : Table
    {
        public TableFoodNoChandalier()
        {
            this.hasChandalier = false;
        }

        private static RandomBucket<IPixObjectPool> breakablePool = new RandomBucket<IPixObjectPool>(KungFuGame.WorldRandom)
            .Add(RiceBowl.Pool)
            .Add(TeaPot.Pool)
            .Add(FishPlate.Pool);

        protected override SlideBreakableObstacle GetBreakable()
        {
            return breakablePool.Choose().ObtainPixObject() as SlideBreakableObstacle;
        }
        protected override void ReleaseToPool()
        {
            Pool.ReleasePixObject(this);
        }

        public static PixObjectPool<TableFoodNoChandalier> Pool = new PixObjectPool<TableFoodNoChandalier>(4);
    }
    public class TableKitchen : Table
    {
        /// <summary>
        /// Uses the dark table images with kitchen items, and has no chandelier.
        /// </summary>
        public TableKitchen()
            : base(PixGame.Instance.GetImage("TableDarkFG"),
                     PixGame.Instance.GetImage("TableDarkBG")) 
        {
            this.hasChandalier = false;
        }

        private static RandomBucket<IPixObjectPool> breakablePool = new RandomBucket<IPixObjectPool>(KungFuGame.WorldRandom)
            .Add(CutTuna.Pool)
            .Add(Sake.Pool)
            .Add(Wok.Pool);

        protected override SlideBreakableObstacle GetBreakable()
        {
            return breakablePool.Choose().ObtainPixObject() as SlideBreakableObstacle;
        }
        protected override void ReleaseToPool()
        {
            Pool.ReleasePixObject(this);
        }

        public static PixObjectPool<TableKitchen> Pool = new PixObjectPool<TableKitchen>(4);
    }
}
