// Stands in for the friend home's room-move animation clip (an asset of the friendHome scene): the
// clip's events call FriendRoomMove.move once the wall covers the screen and animationEnd at the end.
using System.Collections;
using UnityEngine;

public class FriendRoomMoveAnimation : MonoBehaviour
{
    IEnumerator Start()
    {
        FriendRoomMove roomMove = transform.parent.GetComponent<FriendRoomMove>();
        yield return new WaitForSeconds(0.5f);
        roomMove.move();
        yield return new WaitForSeconds(0.5f);
        roomMove.animationEnd();
    }
}
