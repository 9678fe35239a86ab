using System;

namespace PixelEngine
{
    /// <summary>
    /// Encapsulates a game's current state. Typically games
    /// have several game states, including menu states and gameplay
    /// states.
    /// </summary>
    public class PixGameState
    {
        string name;
        bool suspended = false;
        Action resumeAction = null;
        float transitionMS = 0;
        float transitionMSLeft;

        /// <summary>
        /// The name of the game state, to identify it
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Whether this game state is currently suspended or not
        /// </summary>
        public bool Suspended
        {
            get { return suspended; }
            set { suspended = value; }
        }

        /// <summary>
        /// The number of milliseconds that the transition between
        /// this game state and another lasts for
        /// </summary>
        public float TransitionMS
        {
            get { return transitionMS; }
            set { transitionMS = value; }
        }

        /// <summary>
        /// The action that is performed when the game is resumed
        /// </summary>
        public Action ResumeAction
        {
            get { return resumeAction; }
            set { resumeAction = value; }
        }

        public virtual void Start()
        {

        }

        public virtual void Update(float msElapsed)
        {

        }

        /// <summary>
        /// Returns false when the time runs out; otherwise the result of UpdateTransition decides
        /// whether the transition goes on.
        /// </summary>
        internal bool UpdateTransitionInternal(float msElapsed)
        {
            transitionMSLeft -= msElapsed;

            if (transitionMSLeft < 0)
            {
                return false;
            }

            // The remaining time is divided by TransitionMS, so the value runs from 1 down to 0.
            return UpdateTransition(transitionMSLeft / transitionMS);
        }

        public virtual bool UpdateTransition(float transitionPercent)
        {
            return true;
        }

        /// <summary>
        /// Must be called before the transition updates, because it sets the time that
        /// UpdateTransitionInternal counts down.
        /// </summary>
        public virtual void BeginTransition()
        {
            transitionMSLeft = transitionMS;
        }

        public virtual void Stop()
        {

        }
    }
}
