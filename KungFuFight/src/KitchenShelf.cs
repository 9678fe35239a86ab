/*
 * Pooled kitchen shelf that picks one of two shelf images on each Initialize and returns to its
 * pool after scrolling past the camera's left edge.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
  public class KitchenShelf : PixEntity
  {
    public static PixObjectPool<KitchenShelf> Pool =
      new PixObjectPool<KitchenShelf>(5);

    /// <summary>
    /// One bucket is shared by all shelves, and it draws from PixGame.Random, not the
    /// KungFuGame.WorldRandom used by the cherry tree and cloud buckets.
    /// </summary>
    public static BoolBucket bucket = new BoolBucket(PixGame.Random);

    public KitchenShelf()
    {
    }

    public override void Initialize()
    {
      base.Initialize();
      // The image is chosen here rather than in the constructor, so a reused pooled shelf can
      // change appearance each time it spawns.
      Image = PixGame.Instance.GetImage(bucket.Choose()
                                          ? "KitchenShelf1"
                                          : "KitchenShelf2");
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
