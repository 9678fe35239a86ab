/*
 * Four difficulty levels, numbered Easy 0 through Brutal 3.
 */
namespace KungFuFight
{
	public enum EDifficultyMode
	{
		Easy,
		Normal,
		Hard,
		Brutal
	}
}
