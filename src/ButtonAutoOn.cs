/*
 * Turns auto battle on with a sound, but only when it is currently off.
 */
using UnityEngine;

public class ButtonAutoOn : ButtonBase {
	protected override void exec() {
		if (BattleMain.autoFlg == false) {
			UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);
			BattleMain.setAuto(true);
		}
	}
}
