/*
 * Button that raises _execFlg, plays the long button sound and calls friendInit on the FriendData
 * loader singleton to move to the friend list.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// フレンドリストへ遷移するボタン
/// </summary>
public class ButtonMenuFriend : ButtonBase {

    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonMenuFriend()
    {
    }


	// ------------------------------------------------------------------------
	// protected

	/// <summary>
	/// ボタンの処理
	/// </summary>
	protected override void exec() {
        // The flag stays raised; this class has no path that lowers it.
        this._execFlg = true;

        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);

        // 画面遷移
        LoadDataBase<FriendData>.Instance.friendInit();
    }
}
