using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ホーム画面のお知らせアイコン
/// </summary>
public class HomeNoticeIcon : MonoBehaviour {

	//リスト
	public List<GameObject> noticeIconList = new List<GameObject> ();

	/// <summary>
	/// Awake
	/// </summary>
	void Awake () {
		
		//リストをループ
		foreach (GameObject obj in noticeIconList) {
			
			//NEWを非表示に
			obj.SetActive(false);
		}
	}
	
	/// <summary>
	/// Update
	/// </summary>
	void Update () {
		
		//リストをループ
		foreach(InfoNoData infoNoData in LoadDataBase<HomeData>.Instance.infoNoDataList) {
			
			//お知らせだったら
			if(infoNoData.id == 1) {
				
				//タグ名の作成
				string tag = "info_id_" + infoNoData.id;

				//現在のお知らせNoの取得
				int infoNo = PlayerPrefs.GetInt(tag, 0);

				//NEWを表示する?
				noticeIconList[infoNoData.id - 1].SetActive(infoNoData.no > infoNo);
			}
		}
	}
}
