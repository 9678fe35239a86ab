/*
 * Maps named actions to gamepad buttons and answers whether they are held or were pressed, reading
 * one gamepad at a time. PixInputManager keeps a dictionary from name to IInputMapping, and IsDown
 * and WasPressed pass the manager itself to the mapping. ButtonMapping then reads the
 * GamePadManager's current state and its PressedButtons set. Until GetInitialInput sees a player
 * press Start or A, the manager reads player one. After that it swaps in a new GamePadManager for
 * that player. Update forwards elapsed time to whichever GamePadManager is current.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class ButtonMapping : IInputMapping 
    {
        private Buttons[] buttons;

        /// <summary>
        /// True if any mapped button is held in the current state; an empty button list gives
        /// false.
        /// </summary>
        public bool IsDown(PixInputManager inputManager)
        {
            for (int a = 0; a < this.buttons.Length; a++)
            {
                GamePadState state = inputManager.GamePadManager.CurrentState;
                if (state.IsButtonDown(this.buttons[a])) return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the GamePadManager's PressedButtons set, so a press counts for as long as it stays
        /// there; ClearPressed empties it for every mapping at once.
        /// </summary>
        public bool WasPressed(PixInputManager inputManager)
        {
            for (int a = 0; a < this.buttons.Length; a++)
            {
                if(inputManager.GamePadManager.PressedButtons.Contains(this.buttons[a])) return true;
            }
            return false;
        }

        public ButtonMapping(params Buttons[] buttons)
        {
            this.buttons = buttons;
        }
    }

    

    public class PixInputManager
    {
        private GamePadManager gamePadManager;

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate name, and the lookups in IsDown
        /// and WasPressed throw KeyNotFoundException for a name never added.
        /// </summary>
        private Dictionary<String, IInputMapping> inputMappings = new Dictionary<string, IInputMapping>();
        private bool rumbleEnabled = true;

        private bool haveControllingPlayer = false;
        private PlayerIndex controllingPlayer;

        private float repeatDelay = 0;

        internal GamePadManager GamePadManager { get { return gamePadManager; } }
        public bool HaveControllingPlayer { get { return haveControllingPlayer; } }
        public PlayerIndex ControllingPlayer { get { return controllingPlayer; } }

        public bool RumbleEnabled { get { return rumbleEnabled; } set {
            this.rumbleEnabled = value; ForceFeedbackManager.Enabled = rumbleEnabled; }}

        /// <summary>
        /// The value is kept as well as forwarded, so GetInitialInput can give it to the
        /// GamePadManager it creates later.
        /// </summary>
        public float RepeatDelay { get { return repeatDelay; } set { repeatDelay = value; this.gamePadManager.RepeatDelay = value; } }

        public PixInputManager()
        {
            this.gamePadManager = new GamePadManager(PlayerIndex.One);
            this.gamePadManager.RepeatDelay = 0;
        }

        public void AddMapping(String name, IInputMapping mapping) 
        {
            this.inputMappings.Add(name, mapping);
        }

        public bool IsDown(String name)
        {
            return this.inputMappings[name].IsDown(this);
        }

        public bool WasPressed(String name)
        {
            return this.inputMappings[name].WasPressed(this);
        }

        public bool GetInitialInput()
        {
            // Players are scanned from One to Four, so if several press at once the lowest index
            // becomes the controlling player.
            for (PlayerIndex a = PlayerIndex.One; a <= PlayerIndex.Four; a++)
            {
                if (GamePad.GetState(a).Buttons.Start == ButtonState.Pressed ||
                    GamePad.GetState(a).Buttons.A == ButtonState.Pressed)
                {
                    // The new manager takes the repeat delay set through RepeatDelay.
                    this.gamePadManager = new GamePadManager(a);
                    this.gamePadManager.RepeatDelay = repeatDelay;
                    this.haveControllingPlayer = true;
                    this.controllingPlayer = a;
                    PixGame.Instance.GameHost.UpdateSignedInGamer(a);
                    return true;
                }
            }
            return false;
        }

        public void AddVibration(float leftMotor, float rightMotor, float durationMS)
        {
            this.gamePadManager.ForceFeedback.AddVibration(leftMotor, rightMotor, durationMS);
        }

        public void ClearPressed()
        {
            this.gamePadManager.PressedButtons.Clear();
        }

        public void Update(float msElapsed)
        {
            this.gamePadManager.Update(msElapsed);
        }

    }
}
