/*
 * Holds one vibration request: each motor's strength and the milliseconds remaining, all stored as
 * given and freely settable.
 */
namespace PixelEngine
{
    public class Vibration
    {
        private float leftMotor;
        public float LeftMotor
        {
            get { return leftMotor; }
            set { leftMotor = value; }
        }

        private float rightMotor;
        public float RightMotor
        {
            get { return rightMotor; }
            set { rightMotor = value; }
        }

        private float msLeft;
        public float MSLeft
        {
            get { return msLeft; }
            set { msLeft = value; }
        }

        /// <summary>
        /// durationMS becomes MSLeft, which is read and changed through its property.
        /// </summary>
        public Vibration(float leftMotor, float rightMotor, float durationMS)
        {
            this.leftMotor = leftMotor;
            this.rightMotor = rightMotor;
            msLeft = durationMS;
        }
    }
}
