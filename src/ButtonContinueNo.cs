/*
 * Declines the continue offer: it locks itself, disables the Continue component two levels up,
 * destroys its parent and instantiates the lose dialog.
 */
using UnityEngine;

/// <summary>
/// ButtonContinueNo クラス.
/// </summary>
[AddComponentMenu("Scripts/Buttons/ButtonContinue")]
public class ButtonContinueNo : ButtonBase {

	/// <summary>
	/// 負けダイアログ.
	/// </summary>
	public GameObject losePrefab;
	
	/// <summary>
	/// 無効にするか
	/// </summary>
	/// <param name="enable">無効にするならば、 <c>true</c>.</param>
	public void setEnable(bool enable) {
		// The flag is the inverse of enable: setEnable(false) sets _execFlg to true.
		_execFlg = !enable;
	}
	
	/// <summary>
	/// 行動.
	/// </summary>
	protected override void exec(){
		//強制的に実行状態にして、他のボタンを押されないように
		_execFlg = true;
		
		this.transform.parent.parent.GetComponent<Continue>().setEnable(false);
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);
		Destroy(transform.parent.gameObject);
		Instantiate(losePrefab);
	}
}
