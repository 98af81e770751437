// Stands in for the room-move prefab's animation clip (an asset of the home scene): the wall
// slides over the screen; the clip's events call RoomMove.move once it covers the screen and
// RoomMove.animationEnd at the end.
using System.Collections;
using UnityEngine;

public class RoomMoveAnimation : MonoBehaviour
{
    IEnumerator Start()
    {
        RoomMove roomMove = transform.parent.GetComponent<RoomMove>();
        yield return new WaitForSeconds(0.5f);
        roomMove.move();
        yield return new WaitForSeconds(0.5f);
        roomMove.animationEnd();
    }
}
