/*
 * Plus button that increments the use count on the parent PowerUpItemUseNum.
 */
using UnityEngine;

public class ButtonPuls : ButtonBase {
	private PowerUpItemUseNum powerUpItemUseNum;

	override protected void Awake(){
		base.Awake();
		enabledHold = true;
		powerUpItemUseNum = transform.parent.GetComponent<PowerUpItemUseNum>();
	}

	override protected void exec(){
		// With usedNum below one or enableButtonFlag off, the press does nothing, not even a
		// sound.
		if(powerUpItemUseNum.usedNum >= 1 && powerUpItemUseNum.enableButtonFlag ){
			UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
			powerUpItemUseNum.addNum();
		}
	}
}
