/*
 * Button that plays the short SE and opens the cafe menu's item list.
 */
using UnityEngine;

public class ButtonCafeItemList : ButtonBase {


	protected override void exec(){
		base.exec();
		UtilSound.playVolumeSE( SEConst.SE_BUTTON_SHORT );
		SingletonSceneLocalObject<cafeMenuController>.Instance.openItemList();
	}
}
