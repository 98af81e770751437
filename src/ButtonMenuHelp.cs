/*
 * Home menu button that creates the help screen from helpPrefab as a root object, then destroys
 * the nearest HomeMenu ancestor to close the menu.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// ヘルプ画面を開く
/// </summary>
public class ButtonMenuHelp : ButtonBase {
    public GameObject helpPrefab;


    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonMenuHelp()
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

        // The help screen is created before the menu is removed, so it already exists when the
        // menu's Destroy takes effect at the end of the frame.
        Instantiate(helpPrefab);

        //閉じる処理
        Destroy(gameObject.GetComponentInParent<HomeMenu>().gameObject);
    }
}
