using UnityEngine;

/// <summary>
/// 覚醒結果を閉じる.
/// </summary>
public class ButtonKakuseiResultClose : ButtonBase {

	private KakuseiResult result;

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		result = transform.parent.parent.GetComponent<KakuseiResult>();
	}

	/// <summary>
	/// ボタンアクション.
	/// </summary>
	protected override void exec()
	{
		Debug.Log("=======Kakusei Result Button ON!");

		_execFlg = true;

		//閉じるボタンSE
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);

		result.close();
	}
}
