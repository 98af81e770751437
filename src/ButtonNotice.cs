/*
 * Button that opens the notice view by playing the open-window sound and instantiating
 * noticePrefab as a new root object, without touching _execFlg.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// お知らせを開く
/// </summary>
public class ButtonNotice : ButtonBase {
    public GameObject noticePrefab;


    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonNotice()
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

        // The instance is created with no parent, at the position saved in the prefab.
        Instantiate(noticePrefab);
    }
}
