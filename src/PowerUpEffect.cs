/*
 * Plays the power-up animation for one cat and item. The static Instantiate stores the cat, item,
 * experience range and level gain; Awake finds the child objects, and Start spawns the cat, loads
 * the item sprite and puts the gauge at startExp on a 0–100 scale. Update does nothing until
 * eatStart sets eatFlg, then raises the gauge one unit per frame, wrapping to 0 with a level-up
 * effect at 100, until upLv levels are shown and endExp is reached, then waits for the cat's idle
 * state. A tap skips to the end; a tap once finished destroys this object and opens PowerUpResult
 * with finishCallback.
 */
using UnityEngine;

public class PowerUpEffect : MonoBehaviour {
	//************************************************************
	// member
	//************************************************************
	private const float INC_VALUE = 1f;
	VoidCallback		finishCallback;

	public GameObject	simpleCatPrefab;
	public GameObject	lvupPrefab;
	public GameObject	resultPrefab;

	SpriteRenderer itemRenderer;
	GameObject		lvUpEffect;
	Animator		effectAnimator;
	Gauge			gauge;
	Animator		catAnimator;

	/// <summary>
	/// startValue is the gauge position on 0–100; lvValue counts the level-ups shown so far.
	/// </summary>
	float	startValue;
	int		lvValue;
	bool	eatFlg;
	bool	finishFlg;

	//************************************************************
	// property
	//************************************************************
	public int catID {
		get	{ return _catID; }
		set	{ _catID = value; }
	} int _catID;

	public CatColorConst catColor {
		get	{ return _catColor; }
		set	{ _catColor = value; }
	} CatColorConst _catColor;

	public int itemID {
		get	{ return _itemID; }
		set	{ _itemID = value; }
	} int _itemID;

	public int charaID {
		get	{ return _charaID; }
		set	{ _charaID = value; }
	} int _charaID;

	public int evoStep {
		get	{ return _evoStep; }
		set	{ _evoStep = value; }
	} int _evoStep;

	public int startExp {
		get	{ return _startExp; }
		set	{ _startExp = value; }
	} int _startExp;

	public int endExp {
		get	{ return _endExp; }
		set	{ _endExp = value; }
	} int _endExp;

	public int upLv {
		get	{ return _upLv; }
		set	{ _upLv = value; }
	} int _upLv;

	//************************************************************
	// method
	//************************************************************
	static public GameObject Instantiate(GameObject prefab,
		int catID_, int itemID_,
		int charaID_, int evoStep_,
		CatColorConst catColor_,
		int startExp_, int endExp_, int upLv_,
		VoidCallback finishCallback_)
	{
		// Awake runs during Instantiate, while Start runs later, so the values set here are ready
		// when Start reads them.
		GameObject	newObj = Instantiate(prefab) as GameObject;
		PowerUpEffect	e = newObj.transform.gameObject.GetComponent<PowerUpEffect>();
		e.catID = catID_;
		e.itemID = itemID_;
		e.catColor = catColor_;
		e.charaID = charaID_;
		e.evoStep = evoStep_;
		e.startExp = startExp_;
		e.endExp = endExp_;
		e.upLv = upLv_;
		e.finishCallback = finishCallback_;
		return newObj;
	}

	void Awake()
	{
		itemRenderer = transform.FindChild("item").GetComponent<SpriteRenderer>();
		lvUpEffect = transform.FindChild("lvUpEffect").gameObject;
		effectAnimator = lvUpEffect.transform.FindChild("star").GetComponent<Animator>();
		lvUpEffect.SetActive(false);
		gauge = transform.FindChild("expGauge").GetComponent<Gauge>();
	}

	// Use this for initialization
	void Start() {
		// 猫生成
		GameObject	newObj = CatSimple.Instantiate(simpleCatPrefab, new Vector3(0f, -1f), catID, (int)catColor);
		newObj.transform.parent = transform;
		catAnimator = newObj.transform.FindChild("pic").GetComponent<Animator>();

		// アイテム画像取ってくる
		Util.getRewardSprite((Sprite sp) =>
		{
			itemRenderer.sprite = sp;
		}, 
		6, itemID, "m");

		// 経験値
		startValue = startExp;
		gauge.setMaxValue(100f);
		gauge.setValue(startValue);

		// アニメーション
		catAnimator.SetBool("jump", true);

		UtilSound.playVolumeVoice(VoiceConst.VOICE_GRAD, charaID);
	}
	
	// Update is called once per frame
	void Update() {
		if (eatFlg == false) {
			return;
		}

		// 経験値をふるーっと上げる
		if ((lvValue != upLv) ||
			(startValue < endExp)) {
			UtilSound.playVolumeSE(SEConst.SE_RESULT_EXP);

			startValue += PowerUpEffect.INC_VALUE;
			// LvUP演出
			if (100f <= startValue) {
				UtilSound.playVolumeVoice(VoiceConst.VOICE_LVUP, charaID, evoStep);
				lvUpEffect.SetActive(true);
				effectAnimator.Play("powerUp");
				Instantiate(lvupPrefab);
				lvValue++;
				startValue = 0f;
			}
		}
		else {
			// Finishing waits for the animator's idle flag, which eatEnd sets.
			if (catAnimator.GetBool("idle")) {
				finishFlg = true;
			}
		}

		// タッチしたので全部終了
		if (Util.shotTest()) {
			if (finishFlg) {
				// 終了
				Destroy(gameObject);
				UtilSound.playVolumeSE(SEConst.SE_MINI_FANFARE);
				PowerUpResult.Instantiate(resultPrefab, finishCallback);
			}
			else {
				// LvUP演出
				if (0 < upLv) {
					// On a skip, the level-up effect plays only if some level-ups were not yet
					// shown, then the state jumps straight to the final values.
					if (lvValue != upLv) {
						UtilSound.playVolumeVoice(VoiceConst.VOICE_LVUP, charaID, evoStep);
						lvUpEffect.SetActive(true);
						effectAnimator.Play("powerUp");
						Instantiate(lvupPrefab);
					}
				}
				lvValue = upLv;
				startValue = endExp;
				finishFlg = true;
			}	
		}
		

		// ゲージ
		gauge.setValue(startValue);
	}

	private void eatStart()
	{
		eatFlg = true;
		catAnimator.SetBool("goro2", true);
		catAnimator.SetBool("jump", false);
	}

	private void eatEnd()
	{
		catAnimator.SetBool("goro2", false);
		catAnimator.SetBool("idle", true);
	}
}
