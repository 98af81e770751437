/*
 * Base class for labels that show friend-home data. The first Awake finds the "friendHomeMain"
 * object, and its component is cached in a static shared by all subclasses.
 */
using UnityEngine;

/// <summary>
/// フレンド情報の文字.
/// </summary>
public class FriendHomeString : NormalStringBase {
	protected static FriendHomeMain friendHomeMain = null;
	protected virtual void Awake () {
		if(friendHomeMain == null){
			friendHomeMain = GameObject.Find("friendHomeMain").GetComponent<FriendHomeMain>();
		}
	}

	// Use this for initialization
	protected override void Start () {
		base.Start();
	}
}
