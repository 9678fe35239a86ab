/*
 * Single-instance pooled pagoda drawn twice: once as the entity at depth 0.74 and once through a
 * second drawable at 0.78. Draw moves the second drawable onto the entity's position before
 * drawing it.
 */
using PixelEngine;

namespace KungFuFight
{
  public class GardenPagoda : PixEntity
  {
    public static PixObjectPool<GardenPagoda> Pool =
      new PixObjectPool<GardenPagoda>(1);

    private PixDrawable background;

    public GardenPagoda()
    {
      Image = PixGame.Instance.GetImage("GardenPagoda");
      Depth = 0.74f;
      // Uses the same image as the entity, at a depth behind the entity's own 0.74.
      background = new PixDrawable
                     {
                       Image = PixGame.Instance.GetImage("GardenPagoda"),
                       Depth = 0.78f
                     };
    }

    public override void Initialize()
    {
      base.Initialize();
      // Raised 80 pixels above where it would rest on the floor line.
      Y = (KungFuGame.FloorOffset - Height) - 80;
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

    public override void Draw()
    {
      base.Draw();
      // Position is copied every draw because nothing else moves this drawable.
      background.X = X;
      background.Y = Y;
      background.Draw();
    }
  }
}
