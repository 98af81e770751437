using UnityEngine;

/// <summary>
/// ホーム画面のプレゼント件数
/// </summary>
public class HomePresentNum : HomeString {

	//背景
	SpriteRenderer bg;
	
	/*-------------------------------------------------------------------------------
		Awake
	-------------------------------------------------------------------------------*/
	protected override void Awake () {
		
		//Awakeの親処理
		base.Awake ();
		
		//背景の取得
		bg = transform.FindChild("presentNumBg").GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Start
	/// </summary>
	protected override void Start () {
		
		//Startの親処理
		base.Start ();
		
		//テキストの表示
		setText (homeMain.playerSts.presentNum.ToString ());
	}
	
	/// <summary>
	/// Update
	/// </summary>
	void Update () {
		
		
		//テキストの表示
		setText (homeMain.playerSts.presentNum.ToString ());
		

		//0だったら
		if (homeMain.playerSts.presentNum == 0 && bg.renderer.enabled) {
			
			//背景非表示
			bg.renderer.enabled = false;
			
			//非表示
			setActive (false);
		}
		else if(homeMain.playerSts.presentNum != 0 && !bg.renderer.enabled) {
			
			//背景表示
			bg.renderer.enabled = true;
			
			//表示
			setActive (true);
		}
	}
}
