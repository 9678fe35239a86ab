using System;

namespace PixelEngine
{
    /// <summary>
    /// A container to represent a sequence of animation frames in a larger animation
    /// </summary>
    public class PixAnimationSequence
    {
        /// <summary>
        /// The name of this sequence
        /// </summary>
        private string name;
        /// <summary>
        /// Also the key the owning animation stores the sequence under.
        /// </summary>
        public string Name
        {
            get { return name;  }
        }

        /// <summary>
        /// A list of animation frame indices as represented by a PixAnimation
        /// </summary>
        private int[] frames;
        /// <summary>
        /// Entries are sprite indices on the sheet, not pixel positions.
        /// </summary>
        public int[] Frames
        {
            get { return frames; }
        }


        /// <summary>
        /// The speed of this animation sequence, in animation frames per update
        /// </summary>
        private float animationSpeed;
        public float AnimationSpeed
        {
            get { return animationSpeed; }
            set { animationSpeed = value;  }
        }

        /// <summary>
        /// A sequence that does not loop stops on its last frame or hands over to a revert
        /// sequence.
        /// </summary>
        private bool loop;
        public bool Loop
        {
            get { return loop; }
            set { loop = value; }
        }


        public PixAnimationSequence(String name, int[] frames, float animationSpeed, bool loop)
        {
            this.name = name;
            this.frames = frames;
            this.animationSpeed = animationSpeed;
            this.loop = loop;
        }
    }
}
