/*
 * Spawns a forward room-move transition with no back flag set, and plays the move sound when
 * pressed.
 */
using UnityEngine;


public class ButtonFriendRoomMoveNext : ButtonBase
{
    public GameObject roomMovePrefab;

	private void Start ()
    {
	}

    protected override void exec()
    {
        GameObject prefab = Instantiate(roomMovePrefab) as GameObject;
        FriendRoomMove dataNext = prefab.GetComponent<FriendRoomMove>();
        // Hits stay off from the move's start until its OnEnd callback.
        dataNext.OnStart = () => { Util.setHitEnable(false); };
        dataNext.OnEnd = () => { Util.setHitEnable(true); };

        UtilSound.playVolumeSE(SEConst.SE_ROOM_MOVE);
    }
}
