/*
 * Contract for objects carrying a High flag that can be read and written.
 */
namespace KungFuFight
{
	public interface IHighLowProjectile
	{
		bool High { get; set; }
	}
}
