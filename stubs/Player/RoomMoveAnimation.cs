// Stands in for the room-move prefab's animation clip (an asset of the home and friendHome
// scenes): the wall slides over the screen; the clip's events call move once it covers the screen
// and animationEnd at the end, on the room-move script above it (RoomMove or FriendRoomMove).
using System.Collections;
using UnityEngine;

public class RoomMoveAnimation : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        EffectClip.Event(transform.parent.gameObject, "move");
        yield return new WaitForSeconds(0.5f);
        EffectClip.Event(transform.parent.gameObject, "animationEnd");
    }
}
