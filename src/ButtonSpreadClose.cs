/*
 * Close button of the share window. It clears the share button's exec flag, restores the hidden UI
 * through finish, destroys the window and then unloads unused assets.
 */
using UnityEngine;

public class ButtonSpreadClose : ButtonBase {
	//ボタンが押されたときの当たり判定処理.
	protected override void hitTest() {
		// Hits are enabled only around the test, because SpreadWindow disables them while it is
		// open.
		Util.setHitEnable (true);
		base.hitTest();
		Util.setHitEnable (false);
	}

	// 閉じるボタンを押した時解体
	protected override void exec() {
		_execFlg = true;
		UtilSound.playVolumeSE (SEConst.SE_BUTTON_CANCEL);

		// いわゆるバグ対策
		GameObject parent = GameObject.Find("buttonSpread(Clone)");
		parent.transform.FindChild ("root").FindChild ("button").GetComponent<ButtonSpread>().offExecFlg ();

		// いわゆるバグ対策
		parent.transform.FindChild ("root").FindChild ("button").GetComponent<ButtonSpread>().finish ();

		// 解体
		GameObject obj = GameObject.Find ("spreadWindow(Clone)");
		Destroy (obj);

		Resources.UnloadUnusedAssets ();
	}
}
