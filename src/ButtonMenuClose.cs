/*
 * Button that closes the menu screen by playing the cancel sound, raising _execFlg and destroying
 * its grandparent GameObject, which is the menu root in this layout.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// メニュー画面を閉じるボタン
/// </summary>
public class ButtonMenuClose : ButtonBase {

    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonMenuClose()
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
        // Requires the button to sit two levels below the menu root; with a different hierarchy, a
        // different object is destroyed.
        Destroy(base.transform.parent.parent.gameObject);
    }
}
