/*
 * Spawns a room-move transition with no back flag set, switching hit detection off when it starts
 * and back on when it ends.
 */
using UnityEngine;

/**
 * ホーム > 次の部屋へ移動ボタン
 *
 */
public class ButtonMoveNext : ButtonBase
{
		public GameObject roomMovePrefab;
	
		void Start ()
		{
	
		}

		protected override void exec ()
		{
				GameObject wWall = Instantiate (roomMovePrefab)as GameObject;
				RoomMove roomMove = wWall.GetComponent<RoomMove> ();
				roomMove.OnStart = delegate() {
						Util.setHitEnable (false);
				};
				roomMove.OnEnd = delegate() {
						Util.setHitEnable (true);
				};
				UtilSound.playVolumeSE (SEConst.SE_ROOM_MOVE);
		}
}
