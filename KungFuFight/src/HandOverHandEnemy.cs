/*
 * Base for enemies that hang from the ceiling, building their hanging and throwing sequences from
 * frames 8 to 10 of a 60 by 60 sheet.
 */
using PixelEngine;

namespace KungFuFight
{
	public class HandOverHandEnemy : Enemy
	{
		public HandOverHandEnemy(PixImage image)
		{
			Animation = new PixAnimation(image, 60, 60);
			Animation.AddSequence("HandOverHand", new int[] { 8, 9 }, 0.05f, true);
			Animation.AddSequence("HandOverHandThrow", new int[] { 10 }, 0f, false);
			GenerateCollisionMaskFromAnimation();
			Depth = 0.55f;
		}
	}
}
