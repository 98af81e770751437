using UnityEngine;
using System.Collections.Generic;

public class DB_POWARUPCAT_DATA : DataStore {
	//	key : cat_lv
	public int cat_lv;
//	cat_hp : cat_hp
	public int cat_hp;
//	cat_atk : cat_atk
	public int cat_atk;
//	cat_speed : cat_speed
	public int cat_speed;

	/**
	 * ストアバリュー
	 * 
	 * ディクショナリ型のデータを、変数に保管する処理です。
	 */
	public override void storeValue (Dictionary<string, object> data)
	{
//		cat_lv : cat_lv
		cat_lv = ToInt( data["cat_lv"] );
//		cat_hp : cat_hp
		cat_hp = ToInt( data["cat_hp"] );
//		cat_atk : cat_atk
		cat_atk = ToInt( data["cat_atk"] );
//		cat_speed : cat_speed
		cat_speed = ToInt( data["cat_speed"] );
	}

}
