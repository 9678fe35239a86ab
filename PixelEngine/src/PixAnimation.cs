using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    /// <summary>
    /// A class that represents a sprite sheet, and allows the player to draw an animation on that sprite sheet. 
    /// Sprites on the sheet are assumed to be arranged in rows, and to be evenly spaced and sized for ease of computation.
    /// </summary>
    public class PixAnimation
    {
        /// <summary>
        /// Map of names to Sequences
        /// </summary>
        private Dictionary<string, PixAnimationSequence> sequences = new Dictionary<string, PixAnimationSequence>();




        private PixImage spriteSheetImage;

        /// <summary>
        /// The width (in pixels) of one sprite within the sprite sheet
        /// </summary>
        private int spriteWidth;
        public int SpriteWidth
        {
            get { return spriteWidth; }
            set { spriteWidth = value; }
        }

        /// <summary>
        /// The height (in pixels) of one sprite within the sprite sheet
        /// </summary>
        private int spriteHeight;
        public int SpriteHeight
        {
            get { return spriteHeight; }
            set { spriteHeight = value; }
        }

        public PixImage SpriteSheetImage
        {
            get { return spriteSheetImage; }
        }

        private Rectangle spriteSubRectangle;



        /// <summary>
        /// The animation sequence that is currently playing
        /// </summary>
        private float currentFloatFrame;
        private int currentFrame;
        private PixAnimationSequence currentSequence;
        private PixAnimationSequence revertSequence;



        public Rectangle SpriteSubRectangle
        {
            get { return spriteSubRectangle; }
        }

        public PixAnimationSequence CurrentSequence
        {
            get { return currentSequence;  }
        }

        public float CurrentPosition
        {
            get
            {
                return currentFloatFrame;
            }
        }

        /// <summary>
        /// The X and Y of the source rectangle are set later, by the first sequence that is played.
        /// </summary>
        public PixAnimation(PixImage spriteSheet, int spriteWidth, int spriteHeight)
        {
            this.spriteSheetImage = spriteSheet;
            this.spriteWidth = spriteWidth;
            this.spriteHeight = spriteHeight;
            this.spriteSubRectangle.Width = spriteWidth;
            this.spriteSubRectangle.Height = spriteHeight;
        }

        /// <summary>
        /// Converts a list of Sprite indices into a PixAnimationSequence, and stores that sequence in the animation.
        /// </summary>
        /// <param name="name">name of the animation sequence</param>
        /// <param name="frames">list of sprite indices</param>
        /// <param name="animationSpeed">speed of the animation, in sprites per update</param>
        public void AddSequence(String name, int[] frames, float animationSpeed = 0f, bool loop = false)
        {
            // Adding the same name again replaces the sequence; the current sequence still points
            // at the old object.
            sequences[name] = new PixAnimationSequence(name, frames, animationSpeed, loop);

            // If there is no current sequence, set the current sequence to this, the first sequence
            if (sequences.Count == 1)
                currentSequence = sequences[name];
        }

        /// <summary>
        /// Get the sequence for a given name
        /// </summary>
        /// <param name="name">name of the animation sequence</param>
        /// <returns>named animation sequence</returns>
        public PixAnimationSequence GetSequence(String name)
        {
            // An unknown name throws KeyNotFoundException.
            return sequences[name];
        }

        /// <summary>
        /// Plays a sepecified animation sequence
        /// </summary>
        /// <param name="name">name of the animation sequence</param>
        public void PlaySequence(String name)
        {
            PlaySequence(name, 0, false);
        }

        /// <summary>
        /// Plays a sepecified animation sequence
        /// </summary>
        /// <param name="name">name of the animation sequence</param>
        /// <param name="startPosition">position in frames</param>
        public void PlaySequence(String name, float startPosition)
        {
            PlaySequence(name, startPosition, false);
        }

        /// <summary>
        /// Plays a sepecified animation sequence
        /// </summary>
        /// <param name="name">name of the animation sequence</param>
        /// <param name="startPosition">position in frames</param>
        /// <param name="revert">if true, revert to old sequence once finish</param>
        public void PlaySequence(String name, float startPosition, bool revert)
        {
            PlaySequence(sequences[name], startPosition, revert);
        }

        /// <summary>
        /// Plays a specified Sequence
        /// </summary>
        /// <param name="sequence">sequence to play</param>
        public void PlaySequence(PixAnimationSequence sequence, float startPosition, bool revert)
        {
            // Replaying the current sequence with revert set does not store a revert, so it cannot
            // come back to itself.
            if (revert && sequence == currentSequence)
                revert = false;

            if (revert)
                revertSequence = currentSequence;

            currentSequence = sequence;
            
            // Set the current frame and position to the appropriate values based on the start position
            currentFloatFrame = startPosition % currentSequence.Frames.Length;
            currentFrame = (int)Math.Floor(currentFloatFrame);

            // Update the animation to the correct sequence and position
            UpdateSprite();
        }

        public void ClearRevertSequence()
        {
            revertSequence = null;
        }

        /// <summary>
        /// Update loop
        /// </summary>
        public void Update()
        {
            this.currentFloatFrame += currentSequence.AnimationSpeed;

            // A sequence that does not loop ends once the position reaches its length; it then
            // reverts, or holds the last frame.
            if (!currentSequence.Loop && currentFloatFrame >= currentSequence.Frames.Length)
            {
                if (revertSequence != null)
                {
                    // The revert is cleared after playing, since playing with revert false leaves
                    // the old value in place.
                    PlaySequence(revertSequence, 0, false);
                    revertSequence = null;
                }
                else
                {
                    // currentFrame is left unchanged; the sprite keeps whichever frame was shown
                    // last.
                    currentFloatFrame = currentSequence.Frames.Length - 1;
                }
            }
            else
            {
                int newFrame = (int)Math.Floor(currentFloatFrame);

                if (currentFrame != newFrame)
                {
                    if (currentSequence.Loop || newFrame < currentSequence.Frames.Length)
                    {
                        // Update current frame
                        currentFrame = newFrame % currentSequence.Frames.Length;

                        // Update sprite geometry
                        UpdateSprite();
                    }
                }

                // The position wraps so it never grows without bound while looping.
                currentFloatFrame = currentFloatFrame % currentSequence.Frames.Length;
            }
        }

        private void UpdateSprite()
        {
            // Sprites are laid out row-major at a fixed size: with 32-pixel sprites on a 128-pixel
            // sheet, index 5 gives X 32 and row 1, so Y is one sprite height.
            int frame = currentSequence.Frames[currentFrame] * spriteWidth;
            this.spriteSubRectangle.X = frame % spriteSheetImage.Width;
            this.spriteSubRectangle.Y = (frame / spriteSheetImage.Width) * spriteHeight;
        }
    }
}
