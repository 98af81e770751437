/*
 * When pressed, plays the short button sound and creates the ranking prefab.
 */
using UnityEngine;


public class StoryButtonRanking : ButtonBase
{
	public GameObject rankingPrefab;

	protected override void exec()
	{
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		Instantiate(rankingPrefab);
	}
}
