/*
 * Button that reaches the pot scene in two steps. exec raises _execFlg, plays the short sound and
 * starts deck edit initialisation on the UserCatDeckData loader, passing callbackDeckEditInit;
 * that callback then moves to the "nekonabe" scene.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// 鍋画面に遷移するボタン
/// </summary>
public class ButtonCatSelectPot : ButtonBase {

    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonCatSelectPot()
    {
    }


	// ------------------------------------------------------------------------
	// private

	/// <summary>
	/// デッキ編集画面初期化処理完了時のコールバック
	/// </summary>
	private void callbackDeckEditInit() {
        // Runs only as the callback handed over in exec, so the scene change waits until deck
        // initialisation reports completion.
        SceneBase.moveScene("nekonabe");
    }


	// ------------------------------------------------------------------------
	// protected

	/// <summary>
	/// ボタンの処理
	/// </summary>
	protected override void exec() {
        this._execFlg = true;

        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);

        // 画面遷移
        LoadDataBase<UserCatDeckData>.Instance.deckEditInit(
            new VoidCallback(callbackDeckEditInit), 0
        );
    }
}
