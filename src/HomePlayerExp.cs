using UnityEngine;

/// <summary>
///  ホーム画面のプレイヤー情報の経験値
/// </summary>
public class HomePlayerExp : MonoBehaviour {

	//ホームメイン
	protected HomeMain homeMain;
	
	//ゲージ
	Gauge gauge;

	/*-------------------------------------------------------------------------------
		Awake
	-------------------------------------------------------------------------------*/
	void Awake () {
	
		//ホームメインの取得
		homeMain = GameObject.Find ("homeMain").GetComponent<HomeMain> ();
		
		//ゲージの取得
		gauge = transform.FindChild ("expCover").GetComponent<Gauge> ();		
	}

	/*-------------------------------------------------------------------------------
		Start
	-------------------------------------------------------------------------------*/
	void Start () {
	
		//ゲージのMax値の設定
		gauge.setMaxValue(homeMain.playerSts.maxExp - homeMain.playerSts.minExp);
	}
	
	/*-------------------------------------------------------------------------------
		Update
	-------------------------------------------------------------------------------*/
	void Update () {
	
		//ゲージのMax値の設定
		gauge.setMaxValue(homeMain.playerSts.maxExp - homeMain.playerSts.minExp);

		//ゲージの表示
		gauge.setValue(homeMain.playerSts.exp - homeMain.playerSts.minExp, false);
	}
}
