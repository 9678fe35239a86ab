/*
 * Animated entity with a standing pose and walk and run sequences that share frames 1 and 2 but
 * play at rates 0.07 and 0.2.
 */
using PixelEngine;

namespace KungFuFight
{
	public class VillainHorse : AnimatedPixEntity
	{
		public VillainHorse()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("VillainBG"), 130, 130);
			Animation.AddSequence("StandLeft", new int[] { 0 }, 0.0f, false);
			Animation.AddSequence("WalkRight", new int[] { 1, 2 }, 0.07f, true);
			Animation.AddSequence("RunRight", new int[] { 1, 2 }, 0.2f, true);
		}
	}
}
