/*
 * Plays the short button sound, then starts deck editing with no callback and argument 0.
 */
using UnityEngine;

public class ButtonCameraGachaDeck: ButtonBase {
	protected override void exec() {
		_execFlg = true;
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		LoadDataBase<UserCatDeckData>.Instance.deckEditInit(null,0);
	}
}
