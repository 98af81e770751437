/*
 * Home menu button that creates the device change password popup from deviceChangePasswordPrefab
 * as a root object, then closes the menu by destroying the nearest HomeMenu on this object or its
 * ancestors.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// パスワード表示画面を開く
/// </summary>
public class ButtonMenuDeviceChange : ButtonBase {
    public GameObject deviceChangePasswordPrefab;


    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonMenuDeviceChange()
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
        UtilSound.playVolumeSE(SEConst.SE_OPEN_WINDOW);

        // The popup is created before the menu is destroyed; the Destroy below needs a HomeMenu on
        // this object or an ancestor.
        Instantiate(deviceChangePasswordPrefab);

        //閉じる処理
        Destroy(gameObject.GetComponentInParent<HomeMenu>().gameObject);
    }
}
