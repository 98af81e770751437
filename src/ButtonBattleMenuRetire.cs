/*
 * Asks for confirmation before giving up the battle. exec keeps _execFlg true while the dialog is
 * open. The retire callback sets BattleMain.retireFlg and destroys the object two levels up, while
 * caecel only clears _execFlg again.
 */
using UnityEngine;

/// <summary>
/// ButtonBattleMenuRetire.
/// </summary>
[AddComponentMenu("Scripts/Buttons/ButtonBattleMenuRetire")]
public class ButtonBattleMenuRetire : ButtonBase {

	/// <summary>
	/// ダイアログ.
	/// </summary>
	public GameObject dialogPrefab;
	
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
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		
		//強制的に実行状態にして、他のボタンを押されないように
		_execFlg = true;
		
		DialogPopup.popup(dialogPrefab,
						"本当にあきらめるにゃ？",
						"確認",
						new VoidCallback(retire),
						new VoidCallback(caecel),
						DialogPopup.Type.IIE_HAI);
	}

	/// <summary>
	/// リタイアする.
	/// </summary>
	private void retire(){
		BattleMain.retireFlg = true;
		Destroy(transform.parent.parent.gameObject);
	}

	/// <summary>
	/// 中止する.
	/// </summary>
	private void caecel(){
		_execFlg = false;
	}
}
