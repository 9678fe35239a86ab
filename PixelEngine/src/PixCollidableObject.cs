/*
 * Gives a game object a float position, a size that subclasses set, and an optional pixel mask. It
 * files the object under a named collision group in the PixGame singleton so that collision
 * queries there can find it. AddedToGame with a group name registers the object and turns
 * collision on, and RemovedFromGame unregisters it only when a group is stored.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using System;
namespace PixelEngine
{
    public class PixCollidableObject : PixObject
    {
        public float X;
        public float Y;
        protected float width;
        protected float height;
        /// <summary>
        /// Stays null unless a subclass assigns it, and PixGame's collision checks then treat the
        /// object as a solid box.
        /// </summary>
        protected PixMask mask;

        public float Width
        {
            get { return width; }
        }

        public float Height
        {
            get { return height; }
        }

        public PixMask Mask
        {
            get { return mask; }
        }

        public bool CollisionEnabled
        {
            get { return collisionEnabled; }
            set { collisionEnabled = value; }
        }

        public String CollisionGroup
        {
            get { return collisionGroup; }
            set { collisionGroup = value; }
        }

        /*
         * For pixel-perfect collisions, the bounding box may be inaccurate,
         * and would need to be replaced with a better method for calculating
         * the bounding box.
         */
        public Rectangle BoundingBox
        {
            // The casts truncate toward zero, so X = 3.7 and width = 10.9 give a box that starts
            // at 3 and spans 10 pixels.
            get { return new Rectangle((int)X, (int)Y, (int)width, (int)height); }
        }

        private string collisionGroup = null;
        private bool collisionEnabled = false;

        protected void AddedToGame(string collisionGroup)
        {
            base.AddedToGame();
            // This must be set before registering, because PixGame keys its group lists by
            // CollisionGroup.
            this.collisionGroup = collisionGroup;
            PixGame.Instance.RegisterForCollisions(this);
            collisionEnabled = true;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            if (collisionGroup != null)
            {
                PixGame.Instance.UnregisterForCollisions(this);
                collisionGroup = null;
            }
        }

        public float GetDistance(PixCollidableObject otherObject)
        {
            // Measures between the top-left corners rather than the centres, so (0,0) to (3,4)
            // gives 5.
            return (float)Math.Sqrt((X - otherObject.X) * (X - otherObject.X) + (Y - otherObject.Y) * (Y - otherObject.Y));
        }
    }
}
