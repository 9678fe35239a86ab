/*
 * Pooled stone lantern placed 100 pixels above the floor line at depth 0.75, returned to its pool
 * after leaving the camera's left edge.
 */
using PixelEngine;

namespace KungFuFight
{
  public class StoneLantern : PixEntity
  {
    public static PixObjectPool<StoneLantern> Pool =
      new PixObjectPool<StoneLantern>(5);

    public StoneLantern()
    {
      Image = PixGame.Instance.GetImage("StoneLantern");
    }

    public override void Initialize()
    {
      base.Initialize();
      // Uses the same 100-pixel lift as GardenTree.
      Y = (KungFuGame.FloorOffset - Height) - 100;
      Depth = 0.75f;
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
