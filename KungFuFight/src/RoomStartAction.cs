/*
 * Callback signature that receives a Room and returns nothing.
 */
namespace KungFuFight
{
	public delegate void RoomStartAction(Room room);
}
