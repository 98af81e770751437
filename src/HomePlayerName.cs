using UnityEngine;

/// <summary>
///  ホーム画面のプレイヤー情報の名前
/// </summary>
public class HomePlayerName : HomeString {

	/*-------------------------------------------------------------------------------
		Start
	-------------------------------------------------------------------------------*/
	protected override void Start () {

		//Startの親処理
		base.Start ();

		//テキストの表示
		setText (homeMain.playerSts.name);
	}

	/*-------------------------------------------------------------------------------
		Update
	-------------------------------------------------------------------------------*/
	void Update () {

		//テキストの表示
		setText (homeMain.playerSts.name);
	}
}
