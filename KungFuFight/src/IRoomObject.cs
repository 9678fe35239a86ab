/*
 * Room member linked both ways, reporting whether it blocks high or low.
 */
namespace KungFuFight
{
	public interface IRoomObject
	{
		IRoomObject PreviousObject { get; set; }
		IRoomObject NextObject { get; set; }

		bool BlocksHigh { get; }
		bool BlocksLow { get; }

		void SetRoom( Room room );
	}
}
