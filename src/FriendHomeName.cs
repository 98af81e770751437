using UnityEngine;

/// <summary>
/// 名前.
/// </summary>
public class FriendHomeName : FriendHomeString {
	// Use this for initialization
	protected override void Start () {
		base.Start();
		setText(friendHomeMain.playerSts.name);
	}
}
