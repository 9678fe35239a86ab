/*
 * Pooled animated torch with a looping flicker, placed at a fixed height and returned to its pool
 * after scrolling past the camera's left edge.
 */
using PixelEngine;

namespace KungFuFight
{
  public class Torch : AnimatedPixEntity
  {
    public static PixObjectPool<Torch> Pool = new PixObjectPool<Torch>(5);

    public Torch()
    {
      Animation = new PixAnimation(PixGame.Instance.GetImage("Torch"), 45, 50);
      // Frames run 0, 1, 2, 1, so the loop goes back and forth through the three frames without
      // jumping from 2 to 0.
      Animation.AddSequence("Flicker", new int[] {0, 1, 2, 1}, 0.1f, true);
    }

    public override void RemovedFromGame()
    {
      base.RemovedFromGame();
      Pool.ReleaseObject(this);
    }

    public override void Initialize()
    {
      base.Initialize();
      // A fixed screen Y of 235, not derived from FloorOffset like most scenery.
      Y = 235;
    }

    public override void Update()
    {
      base.Update();
      if (X < PixGame.Instance.CameraX - Image.Width)
        PixGame.Instance.RemoveObject(this);
    }
  }
}
