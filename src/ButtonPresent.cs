/*
 * Button that plays the short sound, then either shows an OK dialog saying there are no presents
 * when the user's "present_num" is 0, or instantiates presentPrefab to open the present box.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// プレゼントボックスへ遷移するボタン
/// </summary>
public class ButtonPresent : ButtonBase {

    /// <summary>
    /// Dialog prefab used only when there are no presents.
    /// </summary>
    public GameObject confirmPopupPrefab;
    /// <summary>
    /// Present box prefab, instantiated only when the count is not 0.
    /// </summary>
    public GameObject presentPrefab;


    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonPresent()
    {
    }


	// ------------------------------------------------------------------------
	// protected

	/// <summary>
	/// ボタンの処理
	/// </summary>
	protected override void exec() {
        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);

        //プレゼントが0個の時はポップアップ
        if (LoadDataBase<UserData>.Instance.userData.getValue<int>("present_num", 0) == 0)
        {
            // A missing "present_num" key reads as 0 through the default value, so that case also
            // ends up here.
            DialogPopup.popup(this.confirmPopupPrefab, "贈り物はないにゃ！", null, null, null, DialogPopup.Type.OK);
        }
        else
        {
            Instantiate(presentPrefab);
        }
    }
}
