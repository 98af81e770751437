/*
 * Button that plays the short button sound, raises _execFlg and calls catListInit with no callback
 * on the UserCatDeckData loader singleton to move to the cat list screen.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// ネコ一覧画面に遷移するボタン
/// </summary>
public class ButtonCatSelectList : ButtonBase {

    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonCatSelectList()
    {
    }

	// ------------------------------------------------------------------------
	// protected

	/// <summary>
	/// ボタンの処理
	/// </summary>
	protected override void exec() {
        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);

        // Nothing in this class lowers the flag again; the transition is left to catListInit.
        this._execFlg = true;

        // 画面遷移
        LoadDataBase<UserCatDeckData>.Instance.catListInit(null);
    }
}
