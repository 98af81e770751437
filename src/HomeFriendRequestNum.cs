/*
 * Shows the pending friend request count from the home scene's player status, refreshing the text
 * every frame and hiding the background and calling setActive(false) while the count is zero.
 */
using UnityEngine;

public class HomeFriendRequestNum : HomeString {

    SpriteRenderer bg = null;

    protected override void Awake()
    {
        base.Awake();
        bg = transform.FindChild("friendRequestNumBg").GetComponent<SpriteRenderer>();
    }

	// Use this for initialization
	protected override void Start () {
		base.Start();
        setText( homeMain.playerSts.friendRequestNum.ToString());
	}
	
	// Update is called once per frame
	void Update () {
        setText( homeMain.playerSts.friendRequestNum.ToString() );
        // The renderer's enabled flag doubles as the stored visibility, so the toggle runs only
        // when the count crosses zero.
        if( homeMain.playerSts.friendRequestNum == 0 && bg.renderer.enabled ){
            bg.renderer.enabled = false;
            setActive(false);
        } else if (homeMain.playerSts.friendRequestNum != 0 && bg.renderer.enabled == false) {
            bg.renderer.enabled = true;
            setActive(true);
        }
	}
}
