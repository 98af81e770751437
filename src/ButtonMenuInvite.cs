/*
 * Home menu button that opens the invite popup under the object named "Panel" and resets its local
 * scale, then destroys the HomeMenu ancestor, following the same steps as ButtonMenuCode.
 */
using UnityEngine;

public class ButtonMenuInvite : ButtonBase {

    public GameObject invitePrefab;


    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonMenuInvite()
    {
    }


	// ------------------------------------------------------------------------
	// protected

	/// <summary>
	/// ボタンの処理
	/// </summary>
    protected override void exec() {
        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_OPEN_WINDOW);

        this._execFlg = true;

        GameObject popup = Instantiate(invitePrefab) as GameObject;
        // Assigning transform.parent keeps the world scale, which is why the next line resets
        // localScale to one.
        popup.transform.parent = GameObject.Find("Panel").transform;
        popup.transform.localScale = Vector3.one;

        //閉じる処理
        Destroy(gameObject.GetComponentInParent<HomeMenu>().gameObject);
    }
}
