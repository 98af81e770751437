/*
 * Opens the options screen from the pause menu by playing the window sound and instantiating
 * optionPrefab; nothing is destroyed here.
 */
using UnityEngine;

/// <summary>
/// ButtonBattleMenuOption.
/// </summary>
[AddComponentMenu("Scripts/Buttons/ButtonBattleMenuOption")]
public class ButtonBattleMenuOption : ButtonBase {
	
	/// <summary>
	/// オプション.
	/// </summary>
	public GameObject optionPrefab;
	
	/// <summary>
	/// 初期化処理.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		_layerMask = 1 << LayerMask.NameToLayer("UI");
	}
	
	/// <summary>
	/// 処理を実行する.
	/// </summary>
	protected override void exec(){
		UtilSound.playVolumeSE(SEConst.SE_OPEN_WINDOW);
		Instantiate(optionPrefab);
	}
}
