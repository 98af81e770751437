/*
 * Closes the skill window with a cancel sound, passing true to closeSkillWindow.
 */
using UnityEngine;

public class ButtonSkillClose : ButtonBase {
	private BattleMain bm;

	protected override void Awake() {
		base.Awake();
		bm = GameObject.Find("battleMain").GetComponent<BattleMain>();
	}

	protected override void exec() {
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);
		bm.closeSkillWindow(true);
	}
}
