/*
 * Plays the cancel sound and destroys the assigned closePrefab object when pressed.
 */
using UnityEngine;

public class ButtonSerialCodeClose : ButtonBase
{
	public GameObject closePrefab;
	
	protected override void exec()
	{
		_execFlg = true;
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);
		Destroy(closePrefab);
	}
}
