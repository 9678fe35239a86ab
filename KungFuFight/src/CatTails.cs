/*
 * Pooled scenery entity that is placed at a random height above the floor line and removed once it
 * scrolls past the camera's left edge.
 */
using PixelEngine;

namespace KungFuFight
{
  public class CatTails : PixEntity
  {
    public static PixObjectPool<CatTails> Pool = new PixObjectPool<CatTails>(5);

    public CatTails()
    {
      Image = PixGame.Instance.GetImage("CatTails");
      Depth = 0.75f;
    }

    public override void Initialize()
    {
      base.Initialize();
      // Rests on the floor line, then is lifted 5 × (15 + Next(5)) pixels; for example, Next(5) =
      // 2 gives a lift of 85.
      Y = (KungFuGame.FloorOffset - Height) - 5 * (15 + PixGame.Random.Next(5));
    }

    public override void RemovedFromGame()
    {
      base.RemovedFromGame();
      // Returning the instance to Pool lets a later spawn reuse it, and Initialize sets a new Y.
      Pool.ReleaseObject(this);
    }

    public override void Update()
    {
      base.Update();
      if (X < PixGame.Instance.CameraX - Image.Width)
        PixGame.Instance.RemoveObject(this);
    }
  }
}
