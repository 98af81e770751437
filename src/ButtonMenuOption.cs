/*
 * Home menu button that plays the open-window sound, instantiates optionPrefab as a root object
 * and destroys the HomeMenu found on this object or its ancestors.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// オプション画面を開く
/// </summary>
public class ButtonMenuOption : ButtonBase {
    public GameObject optionPrefab;


    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonMenuOption()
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

        // Unlike the serial code and invite popups, the option screen is not parented under Panel.
        Instantiate(optionPrefab);

        //閉じる処理
        Destroy(gameObject.GetComponentInParent<HomeMenu>().gameObject);
    }
}
