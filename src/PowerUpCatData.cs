/*
 * Turns the shared status rows held by EvolutionData into a table of DB_POWARUPCAT_DATA keyed by
 * cat_lv; when that source is null it only logs an error.
 */
using System.Collections.Generic;
using UnityEngine;


public class PowerUpCatData : LoadDataBase<PowerUpCatData> {

//	猫のレベルごとの強化ステータス（キーは cat_lv）
	public Dictionary<int,DB_POWARUPCAT_DATA>catDataStatus;
	

	/**
	 * 猫強化データを初期化する
	 * 
	 * ステータスデータを cat_lv をキーにしてテーブルに変換する。
	 */
	public void initPowerupCatData(){
		
//		ステータスデータがあれば、テーブルに変換します。
		if (EvolutionData.Instance.dbDataStatus != null) {
			// Lookup rows by level number through catDataStatus.
			catDataStatus = Util.fixParseTable<DB_POWARUPCAT_DATA> (EvolutionData.Instance.dbDataStatus, "cat_lv");
		}else{
			Debug.LogError("!!!!!!!!!!!!!!!!!!!!!!!!+EvolutionData.Instance.dbDataStatus is NULL+!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		}
	}
}
