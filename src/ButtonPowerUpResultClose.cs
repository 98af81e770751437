/*
 * Cancel button that plays the cancel sound and closes the PowerUpResult two transforms above it.
 */
using UnityEngine;

public class ButtonPowerUpResultClose : ButtonBase {
	private PowerUpResult result;

	override protected void Awake(){
		base.Awake();
		result = transform.parent.parent.GetComponent<PowerUpResult>();
	}

	override protected void exec(){
		_execFlg = true;
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);
		result.close();
	}
}
