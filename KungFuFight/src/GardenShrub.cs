/*
 * Pooled shrub placed at a random height above the floor and returned to its pool after leaving
 * the camera's left edge.
 */
using PixelEngine;

namespace KungFuFight
{
  public class GardenShrub : PixEntity
  {
    public static PixObjectPool<GardenShrub> Pool =
      new PixObjectPool<GardenShrub>(5);

    public GardenShrub()
    {
      Image = PixGame.Instance.GetImage("GardenShrub");
      Depth = 0.75f;
    }

    public override void Initialize()
    {
      base.Initialize();
      // Lifted 5 × (10 + Next(5)) pixels above the floor line; for example, Next(5) = 3 gives 65.
      Y = (KungFuGame.FloorOffset - Height) - 5 * (10 + PixGame.Random.Next(5));
    }

    public override void RemovedFromGame()
    {
      base.RemovedFromGame();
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
