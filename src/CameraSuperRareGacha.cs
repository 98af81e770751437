/*
 * Fills in a premium prize-draw panel. Awake moves the object under the scene's "Panel" object and
 * resets its scale. init must then be called to set the labels from its arguments and the stored
 * ticket count, and to request up to three character sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class CameraSuperRareGacha : MonoBehaviour {

	public UILabel SRTicketNum;
	public UILabel gachaName;
	public UILabel gachaCloseDay;
	public UILabel gachaDetail;

	public UI2DSprite chara1;
	public UI2DSprite chara2;
	public UI2DSprite chara3;

	public static GameObject Instantiate( GameObject prefab,Vector3 pos){
		GameObject go = UnityEngine.Object.Instantiate( prefab,pos, Quaternion.identity) as GameObject;
		return go;
	}
	private void Awake(){
		// Needs an active object named "Panel" in the scene when this object wakes.
		this.transform.parent = GameObject.Find("Panel").transform;
		this.transform.localScale = new Vector3(1f,1f);
	}
	/// <summary>
	/// cat_id_list must hold at least three ids; an id of 0 skips that slot and keeps its current
	/// sprite.
	/// </summary>
	public void init(List<int> cat_id_list,string gacha_name,string gacha_close_day,string gacha_detail){
		this.SRTicketNum.text = LoadDataBase<CameraGachaData>.Instance.haveSRTicketNum.ToString();
		this.gachaName.text = gacha_name;
		this.gachaCloseDay.text = gacha_close_day+"まで";
		this.gachaDetail.text = gacha_detail;

		if(cat_id_list[0]!=0){
			// The callback assigns the sprite only once it arrives, so pictures may appear after
			// init returns.
			Util.getUnitSprite( cat_id_list[0], delegate(Sprite obj){
				chara1.sprite2D = obj;
			}, "m");
		}

		if(cat_id_list[1]!=0){
			Util.getUnitSprite( cat_id_list[1], delegate(Sprite obj){
				chara2.sprite2D = obj;
			}, "m");
		}

		if(cat_id_list[2]!=0){
			Util.getUnitSprite( cat_id_list[2], delegate(Sprite obj){
				chara3.sprite2D = obj;
			}, "m");
		}

	}

	private void Update(){

	}

}
