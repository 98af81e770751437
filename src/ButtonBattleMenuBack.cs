/*
 * Closes the pause menu, undoing ButtonBattleMenu.exec: it destroys the object two levels up,
 * clears BattleMain.pauseFlg and shows BattleMain's labels again.
 */
using UnityEngine;

/// <summary>
/// ButtonBattleMenuBack クラス.
/// </summary>
[AddComponentMenu("Scripts/Buttons/ButtonBattleMenuBack")]
public class ButtonBattleMenuBack : ButtonBase {

	/// <summary>
	/// BattleMain.
	/// </summary>
    private BattleMain battleMain;
	
	/// <summary>
	/// 初期化処理.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		// The mask holds only the UI layer bit.
		_layerMask = 1 << LayerMask.NameToLayer("UI");
		battleMain = GameObject.Find("battleMain").GetComponent<BattleMain>();
	}

	/// <summary>
	/// 処理を実行する.
	/// </summary>
	protected override void exec(){
		Destroy(transform.parent.parent.gameObject);
		BattleMain.pauseFlg = false;
		battleMain.setLabelVisible(true);
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);
	}
}
