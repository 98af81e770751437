/*
 * Plays the reveal sequence for the drop at the head of the static birthStatus queue. addParam
 * fills the queue before a Birth object wakes, and Awake and Start read entry 0 to build the cat,
 * sprite, rarity badge, labels and spread button. displayWhite and displayText reveal the result;
 * displayText also removes the head entry, so the next Birth instance shows the next queued drop.
 * Update lets the "birth" clip skip forward once. After the spread panel is active, Update drives
 * its button and then the next button each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Birth : MonoBehaviour {

	/// <summary>
	/// Time in seconds on the "birth" clip that a skip jumps to; a skip is accepted only while the
	/// clip time is above 0.5 and below this value.
	/// </summary>
	const int SKIP_FRAME = 3;

	private GameObject panel;
	private GameObject dropCat;
	private SpriteRenderer unit;
	private int catID;
	private GameObject effect;
	private UILabel nameLabel;
	private UILabel wordsLabel;
	private GameObject bonusObj;
	private UILabel hpLabel;
	private GameObject hpObj;
	private UILabel atkLabel;
	private GameObject atkObj;
	private UILabel loveLabel;
	private GameObject loveObj;
	/// <summary>
	/// Keeps the skip to at most one per instance.
	/// </summary>
	private bool skipFlg = false;
	private GameObject spread = null;
	private ButtonSpread buttonSpread;
	private ButtonBirthNext buttonNext;
	private BirthStatus sts;

	public GameObject dropCatPrefab = null;
	public GameObject whitePrefab = null;
	public GameObject nameLabelPrefab = null;
	public GameObject wordsLabelPrefab = null;
	public GameObject bonusObjPrefab = null;
	public GameObject loveLabelPrefab = null;
	public GameObject spreadPrefab = null;
	public GameObject tutorialPrefab;

	/// <summary>
	/// Static, so it is shared by every Birth instance; entries are consumed first in, first out.
	/// </summary>
	private static List<BirthStatus> birthStatus = new List<BirthStatus>();
	private static BirthStatus.OnFinish _callback = null;

	public static void addParam(DropStatus dropSts ,BirthStatus.OnFinish callback){
		// dropSts is passed by ref into the BirthStatus constructor; the entry waits here until a
		// Birth instance shows it.
		birthStatus.Add(new BirthStatus(ref dropSts ,callback));
	}

	/// <summary>
	/// 確実に出現演出を出したい時に呼ぶ
	/// </summary>
	public static void clearParam(){
		// Drops pending entries so that the next entry added by addParam becomes index 0, the one
		// the next Birth instance shows.
		birthStatus.Clear();
	}
	
	private void Awake(){

		if (birthStatus.Count == 0) {
			Debug.LogError("birth range Error");
		}

		dropCat = DropCat.Instantiate(dropCatPrefab, Vector3.zero ,birthStatus[0].dropStatus);
		unit = transform.FindChild("unit").GetComponent<SpriteRenderer>();
		catID = birthStatus[0].dropStatus.catID;

		// The sprite arrives through the callback, so unit must already be assigned when the
		// lambda runs.
		Util.getUnitSprite(catID, (obj) => {
			unit.sprite = obj;
		}, "m");

		transform.FindChild("rarity").GetComponent<BirthRarity>().setRarity(birthStatus[0].dropStatus.rarity);
		
		buttonNext = transform.FindChild("buttonNext").GetComponent<ButtonBirthNext>();
		buttonNext.setCallback(birthStatus[0].callback);

		effect = transform.FindChild("effect").gameObject;

		// Only one sparkle variant stays active: SR rarity keeps SparkleCatSR, and every other
		// rarity keeps SparkleCat.
		if (birthStatus[0].dropStatus.rarity == RarityConst.RARITY_SR) {
			effect.transform.FindChild("SparkleCat").gameObject.SetActive(false);
		} else {
			effect.transform.FindChild("SparkleCatSR").gameObject.SetActive(false);
		}

		skipFlg = false;
	}

	private void Start() {

		panel = GameObject.Find("Panel").gameObject;
		// Cached here because displayText removes this entry from the list; later code reads sts
		// instead of index 0.
		sts = birthStatus[0];

		GameObject label = Instantiate( nameLabelPrefab ) as GameObject;
		label.transform.parent = panel.transform;
		nameLabel = label.transform.FindChild("Label").GetComponent<UILabel>();
		nameLabel.text = sts.dropStatus.name;
		nameLabel.enabled = false;

		label = Instantiate( wordsLabelPrefab ) as GameObject;
		label.transform.parent = panel.transform;
		wordsLabel = label.transform.FindChild("Label").GetComponent<UILabel>();
		wordsLabel.text = sts.dropStatus.words;
		wordsLabel.enabled = false;


		bonusObj = Instantiate( bonusObjPrefab ) as GameObject;
		bonusObj.transform.parent = panel.transform;
		// Setting transform.parent keeps the world transform, so the local values change; copying
		// them back from the prefab restores its layout under the panel.
		bonusObj.transform.localPosition = bonusObjPrefab.transform.localPosition;		//位置の引き継ぎ
		bonusObj.transform.localScale = bonusObjPrefab.transform.localScale;			//スケールの引き継ぎ

		hpObj = bonusObj.transform.FindChild("hpLabel").gameObject;
		hpLabel = hpObj.transform.FindChild("Label").GetComponent<UILabel>();
		hpLabel.text = "+" + sts.dropStatus.addHp.ToString();
		hpObj.SetActive(false);

		atkObj = bonusObj.transform.FindChild("atkLabel").gameObject;
		// Parses back the text just built: addHp 0 gives "+0", which parses to 0.
		if (int.Parse(hpLabel.text) == 0) {			//HPが0の時、ATKの位置をHPの位置に移動
			atkObj.transform.localPosition = new Vector3(0f,0f,0f);
		}

		atkLabel = atkObj.transform.FindChild("Label").GetComponent<UILabel>();
		atkLabel.text = "+" + sts.dropStatus.addAtk.ToString();
		atkObj.SetActive(false);

		bonusObj.SetActive(false);

		loveObj = Instantiate( loveLabelPrefab ) as GameObject;
		loveObj.transform.parent = panel.transform;
		loveLabel = loveObj.transform.FindChild("Label").GetComponent<UILabel>();

		// Example: addLove 3 and love 10 give "+3=10".
		loveLabel.text = "+" + sts.dropStatus.addLove.ToString() + "=" + sts.dropStatus.love.ToString() + string.Empty;

		loveObj.SetActive(false);

		UtilSound.playVolumeSE(SEConst.SE_CAT_GROW);

		// Created inactive at a fixed world position; activating it in displayText is what turns
		// on the button handling in Update.
		this.spread = GameObject.Instantiate(spreadPrefab, new Vector3(1.6f,1.65f), Quaternion.identity) as GameObject;
		this.spread.SetActive(false);
		buttonSpread = this.spread.transform.FindChild("root/button").GetComponent<ButtonSpread>();
		buttonSpread.setAutoExecFlg(false);

		animation.Play();
	}

	private void Update() {

		if (Util.shotTest() && skipFlg == false) {
			// Example: a clip time of 1.2 jumps to 3, while times of 0.3 or 3.5 are ignored.
			if( 0.5f < animation[ "birth" ].time  && animation[ "birth" ].time < SKIP_FRAME ){
				skipFlg = true;
				animation.Play();
				animation["birth"].time = SKIP_FRAME;
			}
		}

		// Every frame while spread is shown, buttonSpread runs first; buttonNext runs only when
		// buttonSpread reports execFlg false.
		if (this.spread.activeSelf) {

			buttonSpread.buttonExec();

			if (buttonSpread.execFlg == false) {
				buttonNext.exec();
				return;
			}else{
				return;
			}
		}
	}

	/// <summary>
	/// フラッシュ1
	/// </summary>
	public void displayWhite(){
		UtilSound.playVolumeSE(SEConst.SE_CAT_BIRTH);
		GameObject white = Instantiate( whitePrefab ) as GameObject;
		white.transform.parent = panel.transform;
		effect.transform.gameObject.SetActive (false);
	}

	/// <summary>
	/// テキスト表示
	/// </summary>
	public void displayText(){
		// evoStep 0 plays the birth voice, and any other step plays the evolution voice.
		if (sts.dropStatus.evoStep == 0) {
			UtilSound.playVolumeVoice(VoiceConst.VOICE_BIRTH, sts.dropStatus.charaID, sts.dropStatus.evoStep, false, sts.dropStatus.featureID_1);
		} else {
			UtilSound.playVolumeVoice(VoiceConst.VOICE_EVOLUTION, sts.dropStatus.charaID, sts.dropStatus.evoStep, false, sts.dropStatus.featureID_1);
		}
		dropCat.SetActive(false);
		nameLabel.enabled = true;
		wordsLabel.enabled = true;

		int hp = sts.dropStatus.addHp;
		int atk = sts.dropStatus.addAtk;
		bool flg = sts.dropStatus.isCameraDrop;

		// Bonus rows appear only for camera drops with a positive value. Example: addHp 5, addAtk
		// 0 and a camera drop show the panel and the HP row but hide ATK; a non-camera drop hides
		// all three.
		hpObj.SetActive((hp > 0) && flg);
		atkObj.SetActive((atk > 0) && flg);

		//HPとATKを獲得したら表示出来るようにする
		bonusObj.SetActive(((hp > 0) || (atk > 0)) && flg);

		loveObj.SetActive(true);

		this.spread.SetActive(true);

		// Consuming the entry here makes index 0 point to the next queued drop for the next Birth
		// instance.
		birthStatus.RemoveAt(0);

		// Started by name, so the string must match the coroutine method.
		StartCoroutine("waitTutorial");
	}

	private IEnumerator waitTutorial() {
		// After one second, shows the love tutorial if it is enabled; its close callback saves the
		// completion flag in PlayerPrefs.
		yield return new WaitForSeconds(1f);
		if (Tutorial.getEnable(TutorialState.TUTORIAL_CAT_LOVE)) {
			Tutorial.Instantiate(tutorialPrefab, TutorialState.TUTORIAL_CAT_LOVE, 
				() => {
					PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.TUTORIAL_CAT_LOVE), 1);
					PlayerPrefs.Save();
				}, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER, null);
		}
	}
	
	private void OnDestroy(){
		Destroy( effect.gameObject );
	}
}
