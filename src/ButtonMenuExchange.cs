/*
 * Button that raises _execFlg, plays the long button sound and opens the shop in Exchange mode
 * through the ShopData loader singleton, the same call that ButtonUseCan.gotoShop makes.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// ネコ交換に遷移するボタン
/// </summary>
public class ButtonMenuExchange : ButtonBase {

    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonMenuExchange()
    {
    }


	// ------------------------------------------------------------------------
	// protected

	/// <summary>
	/// ボタンの処理
	/// </summary>
	protected override void exec() {
        this._execFlg = true;

        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);

        // 画面遷移
        LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Exchange, null);
    }
}
