/*
 * Button that raises _execFlg, plays the long button sound and calls missionInit on the
 * MissionData loader singleton to move to the mission screen.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// ミッションへ遷移するボタン
/// </summary>
public class ButtonMission : ButtonBase {

    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonMission()
    {
    }


	// ------------------------------------------------------------------------
	// protected

	/// <summary>
	/// ボタンの処理
	/// </summary>
	protected override void exec() {
        // Set before the transition starts; no code in this class resets it.
        this._execFlg = true;

        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);

        // 画面遷移
        LoadDataBase<MissionData>.Instance.missionInit();
    }
}
