/*
 * A UI element that word-wraps its text to the width of its content area and draws the lines one
 * below another. Wrapping happens in UpdateContentLayout, so the lines exist only after a layout
 * pass. GetContentSize reports the size from the previous wrap, which the second layout pass in
 * UIElement relies on. The line height comes from measuring a sample string and is scaled by
 * FontScale.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class WrappedTextBlock : UIElement
    {
        List<string> textLines = new List<string>();

        float textHeight;

        string text = "";

        public string Text
        {
            get { return text; }
            // Setting the text does not wrap it again; new lines appear only after the next
            // layout.
            set { text = value; }
        }

        Color textColor = Color.White;

        public Color TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }

        /// <summary>
        /// The game's default font is read during construction, so the game instance must exist
        /// before this element is created.
        /// </summary>
        PixFont font = PixGame.Instance.DefaultFont;

        public PixFont Font
        {
            get { return font; }
            set { font = value; }
        }

        float fontScale = 1.0f;

        public float FontScale
        {
            get { return fontScale; }
            set { fontScale = value; }
        }

        public WrappedTextBlock()
        {

        }

        public WrappedTextBlock(string text)
        {
            this.text = text;
        }

        protected override void DrawContents()
        {
            Vector2 offset = ContentLayout.Offset;
            foreach (string line in textLines)
            {
                PixGame.Instance.DrawText(line, font, offset.X, offset.Y, PixUI.MidgroundDepth, textColor, fontScale);
                // Each line moves down by the scaled height of the sample string, whatever that
                // line itself measures.
                offset.Y += textHeight;
            }
        }

        protected override void GetContentSize(out float width, out float height)
        {
            // Height is the line count times the scaled line height. Widths here and during
            // wrapping are measured without FontScale.
            height = textHeight * textLines.Count;

            float maxWidth = 0;
            float lineHeight;
            foreach (string line in textLines)
            {
                font.MeasureString(line, out width, out lineHeight);
                if (width > maxWidth) maxWidth = width;
            }
            width = maxWidth;
        }

        public override void UpdateContentLayout()
        {
            // Rebuilds the lines from scratch on every layout pass, scanning the text one
            // character at a time.
            textLines.Clear();

            int charIndex = 0;
            int lastWordIndex = 0;
            int currentWordIndex = 0;
            // Holds the text of the line being built.
            string startOfLine = "";

            while (charIndex < text.Length)
            {
                char currentChar = text[charIndex];
                if (currentChar == '\n')
                {
                    // line break; a space remembered on the finished line is forgotten
                    textLines.Add(startOfLine);
                    startOfLine = "";
                    currentWordIndex = 0;
                }
                else
                {
                    startOfLine += currentChar;

                    // work out whether or not we have reached the
                    // text area's width with this new character
                    // if we have, we need to backtrack and start
                    // a new line
                    float width;
                    float height;

                    font.MeasureString(startOfLine, out width, out height);

                    // Remembers the last space seen: lastWordIndex is its index in the text and
                    // currentWordIndex its position in the current line, which is where the line
                    // can be cut.
                    if (currentChar == ' ')
                    {
                        lastWordIndex = charIndex;
                        currentWordIndex = startOfLine.Length - 1;
                    }

                    if (width > ContentLayout.Width)
                    {
                        // When the line has no space yet, the long word is kept and the line grows
                        // past the width until a space or newline arrives.
                        if (currentWordIndex != 0)
                        {
                            // add line
                            textLines.Add(startOfLine.Substring(0, currentWordIndex));

                            // backtrace
                            charIndex = lastWordIndex;
                            currentWordIndex = 0;
                            startOfLine = "";
                        }
                    }
                }

                // After a cut this moves past the remembered space, so the next line starts with
                // the following word.
                charIndex += 1;
            }
            // Adds any text left after the last newline; a trailing newline does not add an empty
            // final line.
            if (!string.IsNullOrEmpty(startOfLine))
            {
                textLines.Add(startOfLine);
            }

            float sampleWidth;
            // Line height is measured once per wrap and then scaled; the sample width is not used.
            font.MeasureString("Wy", out sampleWidth, out textHeight);
            textHeight *= fontScale;
        }
    }
}
