using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    /// <summary>
    /// Generic game state representing some kind of UI element.  Handles initial fade-in, hiding
    /// other UI elements as necessary, etc.
    /// </summary>
    public class UIGameState : PixGameState
    {
        /// <summary>
        /// Every UI state shares a 250 ms transition. During it, UpdateTransition drives the
        /// element's alpha.
        /// </summary>
        public UIGameState(UIElement element)
        {
            this.element = element;
            TransitionMS = 250f;
        }

        protected UIElement element;

        protected float fadeMS;

        public override void Start()
        {
            base.Start();

            element.Alpha = 1f;
            element.UpdateContentLayout();
            KungFuGame game = KungFuGame.Instance;

            game.OutlineBox.Visible = true;

            // Zero repeat delay by default; subclasses that need a longer one set it after
            // base.Start.
            PixGame.InputManager.RepeatDelay = 0f;
            game.FadeIn(fadeMS);
            element.Visible = true;

            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
            // Pushed here and popped in BeginTransition, so each Start must be matched by one
            // transition.
            PixGame.Instance.UserInterface.PushActiveInputElement(element);
        }

        public override void BeginTransition()
        {
            base.BeginTransition();

            // Frequently, main menu stuff hides all other
            // UI stuff. that's what these lines do.
            KungFuGame.Instance.OutlineBox.Visible = false;
            // Input focus is released as the fade begins, so the element stops taking input while
            // it fades.
            PixGame.Instance.UserInterface.PopActiveInputElement();
        }

        public override bool UpdateTransition(float transitionPercent)
        {
            // The element fades with the transition, and its layout is refreshed so the contents
            // pick up the new alpha.
            element.Alpha = transitionPercent;
            element.UpdateContentLayout();
            return true;
        }

        public override void Stop()
        {
            base.Stop();
            element.Visible = false;
        }
    }
}
