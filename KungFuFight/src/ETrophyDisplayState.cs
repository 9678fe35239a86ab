/*
 * Three display phases, declared in order: fading in, displaying, fading out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

using PixelEngine;

namespace KungFuFight
{
	enum ETrophyDisplayState
	{
		FadingIn,
		Displaying,
		FadingOut
	}
}
