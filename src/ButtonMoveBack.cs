/*
 * Spawns a room-move transition set to go backward, blocking hits while it runs and restoring them
 * when it ends.
 */
using UnityEngine;

/**
 * ホーム > 前の部屋へ移動ボタン
 *
 */
public class ButtonMoveBack : ButtonBase
{
		public GameObject roomMovePrefab;

		void Start ()
		{
	
		}

		protected override void exec ()
		{
				GameObject wWall = Instantiate (roomMovePrefab)as GameObject;
				RoomMove roomMove = wWall.GetComponent<RoomMove> ();
				// This call is the only step that sets it apart from the next-room button.
				roomMove.setBackFlg ();
				roomMove.OnStart = delegate() {
						Util.setHitEnable (false);
				};
				roomMove.OnEnd = delegate() {
						Util.setHitEnable (true);
				};
				UtilSound.playVolumeSE (SEConst.SE_ROOM_MOVE);
		}
}
