/*
 * When pressed, plays the short button sound and passes the resource list prefab to
 * cafeListController.Instantinate.
 */
using UnityEngine;


public class StoryButtonCafeResource : ButtonBase
{
	public GameObject cafeResourceListPrefab;

	protected override void exec()
	{
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		cafeListController.Instantinate(cafeResourceListPrefab);
	}
}
