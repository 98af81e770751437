/*
 * A cat image of the ranking list: the same id, sprite and load flag as the camera gacha list's.
 */
using UnityEngine;

public class RANKING_CAT_IMAGE_DATA : CAMERA_GACHA_IMAGE_DATA
{
	public RANKING_CAT_IMAGE_DATA(int id, Sprite img = null, bool loadFlag = false) : base(id, img, loadFlag)
	{
	}
}
