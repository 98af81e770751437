/*
 * Builds one skill entry on the party panel. The static Instantiate clones a prefab and hands it a
 * Cat through setCat. Awake moves the clone under the scene object named "Panel" and hides both
 * buttons and the unusable label. Start then fills in the name and detail text, requests the cat's
 * sprite and shows one of the two buttons.
 */
using UnityEngine;

public class Skill : MonoBehaviour {

	//============================================================
	//	[UI] 共通
	//============================================================
    public UILabel nameLabel;
    public UILabel detailLabel;
    public UILabel skillDsable;
    public UI2DSprite unitRenderer;
    public GameObject buttonUse;
    public GameObject buttonDisable;

	//============================================================
	//	[プロパティ]
	//============================================================
	private Cat _cat;

	/// <summary>
	/// 猫をセット
	/// </summary>
	/// <param name="cat">猫</param>
	public void setCat( Cat cat ){
		_cat = cat;
	}

	/// <summary>
	/// 猫
	/// </summary>
	public Cat cat{
		get{ return _cat; }
	}

	//============================================================
	//	[static]
	//============================================================

	/// <summary>
	/// Instantiateメソッドをオーバーライド
	/// </summary>
	/// <param name="prefab">プレハブ</param>
	/// <returns>インスタンス</returns>
    public static GameObject Instantiate( GameObject prefab , Cat cat ){
		// インスタンス化
		GameObject go = Instantiate( prefab ) as GameObject;

		// Skillを取得し、引数の情報をセットする
		Skill skillCmp = go.transform.gameObject.GetComponent<Skill>();
		// Awake has already run inside Instantiate by now, so the Cat only has to be set before
		// Start, which is the first place that reads it.
		skillCmp.setCat( cat );

		return go;
    }


	//============================================================
	//	[イベントハンドラ]
	//============================================================

	// Awakeメソッド
	void Awake(){

		// パーティ画面の親を取得し,セット
		GameObject battlePanel = GameObject.Find( "Panel" );
		// Awake runs before setCat, so nothing here may touch _cat. The lookup expects a scene
		// object named "Panel" and makes this clone its child.
		transform.parent = battlePanel.transform;

		// 発動ボタンを消す
		buttonUse.SetActive( false );
		// 未発動ボタンを消す
		buttonDisable.SetActive( false );
		// 発動不能ラベルを消す
		skillDsable.gameObject.SetActive( false );
    }

	// Start メソッド
	void Start(){
		
		// 猫情報のセット
        nameLabel.text = _cat.skillStatus.skillName;
        detailLabel.text = _cat.skillStatus.skillDetail;

		// 猫画像を取得
        Util.getSkillCatSprite( _cat.catID , ( sp ) => { unitRenderer.sprite2D = sp; } );

		// カウントが0ならば
		if( _cat.skillCnt == 0 && ! _cat.isSkillDisable ){
			// 発動ボタンを出す
			buttonUse.SetActive( true );
		}
		// 0でなければ
		else{
			// 未発動ボタンを出す
			buttonDisable.SetActive( true );
		}

		// 発動不能ラベルを出す
		if( _cat.isSkillDisable ){
			// The use button needs a count of 0 and no disable flag. A disabled skill with count 0
			// therefore gets the disable button, and this label is shown on top of it.
			skillDsable.gameObject.SetActive( true );
		}

	}
}
