/*
 * Button that raises _execFlg, plays the short button sound and calls accessoryGachaInit on the
 * AccessoryGachaData loader singleton, which starts the move to the accessory gacha screen.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// アクセサリーガチャへ遷移するボタン
/// </summary>
public class ButtonAccessoryGacha : ButtonBase {

    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonAccessoryGacha()
    {}


	// ------------------------------------------------------------------------
	// protected

	/// <summary>
	/// ボタンの処理
	/// </summary>
	protected override void exec() {
        // The flag is raised before the sound and the transition call, and nothing in this class
        // lowers it again.
        this._execFlg = true;

        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);

        // 画面遷移
        LoadDataBase<AccessoryGachaData>.Instance.accessoryGachaInit();
    }
}
