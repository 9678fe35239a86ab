// Stand-in for the game pad (a device): SDL's virtual game controller, which MonoGame reads as a
// connected pad. Every frame its buttons are held from the keyboard and from Hold, which tests call.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Stubs
{
    public class VirtualGamePad : GameComponent
    {
        const string Sdl = "libSDL2-2.0.so.0";

        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(Sdl)] static extern bool SDL_IsGameController(int deviceIndex);
        [DllImport(Sdl)] static extern Guid SDL_JoystickGetDeviceGUID(int deviceIndex);
        [DllImport(Sdl)] static extern void SDL_JoystickGetGUIDString(Guid guid, byte[] text, int size);
        [DllImport(Sdl)] static extern int SDL_GameControllerAddMapping(string mapping);

        // SDL's game-controller button order.
        static readonly Buttons[] buttonOrder = {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight };

        static readonly Dictionary<Keys, Buttons> keys = new Dictionary<Keys, Buttons> {
            { Keys.Up, Buttons.DPadUp }, { Keys.Down, Buttons.DPadDown },
            { Keys.Left, Buttons.DPadLeft }, { Keys.Right, Buttons.DPadRight },
            { Keys.A, Buttons.A }, { Keys.B, Buttons.B }, { Keys.X, Buttons.X }, { Keys.Y, Buttons.Y },
            { Keys.Enter, Buttons.Start }, { Keys.Back, Buttons.Back },
            { Keys.Q, Buttons.LeftTrigger }, { Keys.E, Buttons.RightTrigger } };

        readonly IntPtr joystick;
        readonly HashSet<Buttons> held = new HashSet<Buttons>();

        /// <summary>
        /// Made after the Game, whose constructor initialises SDL.
        /// </summary>
        public VirtualGamePad(Game game)
            : base(game)
        {
            // Six axes: only 4 and 5 (the triggers) are ever set, so the sticks at 0 to 3 always
            // stay centred.
            int index = SDL_JoystickAttachVirtual(1, 6, buttonOrder.Length, 0);
            if (!SDL_IsGameController(index))
            {
                byte[] guid = new byte[33];
                SDL_JoystickGetGUIDString(SDL_JoystickGetDeviceGUID(index), guid, guid.Length);
                StringBuilder mapping = new StringBuilder(Encoding.ASCII.GetString(guid, 0, 32) + ",Virtual,");
                string[] names = { "a", "b", "x", "y", "back", "guide", "start", "leftstick", "rightstick",
                    "leftshoulder", "rightshoulder", "dpup", "dpdown", "dpleft", "dpright" };
                for (int i = 0; i < names.Length; i++)
                    mapping.Append(names[i] + ":b" + i + ",");
                mapping.Append("leftx:a0,lefty:a1,rightx:a2,righty:a3,lefttrigger:a4,righttrigger:a5,");
                SDL_GameControllerAddMapping(mapping.ToString());
            }
            joystick = SDL_JoystickOpen(index);
        }

        /// <summary>
        /// Holds a button down, or lets it go, as a player would; the pad reads it from the next frame.
        /// </summary>
        public void Hold(Buttons button, bool down)
        {
            lock (held)
            {
                if (down)
                    held.Add(button);
                else
                    held.Remove(button);
            }
        }

        public override void Update(GameTime gameTime)
        {
            HashSet<Buttons> down;
            lock (held)
                down = new HashSet<Buttons>(held);
            KeyboardState keyboard = Keyboard.GetState();
            foreach (KeyValuePair<Keys, Buttons> key in keys)
                if (keyboard.IsKeyDown(key.Key))
                    down.Add(key.Value);

            // LeftShoulder, RightShoulder, BigButton and the stick clicks have no key, so only
            // Hold can press them.
            for (int i = 0; i < buttonOrder.Length; i++)
                SDL_JoystickSetVirtualButton(joystick, i, (byte)(down.Contains(buttonOrder[i]) ? 1 : 0));
            // Triggers here are either fully pressed or fully released; a real pad also reports
            // every position between.
            SDL_JoystickSetVirtualAxis(joystick, 4, (short)(down.Contains(Buttons.LeftTrigger) ? 32767 : -32768));
            SDL_JoystickSetVirtualAxis(joystick, 5, (short)(down.Contains(Buttons.RightTrigger) ? 32767 : -32768));
            base.Update(gameTime);
        }
    }
}
