/*
 * Button that plays the long button sound, raises _execFlg and calls initAlbum on the AlbumData
 * loader singleton to move to the cat album screen.
 */
using UnityEngine;


//----------------------------------------------------------------------------
/// <summary>
/// ネコアルバム画面に遷移するボタン
/// </summary>
public class ButtonAlbum : ButtonBase {

    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonAlbum()
    {
    }

	// ------------------------------------------------------------------------
	// protected

	/// <summary>
	/// ボタンの処理
	/// </summary>
	protected override void exec() {
        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);

        this._execFlg = true;
        // The album loader singleton carries out the transition; this button only starts it.
        LoadDataBase<AlbumData>.Instance.initAlbum();
    }
}
