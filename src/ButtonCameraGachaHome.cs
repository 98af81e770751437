/*
 * Plays the long button sound, then hands control to the home screen through HomeData.
 */
using UnityEngine;

public class ButtonCameraGachaHome : ButtonBase {

	protected override void exec() {
		_execFlg = true;
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);
        LoadDataBase<HomeData>.Instance.homeInit();
	}
}
