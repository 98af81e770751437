/*
 * Share button of the preview window. It plays a sound and passes a hashtag, a link and the
 * captured screenshot path to SocialConnector.Share.
 */
using UnityEngine;

public class ButtonSpreadExec : ButtonBase {
	//ボタンが押されたときの当たり判定処理.
	protected override void hitTest() {
		Util.setHitEnable (true);
		base.hitTest();
		Util.setHitEnable (false);
	}
	
	/// <summary>
	/// ボタンを押したときの処理.
	/// </summary>
	protected override void exec() {
		UtilSound.playVolumeSE (SEConst.SE_BUTTON_LONG);

		string persId = string.Empty;
		persId = Application.persistentDataPath + "/nekosaba.png";
		SocialConnector.Share ("#ねこさば ","http://game.example",persId);
	}
}
