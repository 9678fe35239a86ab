/*
 * Pooled walking peasant that joins the game under the name "Obstacle". It walks at a constant DX
 * of 0.25 with a looping two-frame animation. Each draw it overlays a foreground image cut to the
 * same frame. Its collision mask comes from a separate image, not from the animation.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
  public class PeasantYoke : AnimatedPixEntity
  {
    public static PixObjectPool<PeasantYoke> Pool =
      new PixObjectPool<PeasantYoke>(5);

    private PixDrawable fgImage;

    public PeasantYoke()
    {
      Animation = new PixAnimation(PixGame.Instance.GetImage("PeasantYoke"),
                                   90, 90);
      Animation.AddSequence("Walk", new int[] {0, 1}, 0.03f, true);
      fgImage = new PixDrawable
                  {Image = PixGame.Instance.GetImage("PeasantYokeFG")};
      Depth = 0.7f;
      // The mask is built from its own image, so the hit area can differ from the drawn sprite.
      GenerateCollisionMaskFromImage(
        PixGame.Instance.GetImage("PeasantYokeFGSM"));
    }

    public override void AddedToGame()
    {
      // Calls the base overload that takes a name, so the peasant is added under "Obstacle".
      base.AddedToGame("Obstacle");
    }

    public override void RemovedFromGame()
    {
      base.RemovedFromGame();
      Pool.ReleaseObject(this);
    }

    public override void Initialize()
    {
      base.Initialize();
      // The sprite sits 5 pixels above the floor line, and Gravity 0 keeps it there.
      Y = KungFuGame.FloorOffset - Animation.SpriteHeight - 5;
      Gravity = 0.0f;
      DX = 0.25f;
      Animation.PlaySequence("Walk");
    }

    public override void Update()
    {
      base.Update();
      // Uses SpriteWidth, the width of one frame, when testing whether it has left the screen.
      if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
        PixGame.Instance.RemoveObject(this);
    }

    public override void Draw()
    {
      base.Draw();
      fgImage.X = X;
      fgImage.Y = Y;
      // Copying the current frame rectangle keeps the overlay on the same frame as the walk cycle.
      fgImage.SrcRectangle = Animation.SpriteSubRectangle;
      fgImage.Draw();
    }
  }
}
