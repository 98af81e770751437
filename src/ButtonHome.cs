using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// ホーム画面に戻るボタン
/// </summary>
public class ButtonHome : ButtonBase
{

	// ------------------------------------------------------------------------
	// Constructor

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ButtonHome()
	{
	}


	// ------------------------------------------------------------------------
	// protected

	/// <summary>
	/// ボタンの処理
	/// </summary>
	protected override void exec()
	{
        this._execFlg = true;

        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);

        // 画面遷移
        LoadDataBase<HomeData>.Instance.homeInit();
    }
}
