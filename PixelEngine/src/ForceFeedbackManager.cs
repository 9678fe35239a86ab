/*
 * Motors are written on every Update, with zeros when nothing is left running, so Update has to be
 * called each frame with the elapsed milliseconds. A vibration added between updates first counts
 * at the next one. Enabled is static, so one switch mutes every pad's manager at once.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PixelEngine
{
    /// <summary>
    /// Keeps the running vibrations of one pad, counts them down and drives its motors from the
    /// strongest ones still running.
    /// </summary>
    public class ForceFeedbackManager
    {
        private static bool enabled = true;
        public static bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        private PlayerIndex playerIndex;
        private List<Vibration> vibrations = new List<Vibration>();

        public ForceFeedbackManager(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public void AddVibration(float leftMotor, float rightMotor, float durationMS)
        {
            vibrations.Add(new Vibration(leftMotor, rightMotor, durationMS));
        }

        public void Update(float msElapsed)
        {
            float leftMotor = 0;
            float rightMotor = 0;

            // Walks backwards so RemoveAt does not shift entries still to be visited. An entry is
            // dropped on the update that takes it to zero or below, so a 100 ms vibration that
            // meets a 150 ms step never reaches the motors.
            for (int i = vibrations.Count - 1; i >= 0; i--)
            {
                Vibration vibration = vibrations[i];
                vibration.MSLeft -= msElapsed;
                if (vibration.MSLeft <= 0)
                {
                    vibrations.RemoveAt(i);
                    continue;
                }
                // Each motor takes the highest level left, not a sum: 0.25 and 1.0 running
                // together give 1.0.
                if (vibration.LeftMotor > leftMotor)
                    leftMotor = vibration.LeftMotor;
                if (vibration.RightMotor > rightMotor)
                    rightMotor = vibration.RightMotor;
            }

            // When disabled, vibrations still expire above, and zeros are written, which stops
            // motors already turning.
            if (!enabled)
            {
                leftMotor = 0;
                rightMotor = 0;
            }
            GamePad.SetVibration(playerIndex, leftMotor, rightMotor);
        }
    }
}
