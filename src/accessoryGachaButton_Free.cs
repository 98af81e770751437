/*
 * Button that plays the short sound and opens listPrefab through accessoryGachaListController with
 * index 0.
 */
using UnityEngine;

public class accessoryGachaButton_Free : ButtonBase {

	public GameObject listPrefab;

	protected override void exec()
	{
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		
		accessoryGachaListController.Instantinate(listPrefab, 0);
	}
}
