/*
 * Pooled cherry tree. On each Initialize it randomly takes a foreground or background layer, which
 * sets both its Y and its Depth. While it is in play, a random check in Update sometimes emits a
 * pink petal from one of four flower spots. The petal particle type matches the tree's layer. The
 * tree is removed once it passes the camera's left edge.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
  public class CherryTree : PixEntity
  {
    public static PixObjectPool<CherryTree> Pool =
      new PixObjectPool<CherryTree>(5);

    private bool isForeground;
    /// <summary>
    /// Shared by all trees; true (foreground) has weight 1 and false has weight 2.
    /// </summary>
    private static RandomBucket<bool> foregroundBucket =
      new RandomBucket<bool>(KungFuGame.WorldRandom).Add(true, 1).Add(
        false, 2);


    /// <summary>
    /// Flower positions in unscaled image pixels. Update multiplies them by 5, so (9, 10) becomes
    /// an offset of (45, 50).
    /// </summary>
    private static Vector2[] flowerOffsets = new[]
                                               {
                                                 new Vector2(2, 7),
                                                 new Vector2(9, 10),
                                                 new Vector2(12, 2),
                                                 new Vector2(4, 3)
                                               };
    /// <summary>
    /// The four indices have equal weight; each value must be a valid index into flowerOffsets.
    /// </summary>
    private static RandomBucket<int> flowerBucket =
      new RandomBucket<int>(KungFuGame.WorldRandom).Add(0, 2).Add(1, 2).Add(2, 2)
        .Add(3, 2);

    public bool IsForeground
    {
      get { return isForeground; }
      // Both branches use Image.Height, so Image must already be set, as the constructor does.
      // Foreground trees sit 55 below the top-aligned floor position at depth 0.25; background
      // trees sit 30 above it at 0.75.
      set
      {
        isForeground = value;
        if (isForeground)
        {
          Y = KungFuGame.FloorOffset - Image.Height + 55;
          Depth = 0.25f;
        }
        else
        {
          Y = KungFuGame.FloorOffset - Image.Height - 30;
          Depth = 0.75f;
        }
      }
    }

    public CherryTree()
    {
      Image = PixGame.Instance.GetImage("CherryBlossom");
      Gravity = 0;
    }

    public override void Initialize()
    {
      base.Initialize();
      IsForeground = foregroundBucket.Choose();
    }

    public override void RemovedFromGame()
    {
      base.RemovedFromGame();
      Pool.ReleaseObject(this);
    }

    public override void Update()
    {
      base.Update();
      if (PixGame.Random.Next() < 0.02f)
      {
        Vector2 offset = flowerOffsets[flowerBucket.Choose()];
        // The petal depth is 0.001 below the tree's own, which puts petals just in front of their
        // tree whichever layer it is in.
        KungFuGame.Instance.PixelParticlSystem.Emit(
          isForeground ? "PetalForeground" : "PetalBackground",
          X + offset.X * 5, Y + offset.Y * 5,
          Depth - 0.001f, new Color(224, 169, 192));
      }
      if (X < PixGame.Instance.CameraX - Image.Width)
        PixGame.Instance.RemoveObject(this);
    }
  }
}
