/*
 * A "Press Start" text block, centered horizontally at the bottom with vertical padding 25.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
	public class PressStartUI : TextBlock
	{
		public PressStartUI()
		{
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Bottom;
			verticalPadding = 25;
			Text = "Press Start";
		}
	}
}
