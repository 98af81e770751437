/*
 * Button that closes the birthday popup: it plays the cancel sound, raises _execFlg and calls
 * onYes on the BirthdayPopup found on its grandparent object.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// 誕生日ポップアップを閉じるボタン
/// </summary>
public class ButtonBirthdayPopupClose : ButtonBase {

    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonBirthdayPopupClose()
    {
    }

	// ------------------------------------------------------------------------
	// protected

	/// <summary>
	/// ボタンの処理
	/// </summary>
	protected override void exec() {
        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);

        this._execFlg = true;
        // Assumes the button sits exactly two levels below the BirthdayPopup object; otherwise bp
        // is null and the onYes call throws.
        BirthdayPopup bp = base.transform.parent.parent.gameObject.GetComponent<BirthdayPopup>();
        bp.onYes();
    }
}
