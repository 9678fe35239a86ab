/*
 * Single-instance pooled gate drawn in two layers: the entity's own back image at depth 0.8 and a
 * separate front image at 0.24. Draw moves the front image to the gate's position every frame. The
 * gate sits a fixed distance above the bottom of the screen.
 */
using PixelEngine;

namespace KungFuFight
{
  public class GardenGate : PixEntity
  {
    public static PixObjectPool<GardenGate> Pool =
      new PixObjectPool<GardenGate>(1);

    private PixDrawable foreground;

    public GardenGate()
    {
      Image = PixGame.Instance.GetImage("GardenGateBG");
      Depth = 0.8f;
      // The front image is a plain drawable held by the gate, and Draw below is the only place its
      // position is set.
      foreground = new PixDrawable
                     {
                       Image = PixGame.Instance.GetImage("GardenGateFG"),
                       Depth = 0.24f
                     };
    }

    public override void Initialize()
    {
      base.Initialize();
      // Positioned from the screen height rather than FloorOffset, so the gate sits 20 pixels
      // above the bottom edge.
      Y = PixGame.Instance.ScreenHeight - Height - 20;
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
      // Copying X and Y before each draw keeps the two layers lined up as the gate moves.
      foreground.X = X;
      foreground.Y = Y;
      foreground.Draw();
    }
  }
}
