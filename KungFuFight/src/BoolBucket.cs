/*
 * Fills a RandomBucket with true and false, each added with 1.
 */
namespace KungFuFight
{
	public class BoolBucket : RandomBucket<bool>
	{
		public BoolBucket(PixelEngine.PixRandom random)
			: base(random)
		{
			Add(true, 1);
			Add(false, 1);
		}
	}
}
