/*
 * Pooled animated flag that cuts 90×150 frames from its sheet, loops a two-frame wave, and returns
 * to its pool after passing the camera's left edge.
 */
using PixelEngine;

namespace KungFuFight
{
  public class Flag : AnimatedPixEntity
  {
    public static PixObjectPool<Flag> Pool = new PixObjectPool<Flag>(5);

    public Flag()
    {
      Animation = new PixAnimation(PixGame.Instance.GetImage("Flag"), 90, 150);
      // Frames 0 and 1 alternate at rate 0.05 and loop.
      Animation.AddSequence("Wave", new int[] {0, 1}, 0.05f, true);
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
