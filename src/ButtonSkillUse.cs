/*
 * Uses the skill of the cat held by the Skill component two levels up. It shows the cutin, closes
 * the window with false, then resets the cat's skill.
 */
using UnityEngine;

public class ButtonSkillUse : ButtonBase {
	public GameObject cutinPrefab;
	private BattleMain bm;
	private Cat cat;

	protected override void Awake() {
		base.Awake();
		bm = GameObject.Find("battleMain").GetComponent<BattleMain>();
		Skill skill = transform.parent.parent.GetComponent<Skill>();
		cat = skill.cat;
		// The mask is limited to the UI layer only.
		_layerMask = 1 << LayerMask.NameToLayer("UI");
	}

	protected override void exec() {
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		SkillCutin.Instantiate(cutinPrefab, cat);
		bm.closeSkillWindow(false);
		cat.initSkill();
	}
}
