/*
 * Button that plays a short click and opens the NumberList on its parent.
 */
using UnityEngine;

public class ButtonOpenList : ButtonBase {
	NumberList numberList;

	override protected void Awake(){
		base.Awake();
		numberList = transform.parent.GetComponent<NumberList>();
	}

	override protected void exec(){
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		// With one column or fewer, the list stays closed.
		if(numberList.columNum > 1){
			numberList.openList();
		}
	}
}
