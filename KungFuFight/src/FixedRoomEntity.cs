/*
 * Placement record pairing an object pool with offset, height and depth.
 */
using PixelEngine;

namespace KungFuFight
{
	public struct FixedRoomEntity
	{
		public float XOffset;
		public float Y;
		public float Depth;
		public IPixObjectPool Pool;
	}
}
