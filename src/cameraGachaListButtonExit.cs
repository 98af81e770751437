/*
 * Plays the cancel sound and closes the scene's camera gacha list.
 */
using UnityEngine;

public class cameraGachaListButtonExit : ButtonBase
{
	
	protected override void exec()
	{
		base.exec();
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);

        SingletonSceneLocalObject<cameraGachaListController>.Instance.closeList();
	}
	
}
