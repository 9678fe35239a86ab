/*
 * Draws and updates an entity whose image is one frame of a sprite sheet animation. Animation must
 * be assigned before Update or Draw, because both read it. Each Update advances the animation and
 * applies the base movement. It then moves any collision mask to the current frame, so collisions
 * follow the frame on screen.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class AnimatedPixEntity : PixEntity
    {
        private PixAnimation animation;

        public PixAnimation Animation
        {
            get
            {
                return animation;
            }
            set
            {
                animation = value;
                this.Image = animation.SpriteSheetImage;
                width = animation.SpriteWidth;
                height = animation.SpriteHeight;
            }
        }

        protected void GenerateCollisionMaskFromAnimation()
        {
            // The mask covers the whole sheet, and Update moves its offset to the current frame's
            // sub-rectangle.
            mask = new PixMask(this.Animation.SpriteSheetImage);
        }

        public override void Draw()
        {
            SrcRectangle = animation.SpriteSubRectangle;
            base.Draw();
        }

        public override void Update()
        {
            animation.Update();

            base.Update();

            if (mask != null)
            {
                mask.MaskOffsetX = animation.SpriteSubRectangle.X;
                mask.MaskOffsetY = animation.SpriteSubRectangle.Y;
            }
        }

    }
}
