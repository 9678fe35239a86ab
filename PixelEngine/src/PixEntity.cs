/*
 * A drawable with simple per-frame motion. Each Update first adds Gravity to DY and then moves the
 * position by DX and DY, in that order. Collision masks can be built from the entity's own image
 * or from another image.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class PixEntity : PixDrawable
    {
        public float Gravity = 0f;
        public float DX;
        public float DY;

        public void GenerateCollisionMaskFromImage()
        {
            GenerateCollisionMaskFromImage(this.Image);
        }

        public void GenerateCollisionMaskFromImage(PixImage maskImage)
        {
            mask = new PixMask(maskImage);
        }

        public override void Update()
        {
            // fall
            DY += Gravity;

            // apply deltas
            X += DX;
            Y += DY;
        }
    }
}
