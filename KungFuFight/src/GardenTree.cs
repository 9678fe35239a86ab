/*
 * Pooled garden tree placed 100 pixels above the floor line and returned to its pool after
 * scrolling past the camera's left edge.
 */
using PixelEngine;

namespace KungFuFight
{
  public class GardenTree : PixEntity
  {
    public static PixObjectPool<GardenTree> Pool =
      new PixObjectPool<GardenTree>(5);

    public GardenTree()
    {
      Image = PixGame.Instance.GetImage("GardenTree");
      Depth = 0.75f;
    }

    public override void Initialize()
    {
      base.Initialize();
      // A fixed lift of 100 pixels, so every tree shares the same base height.
      Y = (KungFuGame.FloorOffset - Height) - 100;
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
