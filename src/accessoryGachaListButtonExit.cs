/*
 * Exit button for the gacha list that plays the cancel sound and closes the list through the
 * scene's controller.
 */
using UnityEngine;

public class accessoryGachaListButtonExit : ButtonBase {

	/// <summary>
	/// Hits are switched on only around the base update; OnDestroy switches them back on.
	/// </summary>
	protected override void Update()
	{
		Util.setHitEnable(true);
		base.Update();
		Util.setHitEnable(false);
	}
	
	protected override void exec()
	{
		base.exec();
		
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);

		SingletonSceneLocalObject<accessoryGachaListController>.Instance.closeList();
	}

	void OnDestroy() {
		Util.setHitEnable(true);
	}
}
