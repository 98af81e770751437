/*
 * Entry in a NumberList's dropdown: tapping it selects the number shown on its label and closes
 * the list.
 */
using UnityEngine;

public class ButtonSelectNum : ButtonBase {
	NumberList numberList;
	private UILabel label;
	
	override protected void Awake(){
		base.Awake();
		label = transform.FindChild("Label").GetComponent<UILabel>();
	}
	
	void Start(){
		numberList = transform.parent.parent.parent.GetComponent<NumberList>();
	}

	override protected void exec(){
		// Util.hitPos is scaled by 360 for this test; taps outside the window are ignored.
		if (numberList.isInsideWindow (Util.hitPos * 360f)) {
			UtilSound.playVolumeSE (SEConst.SE_BUTTON_SHORT);
			// The label must hold an integer, or int.Parse throws.
			numberList.selectedNum = int.Parse (label.text);
			numberList.closeList ();
		}
	}
}
