/*
 * Button that raises _execFlg, plays the long button sound and opens the shop in Shop mode with no
 * callback through the ShopData loader singleton.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// ショップに遷移するボタン
/// </summary>
public class ButtonShop : ButtonBase {

    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonShop()
    {
    }


	// ------------------------------------------------------------------------
	// protected

	/// <summary>
	/// ボタンの処理
	/// </summary>
	protected override void exec() {
        // ButtonMenuExchange makes the same shopInit call, but with Exchange mode.
        this._execFlg = true;

        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);

        // 画面遷移
        LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Shop, null);
    }
}
