/*
 * Shows the player's level once the base string component has started.
 */
using UnityEngine;

public class FriendHomeLv : FriendHomeString
{

    protected override void Start()
    {
        base.Start();
        setText(FriendHomeString.friendHomeMain.playerSts.lv.ToString());
    }
}
