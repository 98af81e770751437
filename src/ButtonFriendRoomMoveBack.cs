/*
 * Spawns a room-move transition marked as backward, switches off touch hits while it runs, and
 * plays the move sound.
 */
using UnityEngine;


public class ButtonFriendRoomMoveBack : ButtonBase
{
    public GameObject roomMovePrefab;

	private void Start ()
    {
	}

    protected override void exec()
    {
		GameObject prefab = Instantiate(roomMovePrefab) as GameObject;
		FriendRoomMove dataBack = prefab.GetComponent<FriendRoomMove>();
        dataBack.setBackFlg();
		// Hits stay disabled until the transition calls OnEnd.
		dataBack.OnStart = ()=>{Util.setHitEnable(false);};
		dataBack.OnEnd = ()=>{Util.setHitEnable(true);};

		UtilSound.playVolumeSE(SEConst.SE_ROOM_MOVE);
    }
}
