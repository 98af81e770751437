/*
 * Close button for the NekonabeResult window, which it finds two levels up the hierarchy in Awake;
 * pressing it sets the executed flag, plays the cancel sound and calls close on that window.
 */
using UnityEngine;

/// <summary>
/// ねこ鍋結果を閉じる.
/// </summary>
public class ButtonNekonabeResultClose : ButtonBase {

	private NekonabeResult result;
	
	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		result = transform.parent.parent.GetComponent<NekonabeResult>();
	}
	
	/// <summary>
	/// ボタンアクション.
	/// </summary>
	protected override void exec()
	{
		Debug.Log("=======Nekonabe Result Button ON!");

		_execFlg = true;

		//閉じるボタンSE
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);

		result.close();
	}
}
