using UnityEngine;

/// <summary>
///  ホーム画面のプレイヤー情報のレベル
/// </summary>
public class HomePlayerLv : HomeString {

	/*-------------------------------------------------------------------------------
		Start
	-------------------------------------------------------------------------------*/
	protected override void Start () {
		
		//Startの親処理
		base.Start ();
		
		//テキストの表示
		setText (homeMain.playerSts.lv.ToString ());
	}
	
	/*-------------------------------------------------------------------------------
		Update
	-------------------------------------------------------------------------------*/
	void Update () {
		
		//テキストの表示
		setText (homeMain.playerSts.lv.ToString ());
	}
}
