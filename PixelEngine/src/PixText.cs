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
            stringBuilder.Append(text);
            UpdateSize();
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
        /// Appends the number rounded to sigDigits digits after the point; 3.75 with 1 appends
        /// "3.8", and -2.5 with 2 appends "-2.50".
        /// </summary>
        public void Append(float number, int sigDigits)
        {
            int unit = (int)Math.Pow(10, sigDigits);
            int scaled = (int)Math.Round(Math.Abs((double)number) * unit, MidpointRounding.AwayFromZero);
            int wholePart = scaled / unit;
            if (number < 0)
                stringBuilder.Append('-');
            PixUtil.AppendNumber(stringBuilder, wholePart);
            stringBuilder.Append('.');
            PixUtil.AppendNumber(stringBuilder, scaled % unit, sigDigits);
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
