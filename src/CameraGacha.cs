/*
 * Shows one free lottery panel. Awake moves it under the object named Panel at unit scale. init
 * fills its name, closing day and detail labels and asks for up to three pickup cat sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraGacha : MonoBehaviour {

	public UILabel gachaName;
	public UILabel gachaCloseDay;
	public UILabel gachaDetail;

	public UI2DSprite chara1;
	public UI2DSprite chara2;
	public UI2DSprite chara3;

	public static GameObject Instantiate(GameObject prefab, Vector3 pos){
		GameObject go	= Instantiate( prefab, pos, Quaternion.identity ) as GameObject;
		return go;
	}

	void Awake(){
		this.transform.parent = GameObject.Find("Panel").transform;
		this.transform.localScale = new Vector3(1f,1f);
	}
		
	public void init(List<int> cat_id_list, string gacha_name, string gacha_close_day, string gacha_detail)
	{
		gachaName.text = gacha_name;
		gachaCloseDay.text = gacha_close_day;
		gachaDetail.text = gacha_detail;

		// init reads indexes 0 to 2, so the list needs at least three entries. An id of 0 leaves
		// that slot's sprite as it was, and each sprite is set only when Util.getUnitSprite calls
		// back.
		if(cat_id_list[0] != 0)
		{
			Util.getUnitSprite(cat_id_list[0], (Sprite obj) => { chara1.sprite2D = obj; }, "m");
		}
		if(cat_id_list[1] != 0)
		{
			Util.getUnitSprite(cat_id_list[1], (Sprite obj) => { chara2.sprite2D = obj; }, "m");
		}
		if(cat_id_list[2] != 0)
		{
			Util.getUnitSprite(cat_id_list[2], (Sprite obj) => { chara3.sprite2D = obj; }, "m");
		}
	}

	void Update(){
	}
}
