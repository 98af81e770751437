using UnityEngine;

/// <summary>
///  ホーム画面のプレイヤー情報の鈴数
/// </summary>
public class HomePlayerBell : HomeString {

	/*-------------------------------------------------------------------------------
		Start
	-------------------------------------------------------------------------------*/
	protected override void Start () {
		
		//Startの親処理
		base.Start ();
		
		//テキストの表示
		setText (homeMain.playerSts.bell.ToString ());
	}
	
	/*-------------------------------------------------------------------------------
		Update
	-------------------------------------------------------------------------------*/
	void Update () {
		
		//テキストの表示
		setText (homeMain.playerSts.bell.ToString ());
	}
}
