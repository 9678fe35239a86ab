/*
 * Pooled hanging enemy that moves left 1 per update at the room's ceiling offset and removes
 * itself once more than a sprite width left of the camera.
 */
using PixelEngine;

namespace KungFuFight
{
	public class HandOverHandEnemyGray : HandOverHandEnemy
	{
		public static PixObjectPool<HandOverHandEnemyGray> Pool = new PixObjectPool<HandOverHandEnemyGray>(5);

		public HandOverHandEnemyGray()
			: base(PixGame.Instance.GetImage("EnemyGray"))
		{
		}

		public override void AddedToGame()
		{
			base.AddedToGame("Enemy");
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();
			Pool.ReleaseObject(this);
		}

		public override void Initialize()
		{
			base.Initialize();
			Animation.PlaySequence("HandOverHand");
			DX = -1;
		}

		public override void SetRoom(Room room)
		{
			base.SetRoom(room);
			// Y comes from the room's ceiling offset instead of the floor height used by
			// Enemy.Initialize.
			Y = room.CeilingOffset;
		}

		public override void Update()
		{
			base.Update();

			if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
				PixGame.Instance.RemoveObject(this);
		}
	}
}
