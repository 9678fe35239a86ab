/*
 * Pooled wall hanging that picks one of two images on each Initialize and returns to its pool
 * after scrolling past the camera's left edge.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
  public class WallHanging : PixEntity
  {
    public static PixObjectPool<WallHanging> Pool =
      new PixObjectPool<WallHanging>(5);

    /// <summary>
    /// One bucket is shared by all wall hangings and draws from PixGame.Random.
    /// </summary>
    public static BoolBucket bucket = new BoolBucket(PixGame.Random);

    public WallHanging()
    {
    }

    public override void Initialize()
    {
      base.Initialize();
      // The image is chosen at Initialize, so each reuse of a pooled instance can show either
      // hanging.
      Image = PixGame.Instance.GetImage(bucket.Choose()
                                          ? "WallHanging"
                                          : "WallHanging2");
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
