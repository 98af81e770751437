/*
 * Animates one cat's experience gain on the result screen. Start places level and experience
 * labels over this panel and sets the gauge to the cat's experience before the battle. After
 * plusStart, Update raises the gauge each frame and levels up at each full bar until it reaches
 * the after-battle level and experience. statusFix then writes the final values and finishFlg
 * turns true; a tap skips straight to that final state.
 */
using UnityEngine;

public class ResultCat : MonoBehaviour {

	private const int DUMMY_MAX_EXP = 100;
	private const int EXP_SPEEDUP_VAL = 100;

	private CatResultStatus _sts;
	public GameObject lvupPrefab;
	public GameObject lvPrefab;
	private UILabel lvLabel;
	public GameObject expPrefab;
	private UILabel expLabel;
	//経験値ゲージ
	private Gauge gauge;

	private int lvValue;
	private int lvGainValue;
	private int gaugeValue;

	//増減スタートフラグ
	private bool startFlg;
	private bool _finishFlg;

	public void setSts(CatResultStatus sts){
		this._sts = sts;
	}

	public bool finishFlg{

		get {
			return _finishFlg;
		}
	}

	public static GameObject Instantiate(GameObject prefab, Vector3 pos, CatResultStatus sts){
		
		GameObject obj = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
		ResultCat script = obj.transform.gameObject.GetComponent<ResultCat>();
		script.setSts(sts);
		return obj;
	}

	// Use this for initialization
	void Start () {
		
		//自分の親座標を数値反映用に設定する
		GameObject panel = GameObject.Find("Panel").gameObject;
		// Converts this object's world position into Panel space, so the labels created under the
		// Panel sit over it.
		Vector3 localPos = panel.transform.InverseTransformPoint(transform.position);
		
		//Lvラベルを設定
		GameObject tmpLv;
		tmpLv = Instantiate(lvPrefab) as GameObject;
		tmpLv.transform.parent = panel.transform;
		tmpLv.transform.localPosition = localPos;
		lvLabel = tmpLv.transform.FindChild("Label").GetComponent<UILabel>();
		lvValue = _sts.preLv;
		lvLabel.text = lvValue.ToString();

		//expバーを設定
		GameObject tmpExp;
		tmpExp = Instantiate(expPrefab) as GameObject;
		tmpExp.transform.parent = panel.transform;
		tmpExp.transform.localPosition = localPos;
		expLabel = tmpExp.transform.FindChild("Label").GetComponent<UILabel>();
		gauge = transform.FindChild("gaugeCover").GetComponent<Gauge>();
		//経験値ゲージのマックス値設定
		if (_sts.preMaxExp >= 0) {
			Debug.Log(string.Concat(_sts.preMaxExp,";",_sts.preMinExp));
			// With preMin 100, preMax 250 and preExp 180, the label shows 70 to go, the gauge max
			// is 150 and its value is 80.
			expLabel.text = (_sts.preMaxExp - _sts.preExp).ToString();
			gauge.setMaxValue(_sts.preMaxExp - _sts.preMinExp);
			gaugeValue = _sts.preExp - _sts.preMinExp;

		} else {
			// A negative max means the cat had no next level, so the gauge is shown full with the
			// dummy 100 and the label reads MAX.
			expLabel.text = "MAX";
			//ダミー値をいれる
			gaugeValue = DUMMY_MAX_EXP;
			gauge.setMaxValue(gaugeValue);
		}
		gauge.setValue(gaugeValue, false);

		Util.getResultCatSprite( _sts.catID, (Sprite sp) => {
			transform.FindChild("resultStatusFace").GetComponent<SpriteRenderer>().sprite = sp;
		});
		
		//next用のレベルアップ数を設定
		lvGainValue = 0;
	}

	// Update is called once per frame
	void Update () {
		if ( startFlg ) {
			
			//プラスレベルになるまでゲージ増減を行う
			//経験値未到達時・レベルアップ後
			if ((lvValue < _sts.nowLv || gaugeValue < (_sts.nowExp - _sts.nowMinExp)) && _sts.nowMaxExp >= 0) {
				UtilSound.playVolumeSE(SEConst.SE_RESULT_EXP);
				gaugeValue++;
				// The bar length depends on the level being shown: the final level's range, the
				// starting level's range, or the dummy 100 for levels passed in between.
				int tmpMinExp = 0;
				int tmpMaxExp = 0;
				//レベルが変わるたびmin/maxを取得する
				if (lvValue == _sts.nowLv) {
					//最大経験値未到達時
					tmpMinExp = _sts.nowMinExp;
					tmpMaxExp = _sts.nowMaxExp - tmpMinExp;
				} else if (lvValue == _sts.preLv) {
					//レベルアップ時、最大経験値までのカウントが終わってる場合
					tmpMinExp = _sts.preMinExp;
					tmpMaxExp = _sts.preMaxExp - tmpMinExp;
				} else {
					//レベルアップ時
					tmpMinExp = 0;
					tmpMaxExp = DUMMY_MAX_EXP;
				}
				
				//デッド防止
				if (tmpMaxExp - gaugeValue > EXP_SPEEDUP_VAL){
					// The gauge jumps by 100 while it is more than 100 short: with max 1000, 201
					// goes to 301, so a long bar fills in about ten frames.
					gaugeValue += EXP_SPEEDUP_VAL;
				}

				gauge.setValue(gaugeValue, false);
				expLabel.text = (tmpMaxExp - gaugeValue).ToString();
				
				//最大値になったらレベルアップ＆LvUPのラベル表示
				if (gaugeValue >= tmpMaxExp) {
					// A full bar spawns the level-up effect beside the panel, plays the voice, and
					// restarts the gauge at 0 with the next level's range.
					Instantiate(lvupPrefab, new Vector3(transform.position.x + 0.5f, transform.position.y + 0.15f), Quaternion.identity);
					
					UtilSound.playVolumeVoice( VoiceConst.VOICE_LVUP, _sts.charaID, _sts.evoStep );
					lvValue++;
					lvLabel.text = lvValue.ToString();
					
					//演出用レベルアップ値(+X)を加算
					lvGainValue++;
					//初期化
					gaugeValue = 0;

					if (lvValue == _sts.nowLv){
						if (_sts.nowMaxExp >= 0){
							gauge.setMaxValue(_sts.nowMaxExp - _sts.nowMinExp);
						} else {

							gauge.setMaxValue(DUMMY_MAX_EXP);
						}
					} else {
						gauge.setMaxValue(DUMMY_MAX_EXP);
					}
				}
			} else {
				//なんかのバグで増減しなくてフリーズするを防ぐ
				if (_sts.preLv != _sts.nowLv && _sts.nowMaxExp < 0) {
					// When the cat leveled up into a level with no next, the loop above never ran,
					// so the level-up effect plays here once.
					Instantiate(lvupPrefab, new Vector3(transform.position.x + 0.5f, transform.position.y + 0.15f), Quaternion.identity);
					UtilSound.playVolumeVoice( VoiceConst.VOICE_LVUP, _sts.charaID, _sts.evoStep );
				}
				statusFix();
				_finishFlg = true;
				startFlg = false;
			}

			// A tap jumps straight to the final values.
			if ( Util.shotTest() ) {  
				Debug.Log("skip");
				statusFix();
				_finishFlg = true;
				startFlg = false;
			}
		}
	}

	//経験値ゲージの段階保存
	private void statusFix(){
		
		// Writes the after-battle values directly, using the full dummy bar and MAX when there is
		// no next level.
		if (_sts.nowMaxExp >= 0) {
			gauge.setValue(_sts.nowExp - _sts.nowMinExp);
			gauge.setMaxValue(_sts.nowMaxExp - _sts.nowMinExp);
			expLabel.text = (_sts.nowMaxExp - _sts.nowExp).ToString();

		} else {
			gauge.setValue(DUMMY_MAX_EXP);
			gauge.setMaxValue(DUMMY_MAX_EXP);
			expLabel.text = "MAX";
		}
		lvLabel.text = _sts.nowLv.ToString();
	}

	//カウント数増加呼び出し
	public void plusStart(){
		startFlg = true;
	}

}
