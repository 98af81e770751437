/*
 * On Awake, moves the menu under Panel, shows the friend request badge and its count only when
 * HomeMain reports more than zero requests, and passes the player name to the first
 * ButtonMenuRename child found.
 */
using UnityEngine;

public class HomeMenu : MonoBehaviour {
    public UI2DSprite sprite_frinedRequestNum = null;
    public UILabel label_friendRequestNum = null;

	void Awake () {
		transform.parent 	= GameObject.Find("Panel").transform;

        HomeMain homeMain = GameObject.Find("homeMain").GetComponent<HomeMain>();
        int reqNum = homeMain.playerSts.friendRequestNum;
        bool reqNumFlag = reqNum > 0;
        sprite_frinedRequestNum.gameObject.SetActive(reqNumFlag);
        label_friendRequestNum.gameObject.SetActive(reqNumFlag);
        if (reqNumFlag) {
            label_friendRequestNum.text = reqNum.ToString();
        }

        // 名前を入れる
		ButtonMenuRename[] buttonMenuRenames = transform.GetComponentsInChildren<ButtonMenuRename> ();
		buttonMenuRenames [0].PlayerName = homeMain.playerSts.name;
	}



}
