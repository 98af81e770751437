/*
 * Plays the cancel sound and destroys the object assigned to closePrefab.
 */
using UnityEngine;

public class ButtonOptionClose : ButtonBase
{
	[SerializeField]
	public GameObject closePrefab = default(GameObject);
	
	protected override void exec ()
	{
		_execFlg = true;

		// [SE] 戻るボタン
		UtilSound.playVolumeSE (SEConst.SE_BUTTON_CANCEL);
		
		Destroy (closePrefab);
	}
}
