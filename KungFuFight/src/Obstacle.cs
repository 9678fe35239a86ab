using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// Base for everything in the player's way. It keeps the room's previous/next object links and
    /// the high/low blocking flags that shuriken throwers read. Each subclass registers its own
    /// collision group and returns itself to its own pool.
    /// </summary>
    public class Obstacle : PixEntity, IRoomObject
    {
        public IRoomObject PreviousObject
        {
            get { return previousObject; }
            set { previousObject = value; }
        }

        public IRoomObject NextObject
        {
            get { return nextObject; }
            set { nextObject = value; }
        }

        public virtual bool BlocksHigh
        {
            get { return false; }
        }

        public virtual bool BlocksLow
        {
            get { return false; }
        }

        public virtual void SetRoom(Room room) { }

        IRoomObject previousObject;
        IRoomObject nextObject;
    }

    /// <summary>
    /// Obstacle whose image and size come from a PixAnimation frame, as AnimatedPixEntity does for
    /// a PixEntity.
    /// </summary>
    public class AnimatedObstacle : Obstacle
    {
        private PixAnimation animation;

        public PixAnimation Animation
        {
            get { return animation; }
            set
            {
                animation = value;
                this.Image = animation.SpriteSheetImage;
                width = animation.SpriteWidth;
                height = animation.SpriteHeight;
            }
        }

        public override void Draw()
        {
            SrcRectangle = animation.SpriteSubRectangle;
            base.Draw();
        }

        public override void Update()
        {
            animation.Update();

            base.Update();

            // A separate mask sheet follows the frame, as the sprite sheet does.
            if (mask != null)
            {
                mask.MaskOffsetX = animation.SpriteSubRectangle.X;
                mask.MaskOffsetY = animation.SpriteSubRectangle.Y;
            }
        }
    }

    /// <summary>
    /// Item on a table, broken by a slide. The table that placed it removes it later, so Break only
    /// takes it out of play.
    /// </summary>
    public class SlideBreakableObstacle : Obstacle
    {
        public SlideBreakableObstacle(string imageName)
        {
            this.Image = PixGame.Instance.GetImage(imageName);

            this.GenerateCollisionMaskFromImage();

            this.Gravity = 0f;
        }

        public override void Initialize()
        {
            base.Initialize();
            Visible = true;
        }

        public override void AddedToGame()
        {
            base.AddedToGame("SlideBreakableObstacle");
        }

        public void Break()
        {
            KungFuGame.Instance.PixelParticlSystem.EmitFromMask("Pixel", X, Y, Depth, mask, (int)width, (int)height);
            PixGame.Instance.PlaySound("Smash");
            // Hidden and out of collisions until the table removes it and it returns to its pool.
            Visible = false;
            CollisionEnabled = false;
        }
    }

    public class Flowers : SlideBreakableObstacle
    {
        public Flowers() : base("Flowers") { }

        public static PixObjectPool<Flowers> Pool = new PixObjectPool<Flowers>(4);

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }

    public class Oranges : SlideBreakableObstacle
    {
        public Oranges() : base("Oranges") { }

        public static PixObjectPool<Oranges> Pool = new PixObjectPool<Oranges>(4);

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }

    public class RiceBowl : SlideBreakableObstacle
    {
        public RiceBowl() : base("RiceBowl") { }

        public static PixObjectPool<RiceBowl> Pool = new PixObjectPool<RiceBowl>(4);

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }

    public class TeaPot : SlideBreakableObstacle
    {
        public TeaPot() : base("TeaPot") { }

        public static PixObjectPool<TeaPot> Pool = new PixObjectPool<TeaPot>(4);

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }

    public class FishPlate : SlideBreakableObstacle
    {
        public FishPlate() : base("FishPlate") { }

        public static PixObjectPool<FishPlate> Pool = new PixObjectPool<FishPlate>(4);

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }

    public class CutTuna : SlideBreakableObstacle
    {
        public CutTuna() : base("CutTuna") { }

        public static PixObjectPool<CutTuna> Pool = new PixObjectPool<CutTuna>(4);

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }

    public class Sake : SlideBreakableObstacle
    {
        public Sake() : base("Sake") { }

        public static PixObjectPool<Sake> Pool = new PixObjectPool<Sake>(4);

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }

    public class Wok : SlideBreakableObstacle
    {
        public Wok() : base("Wok") { }

        public static PixObjectPool<Wok> Pool = new PixObjectPool<Wok>(4);

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }
}
