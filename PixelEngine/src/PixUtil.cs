/*
 * AppendNumber writes an integer into a StringBuilder digit by digit through a shared static
 * buffer instead of formatting it to a string. The other helpers do linear, eased and clamping
 * arithmetic on plain numbers.
 */
using System;
using System.Linq;
using System.Text;

namespace PixelEngine
{
    public static class PixUtil
    {
        public static StringBuilder AppendNumber(this StringBuilder stringBuilder, int number, int minDigits)
        {
            if (number < 0)
            {
                stringBuilder.Append('-');
                number = -number;
            }

            // extract each digit from the least significant digit to the most significant digit
            // placing them in the digits array until we reach the end of the number
            int digitCount = 0;
            // The do-while runs at least once, so zero still emits "0". It keeps going while
            // digits remain or until minDigits is reached, which pads with leading zeros. Example:
            // 42 with minDigits 4 stores '2','4','0','0' and emits "0042".
            do
            {
                int digit = number % 10;
                numberBuffer[digitCount] = (char)('0' + digit);
                number /= 10;
                digitCount++;
            }
            while (number > 0 || digitCount < minDigits);

            // emit digits in reverse order from most significant to least significant
            for (digitCount -= 1; digitCount >= 0; digitCount--)
                stringBuilder.Append(numberBuffer[digitCount]);

            return stringBuilder;
        }

        private static char[] numberBuffer = new char[16];

        public static StringBuilder AppendNumber(this StringBuilder stringBuilder, int number)
        {
            return AppendNumber(stringBuilder, number, 0);
        }
        
        public static float Interpolate(float val1, float val2, int pos, int max)
        {

            // Example: 10 to 20 at pos 3 of max 4 gives t = 0.75 and a result of 17.5. pos is not
            // clamped, so a pos beyond max extrapolates.
            float t = (float)pos / max;
            return val1 + t * (val2 - val1);
        }

        public static float InterpolateExp(float val1, float val2, int pos, int max)
        {

            // This eases out quickly: t = 1 - e^(-5·pos/max), so at pos equal to max it is about
            // 0.993, not exactly 1.
            float t = (float)(1.0 - Math.Pow(Math.E, -5.0 * ((double)pos / max)));
            return val1 + t * (val2 - val1);
        }

        public static float Clamp(float val, float min, float max)
        {
            if (val < min)
                return min;
            else if (val > max)
                return max;
            else
                return val;
        }

        public static double Clamp(double val, double min, double max)
        {
            if (val < min)
                return min;
            else if (val > max)
                return max;
            else
                return val;
        }

        public static double Lerp(double val1, double val2, double lerp)
        {
            // lerp is not clamped, so values outside 0 to 1 extrapolate past val1 or val2.
            return val1 + lerp * (val2 - val1);
        }

        public static float Lerp(float val1, float val2, float lerp)
        {
            return val1 + lerp * (val2 - val1);
        }
    }
}
