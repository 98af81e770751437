/*
 * Button that opens the menu by playing the open-window sound and instantiating menuPrefab,
 * without touching _execFlg.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// Menuへ遷移するボタン
/// </summary>
public class ButtonMenu : ButtonBase {
    /// <summary>
    /// Prefab assigned in the Inspector; each press creates a new root instance of it.
    /// </summary>
    public GameObject menuPrefab;


    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonMenu()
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

        Instantiate(menuPrefab);
    }
}
