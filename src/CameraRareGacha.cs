/*
 * Shows one fish lottery panel. Awake puts it under Panel at unit scale. init copies both button
 * titles and the held fish count from CameraGachaData, fills the name, closing day and detail
 * labels, and asks for up to three pickup cat sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraRareGacha : MonoBehaviour {	
	
	public UILabel	rareOneTitle;

	public UILabel rareMultiTitle;
	
	public UILabel fishNum;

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
		rareOneTitle.text = LoadDataBase<CameraGachaData>.Instance.rareGachaOneTitle;
		rareMultiTitle.text = LoadDataBase<CameraGachaData>.Instance.rareGachaMultiTitle;

		gachaName.text = gacha_name;
		// The closing day is shown with まで added to the end.
		gachaCloseDay.text = gacha_close_day + "まで";
		gachaDetail.text = gacha_detail;

        // The count is copied once in init, so it does not follow later changes until the panel is
        // built again.
        fishNum.text = LoadDataBase<CameraGachaData>.Instance.haveFishNum.ToString() ;
		
		// Indexes 0 to 2 are read, so the list must have at least three entries. An id of 0 leaves
		// that slot as it is, and each sprite is assigned in the getUnitSprite callback.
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
