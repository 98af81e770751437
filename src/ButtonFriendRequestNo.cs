/*
 * Skips the friend request after battle: it locks itself, plays the cancel sound, instantiates the
 * result screen and destroys the object two levels up.
 */
using UnityEngine;

/// <summary>
/// ButtonFriendRequestNo.
/// </summary>
[AddComponentMenu("Scripts/Buttons/ButtonFriendRequestNo")]
public class ButtonFriendRequestNo : ButtonBase {
	
	/// <summary>
	/// リザルトのプレハブ.
	/// </summary>
	public GameObject resultPrefab;
	
	/// <summary>
	/// 行動開始.
	/// </summary>
	protected override void exec() {
		//強制的に実行状態にして、他のボタンを押されないように
		_execFlg = true;
		
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);
		Instantiate(resultPrefab);
		Destroy(transform.parent.parent.gameObject);
	}
}
