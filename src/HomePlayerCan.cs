using UnityEngine;

/// <summary>
///  ホーム画面のプレイヤー情報の缶数
/// </summary>
public class HomePlayerCan : HomeString {

	/*-------------------------------------------------------------------------------
		Start
	-------------------------------------------------------------------------------*/
	protected override void Start () {
	
		//Startの親処理
		base.Start ();
	
		//テキストの表示
		setText (homeMain.playerSts.can.ToString ());
	}
	
	/*-------------------------------------------------------------------------------
		Update
	-------------------------------------------------------------------------------*/
	void Update () {
	
		//テキストの表示
		setText (homeMain.playerSts.can.ToString ());
	}
}
