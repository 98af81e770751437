/*
 * Button that raises _execFlg, plays the short button sound and asks the UserCatDeckData loader
 * singleton to start the deck edit screen, with no completion callback and 0 as the second
 * argument.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// デッキ編集画面に遷移するボタン
/// </summary>
public class ButtonCatSelectDeck : ButtonBase {

    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonCatSelectDeck()
    {
    }

	// ------------------------------------------------------------------------
	// protected

	/// <summary>
	/// ボタンの処理
	/// </summary>
	protected override void exec() {
        // Nothing in this class lowers the flag again; the transition is left to deckEditInit.
        this._execFlg = true;

        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);

        // 画面遷移
        LoadDataBase<UserCatDeckData>.Instance.deckEditInit(null, 0);
    }
}
