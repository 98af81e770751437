/*
 * On tap, plays the short button sound and asks the scene's cafeOrderController to try the level
 * up.
 */
using UnityEngine;

public class cafeOrderButtonOK : ButtonBase 
{
	protected override void exec()
	{
		base.exec();

		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		SingletonSceneLocalObject<cafeOrderController>.Instance.exeGrowth();
	}
}
