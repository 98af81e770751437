/*
 * Button that plays the short button sound and instantiates rankingPrefab to open the ranking
 * view, leaving _execFlg as it is.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// ランキングへ遷移するボタン
/// </summary>
public class ButtonRanking : ButtonBase {

    public GameObject confirmPopupPrefab;
    /// <summary>
    /// Instantiated as a new root object on every press.
    /// </summary>
    public GameObject rankingPrefab;
    

    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonRanking()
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

        Instantiate(rankingPrefab);
    }
}
