/*
 * Turns auto battle off with a cancel sound, but only when it is currently on.
 */
using UnityEngine;

public class ButtonAutoOff : ButtonBase {
	protected override void exec() {
		if (BattleMain.autoFlg == true) {
			UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);
			BattleMain.setAuto(false);
		}
	}
}
