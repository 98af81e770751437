/*
 * Plays a skill cut-in for one cat. Instantiate clones the prefab and passes in the Cat. Awake
 * finds BattleMain, spawns a separate name-label object under "Panel" and finds the child sprite
 * renderer. Start sets the sprite and label text and plays a voice and a sound effect. When the
 * animation calls animeFinish, the cat's skill is applied, BattleMain is told to show its labels
 * again, and both the spawned label object and this cut-in are destroyed.
 */
using UnityEngine;

public class SkillCutin : MonoBehaviour {

	//============================================================
	//	[UI] 共通
	//============================================================
	public GameObject	labelPrefab; // ラベルのプレハブ
	private UILabel 	label;		 // スキル名ラベル
	private BattleMain	bm;			 // バトルメイン

	//============================================================
	//	[プロパティ]
	//============================================================
    private SpriteRenderer unitRenderer;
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

		// SkillCutinを取得し、引数の情報をセットする
		SkillCutin skillCut = go.transform.gameObject.GetComponent<SkillCutin>();
		// Awake has already run during Instantiate, so setCat only has to precede Start, which is
		// where _cat is first read.
		skillCut.setCat( cat );

		return go;
	}

	//============================================================
	//	[イベントハンドラ]
	//============================================================

	// Awakeメソッド
	void Awake(){

		// バトルメインを取得し,セット
		bm = GameObject.Find( "battleMain" ).GetComponent<BattleMain>();

		// カットインラベルのインスタンス化
		GameObject labelObject = Instantiate( labelPrefab ) as GameObject;			// インスタンス化
		labelObject.transform.parent = GameObject.Find( "Panel" ).transform;		// パネルをセット
		// The label object sits outside this object's hierarchy. So animeFinish removes it through
		// label.transform.parent, the spawned root, rather than with this object.
		label = labelObject.transform.FindChild( "Label" ).GetComponent<UILabel>();	// スキル名ラベルを取得

		// 猫カットイン画像を取得
		unitRenderer = transform.FindChild( "catCutin" ).GetComponent<SpriteRenderer>();
	}

	// Start メソッド
	void Start () {
		
        // 猫カットイン画像を取得
        Util.getSkillCutinSprite( _cat.catID , (sp) => { unitRenderer.sprite = sp; } );

		// スキル名を取得
		label.text = _cat.skillStatus.skillName;
		
		// スキル台詞
		UtilSound.playVolumeVoice( VoiceConst.VOICE_SKILL , cat.charaID , cat.evolutionStep , false , 0 );
		// The voice call reads the public cat property, so it depends on setCat having been called
		// before Start, just as the sprite and label lines do.
		UtilSound.playVolumeSE( SEConst.SE_START_SKILL );
	}

	// Update メソッド
	void Update () {}

	
	//============================================================
	//	[パブリックメソッド]
	//============================================================

	// スキルアニメ終了
	public void animeFinish(){

		// 発動アニメ
		cat.useSkill();

		// ラベルを出す
		bm.setLabelVisible(true);

		// ラベルを削除する
		Destroy( label.transform.parent.gameObject );

		// カットインを削除
		Destroy( gameObject );
	}
}
