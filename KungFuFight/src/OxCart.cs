/*
 * A stationary floor obstacle whose collision mask comes from a separate "OxCartMask" image rather
 * than its visible image. It reports BlocksHigh, and it removes itself once it scrolls one image
 * width past the camera's left edge.
 */
using PixelEngine;

namespace KungFuFight
{
    public class OxCart : Obstacle
    {
        public OxCart()
        {
            this.Image = PixGame.Instance.GetImage("OxCart");
            this.GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("OxCartMask"));
            // Y is 5 greater than the flush-with-floor position FloorOffset - Image.Height.
            this.Y = KungFuGame.FloorOffset - Image.Height + 5;
            this.Gravity = 0f;
        }

        public static PixObjectPool<OxCart> Pool = new PixObjectPool<OxCart>(5);

        public override bool BlocksHigh { get { return true; } }
        public override void AddedToGame()
        {
            base.AddedToGame("Obstacle");
        }
        public override void Update()
        {
            base.Update();

            if(X < PixGame.Instance.CameraX - Image.Width)
                PixGame.Instance.RemoveObject(this);
        }
    }
}
