/*
 * Pooled red lantern at depth 0.7 that returns to its pool once it has scrolled past the camera's
 * left edge.
 */
using PixelEngine;

namespace KungFuFight
{
  public class LanternRed : PixEntity
  {
    public static PixObjectPool<LanternRed> Pool =
      new PixObjectPool<LanternRed>(5);

    public LanternRed()
    {
      Image = PixGame.Instance.GetImage("LanternRed");
    }

    public override void Initialize()
    {
      base.Initialize();
      // Depth is set in Initialize; Y is left to whatever places the lantern.
      Depth = 0.7f;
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
