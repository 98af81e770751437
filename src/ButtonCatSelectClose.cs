/*
 * Button that closes the cat list by playing the cancel sound, raising _execFlg and destroying its
 * grandparent GameObject, which is taken to be the root of the list.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// ネコ一覧を閉じるボタン
/// </summary>
public class ButtonCatSelectClose : ButtonBase {

	// ------------------------------------------------------------------------
	// public

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ButtonCatSelectClose() {
    }


	// ------------------------------------------------------------------------
	// protected

	/// <summary>
	/// ボタンの処理
	/// </summary>
	protected override void exec(){
        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);

        this._execFlg = true;
        // Unity's Destroy takes effect at the end of the frame, so the rest of this call still
        // runs.
        Destroy(base.transform.parent.parent.gameObject);
    }
}
