/*
 * One shared old man figure with four single-frame poses and a speech bubble. Each Update checks
 * for a collision with a "Weapon" object. On a hit, it removes that weapon, plays the death sound
 * and pose, and emits dust. Draw places the bubble lower once he is dead.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
  public class OldMan : AnimatedPixEntity
  {
    /// <summary>
    /// Created when the class is first used, so the image store behind GetImage must already be
    /// loaded by then.
    /// </summary>
    public static OldMan Instance = new OldMan();
    private SpeechBubble speechBubble;
    private bool dead;

    public SpeechBubble SpeechBubble
    {
      get { return speechBubble; }
    }

    public OldMan()
    {
      Animation = new PixAnimation(PixGame.Instance.GetImage("OldMan"), 60, 60);
      Animation.AddSequence("Stand", new int[] {0});
      Animation.AddSequence("Die", new int[] {1});
      Animation.AddSequence("SitUp", new int[] {2});
      Animation.AddSequence("HandHeadband", new int[] {3});
      // The mask comes from the animation frames, so hits follow the sprite's shape.
      GenerateCollisionMaskFromAnimation();
      CollisionEnabled = true;
      // The feet sit 5 pixels below the floor line.
      Y = KungFuGame.FloorOffset - Animation.SpriteHeight + 5;
      speechBubble = new SpeechBubble(false);
    }

    public override void Update()
    {
      base.Update();
      PixCollidableObject collision =
        PixGame.Instance.CheckCollision(this, "Weapon");
      if (collision != null)
      {
        // The hitting weapon is removed, so one weapon counts as only one hit.
        PixGame.Instance.RemoveObject(collision);
        PixGame.Instance.PlaySound("Die");
        Animation.PlaySequence("Die");
        dead = true;
        // Three dust particles at the same point, offset (15, 20) from the sprite's corner.
        for (int x = 0; x < 3; x++)
          KungFuGame.Instance.DustParticleSystem.Emit("Dust", X + 15, Y + 20, Depth);
      }
    }

    public override void Draw()
    {
      base.Draw();
      // The bubble is drawn 20 pixels lower once dead, matching the fallen pose.
      if (dead)
        speechBubble.Draw(X + 50, Y + 30);
      else
        speechBubble.Draw(X + 50, Y + 10);
    }
  }
}
