/*
 * Home menu button that opens the serial code popup under the object named "Panel", then destroys
 * the enclosing HomeMenu object to close the menu.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// シリアルコード入力画面を開く
/// </summary>
public class ButtonMenuCode : ButtonBase {
    public GameObject serialCodePrefab;


    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonMenuCode()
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

        GameObject popup = Instantiate(serialCodePrefab) as GameObject;
        // GameObject.Find looks up an active object named "Panel"; if there is none, this line
        // throws.
        popup.transform.parent = GameObject.Find("Panel").transform;
        // Assigning transform.parent keeps the world scale, so the local scale is reset to one to
        // match the panel's space.
        popup.transform.localScale = Vector3.one;

        //閉じる処理
        Destroy(gameObject.GetComponentInParent<HomeMenu>().gameObject);
    }
}
