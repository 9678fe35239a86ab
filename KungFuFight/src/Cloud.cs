/*
 * Pooled cloud. On each Initialize it picks one of two images with equal weight, each with its own
 * depth, then gets a random height and a drift speed. It returns to its pool after scrolling past
 * the camera's left edge.
 */
using PixelEngine;

namespace KungFuFight
{
  public class Cloud : PixEntity
  {
    public static PixObjectPool<Cloud> Pool = new PixObjectPool<Cloud>(5);
    private static RandomBucket<bool> cloudBucket =
      new RandomBucket<bool>(KungFuGame.WorldRandom).Add(true, 1).Add(false, 1);

    public Cloud()
    {
    }

    public override void Initialize()
    {
      if (cloudBucket.Choose())
      {
        Image = PixGame.Instance.GetImage("Cloud1");
        Depth = 0.95f;
      }
      else
      {
        Image = PixGame.Instance.GetImage("Cloud2");
        Depth = 0.96f;
      }
      // Heights are multiples of 5 starting at 10; for example, Next(10) = 3 gives (2 + 3) × 5 =
      // 25.
      Y = (2 + PixGame.Random.Next(10))*5;
      // A base drift of 0.25 plus a random extra, so clouds move at slightly different speeds.
      DX = 0.25f + PixGame.Random.Next()*0.1f;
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
