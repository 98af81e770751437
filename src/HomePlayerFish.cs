using UnityEngine;

/// <summary>
///  ホーム画面のプレイヤー情報の魚数
/// </summary>
public class HomePlayerFish : HomeString {

	/*-------------------------------------------------------------------------------
		Start
	-------------------------------------------------------------------------------*/
	protected override void Start () {
		
		//Startの親処理
		base.Start ();
		
		//テキストの表示
		setText (homeMain.playerSts.fish.ToString ());
	}
	
	/*-------------------------------------------------------------------------------
		Update
	-------------------------------------------------------------------------------*/
	void Update () {
		
		//テキストの表示
		setText (homeMain.playerSts.fish.ToString ());
	}
}
