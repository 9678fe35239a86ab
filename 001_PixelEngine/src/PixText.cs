using System;
using Microsoft.Xna.Framework;
using System.Text;

namespace PixelEngine
{
	/// <summary>
	/// A PixObject that will draw a string.
	/// </summary>
	public class PixText : PixCollidableObject
	{
        /// <summary>
        /// Holds the text between changes so drawing passes the builder itself and never builds a
        /// new string each frame.
        /// </summary>
        StringBuilder stringBuilder;
        PixFont font;
        Color color = Color.White;
        bool drawAbsolute = false;
        float scale = 1;

        /// <summary>
        /// The depth index of the text (0 is front-most, 1 is back)
        /// </summary>
        public float Depth = 0.5f;

        public PixFont Font
        {
            get { return font; }
            set { font = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public string Text
        {
            get { return stringBuilder.ToString(); }
            // Clears first so the new value replaces the old text, then re-measures so width and
            // height match it.
            set { Clear(); stringBuilder.Append(value); UpdateSize(); }
        }

        /// <summary>
        /// Determines if the text will be drawn in perfect pixel
        /// resolution or relative to the game's setup.
        /// </summary>
        public bool DrawAbsolute
        {
            get { return drawAbsolute; }
            set { drawAbsolute = value; }
        }

        public int Length
        {
            get { return stringBuilder.Length; }
        }

        /// <summary>
        /// Both constructors take the default font from PixGame.Instance, so that instance must
        /// exist before any text is created.
        /// </summary>
        public PixText()
        {
            stringBuilder = new StringBuilder();
            font = PixGame.Instance.DefaultFont;
        }

        public PixText(string text)
        {
            stringBuilder = new StringBuilder();
            font = PixGame.Instance.DefaultFont;
            // This constructor does not call UpdateSize, so width and height stay at zero until
            // the text is next changed.
            stringBuilder.Append(text);
        }

        /// <summary>
        /// Clears the entire contents of the text and resets
        /// its size to 0x0
        /// </summary>
        public void Clear()
        {
            width = height = 0;
            stringBuilder.Remove(0, stringBuilder.Length);
        }

        public void Append(string text)
        {
            stringBuilder.Append(text);
            UpdateSize();
        }

        public void Append(char c)
        {
            stringBuilder.Append(c);
            UpdateSize();
        }

        public void Append(int number)
        {
            PixUtil.AppendNumber(stringBuilder, number);
            UpdateSize();
        }

        public void Append(int number, int minDigits)
        {
            PixUtil.AppendNumber(stringBuilder, number, minDigits);
            UpdateSize();
        }

        /// <summary>
        /// The fractional digits come from Math.Floor(number - wholePart), which lies in the range
        /// 0 to 1, so the part after the point is always 0 and sigDigits is not read; 3.75 appends
        /// "3.0". Negative numbers floor downward, so -2.5 appends "-3.0".
        /// </summary>
        public void Append(float number, int sigDigits)
        {
            int wholePart = (int)Math.Floor(number);
            PixUtil.AppendNumber(stringBuilder, wholePart);
            stringBuilder.Append('.');
            PixUtil.AppendNumber(stringBuilder, (int)Math.Floor(number - wholePart));
            UpdateSize();
        }

        /// <summary>
        /// Every change to the builder must end here so that collisions use the current text
        /// extent.
        /// </summary>
        private void UpdateSize()
        {
            font.MeasureString(stringBuilder, out width, out height);
        }

        public override void Draw()
        {
            // Both paths pass the color through FromNonPremultiplied, turning a straight alpha
            // color into the premultiplied form that AlphaBlend expects.
            if (drawAbsolute)
            {
                PixGame.Instance.DrawTextAbsolute(stringBuilder, font,
                    X, Y, Depth, Color.FromNonPremultiplied(color.ToVector4()), scale);
            }
            else
            {
                PixGame.Instance.DrawText(stringBuilder, font,
                    X, Y, Depth, Color.FromNonPremultiplied(color.ToVector4()), scale);
            }
        }
    }
}
