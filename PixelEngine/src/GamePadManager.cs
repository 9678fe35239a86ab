/*
 * Turns per-frame gamepad polling for one player into edge events. Each Update reads the current
 * state, compares it with the state kept from the previous call, and fills PressedButtons and
 * ReleasedButtons for that frame. A held button can also re-enter PressedButtons at a fixed
 * interval, and only one button repeats at a time. Update is meant to run once per frame with the
 * elapsed milliseconds, and it also updates the player's ForceFeedbackManager.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PixelEngine
{
    public class GamePadManager
    {
        /// <summary>
        /// Shared by every instance, so changing DeadZoneType affects all players from their next
        /// Update.
        /// </summary>
        static private GamePadDeadZone deadZoneType = GamePadDeadZone.IndependentAxes;
        public static GamePadDeadZone DeadZoneType
        {
            get { return deadZoneType; }
            set { deadZoneType = value; }
        }

        /// <summary>
        /// Update checks buttons in this order, so buttons that change on the same frame appear in
        /// the lists in this order.
        /// </summary>
        public static Buttons[] AllButtons = new Buttons[] {
                        Buttons.A,
                        Buttons.B,
                        Buttons.Back,
                        Buttons.BigButton,
                        Buttons.DPadDown,
                        Buttons.DPadLeft,
                        Buttons.DPadRight,
                        Buttons.DPadUp,
                        Buttons.LeftShoulder,
                        Buttons.LeftStick,
                        Buttons.LeftThumbstickDown,
                        Buttons.LeftThumbstickLeft,
                        Buttons.LeftThumbstickRight,
                        Buttons.LeftThumbstickUp,
                        Buttons.LeftTrigger,
                        Buttons.RightShoulder,
                        Buttons.RightStick,
                        Buttons.RightThumbstickDown,
                        Buttons.RightThumbstickLeft,
                        Buttons.RightThumbstickRight,
                        Buttons.RightThumbstickUp,
                        Buttons.RightTrigger,
                        Buttons.Start,
                        Buttons.X,
                        Buttons.Y
                    };

        private PlayerIndex playerIndex;

        /// <summary>
        /// The same list instance is cleared and refilled by each Update after the first, so its
        /// contents describe only the latest frame.
        /// </summary>
        private List<Buttons> pressedButtons = new List<Buttons>();
        public List<Buttons> PressedButtons
        {
            get { return pressedButtons; }
        }

        private List<Buttons> releasedButtons = new List<Buttons>();
        public List<Buttons> ReleasedButtons
        {
            get { return releasedButtons; }
        }

        private GamePadState lastState;
        public GamePadState LastState
        {
            get { return lastState; }
        }
        private GamePadState currentState;
        public GamePadState CurrentState
        {
            get { return currentState; }
        }

        /// <summary>
        /// repeating, repeatButton and repeatMS together track the single auto-repeating button and
        /// the milliseconds since it last fired.
        /// </summary>
        private bool repeating = false;
        private Buttons repeatButton;

        /// <summary>
        /// Milliseconds a held button waits before it repeats, and also the interval between
        /// repeats; zero or less disables repeating. Setting it cancels any active repeat.
        /// </summary>
        private float repeatDelay = 250.0f;
        public float RepeatDelay
        {
            get { return repeatDelay; }
            set { repeatDelay = value; repeating = false; }
        }

        private float repeatMS = 0.0f;

        private ForceFeedbackManager forceFeedback;
        public ForceFeedbackManager ForceFeedback
        {
            get { return forceFeedback; }
        }

        public GamePadManager(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
            this.forceFeedback = new ForceFeedbackManager(playerIndex);
        }

        bool firstFrame = true;
        public void Update(float msElapsed)
        {
            currentState = GamePad.GetState(playerIndex, deadZoneType);

            // Seeding lastState with the current reading keeps buttons that are already held at
            // startup or after Reset from being reported as pressed. The lists are left untouched
            // on this frame.
            if (firstFrame)
            {
                firstFrame = false;
                lastState = currentState;
                forceFeedback.Update(msElapsed);
                return;
            }

            pressedButtons.Clear();
            releasedButtons.Clear();

            if (repeating)
            {
                repeatMS += msElapsed;
            }

            foreach (Buttons button in AllButtons)
            {
                if (currentState.IsButtonDown(button))
                {
                    if (repeating && (button == repeatButton))
                    {
                        // Example with a 250 ms delay and 16 ms frames: the repeat starts on the
                        // second held frame with the timer at 0. The timer reaches 256 sixteen
                        // frames later and fires. Resetting to 0 drops the extra 6 ms, so each
                        // later repeat also takes sixteen frames.
                        if (repeatMS > repeatDelay)
                        {
                            pressedButtons.Add(repeatButton);
                            repeatMS = 0;
                        }
                    }
                    else 
                    {
                        // Up last frame and down now counts as a fresh press.
                        if (lastState.IsButtonUp(button))
                        {
                            pressedButtons.Add(button);
                        }
                        else if ((repeatDelay > 0) && (!(repeating && (ButtonsAreTheSameForRepeatPurposes(button, repeatButton) || currentState.IsButtonDown(repeatButton)))))
                        {
                            // Reached for a button held since last frame. It becomes the repeat
                            // button unless repeating is disabled, or unless a repeat is active
                            // and its button is still down or is a crossing direction on the same
                            // stick.
                            repeatButton = button;
                            repeating = true;
                            repeatMS = 0;
                        }
                    }
                }
                else
                {
                    // Releasing the repeat button ends the repeat, so another held button can take
                    // over on a later frame.
                    if (lastState.IsButtonDown(button))
                    {
                        releasedButtons.Add(button);
                        if (repeating && (button == repeatButton))
                        {
                            repeating = false;
                        }
                    }
                }
            }

            lastState = currentState;

            forceFeedback.Update(msElapsed);
        }

        /// <summary>
        /// Clears the events and the repeat and discards the stored state. The next Update re-reads
        /// the pad and reports no presses. The force feedback manager is not touched.
        /// </summary>
        public void Reset()
        {
            pressedButtons.Clear();
            releasedButtons.Clear();
            repeating = false;
            lastState = default(GamePadState);
            firstFrame = true;
        }

        /// <summary>
        /// Returns true for identical buttons and for perpendicular directions on the same
        /// thumbstick, such as LeftThumbstickUp and LeftThumbstickRight. Opposite directions such
        /// as Up and Down, and directions on different sticks, return false.
        /// </summary>
        private bool ButtonsAreTheSameForRepeatPurposes(Buttons button1, Buttons button2)
        {
            if (button1 == button2) return true;

            switch (button1)
            {
                case Buttons.LeftThumbstickUp:
                case Buttons.LeftThumbstickDown:
                    if (button2 == Buttons.LeftThumbstickLeft || button2 == Buttons.LeftThumbstickRight) return true;
                    break;
                case Buttons.LeftThumbstickLeft:
                case Buttons.LeftThumbstickRight:
                    if (button2 == Buttons.LeftThumbstickUp || button2 == Buttons.LeftThumbstickDown) return true;
                    break;

                case Buttons.RightThumbstickUp:
                case Buttons.RightThumbstickDown:
                    if (button2 == Buttons.RightThumbstickLeft || button2 == Buttons.RightThumbstickRight) return true;
                    break;
                case Buttons.RightThumbstickRight:
                case Buttons.RightThumbstickLeft:
                    if (button2 == Buttons.RightThumbstickUp || button2 == Buttons.RightThumbstickDown) return true;
                    break;
            }

            return false;
        }
    }
}
