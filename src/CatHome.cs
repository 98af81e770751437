/*
 * Runs one cat on the home screen. It regenerates HP on a timer, shows the heal-wait and rebirth
 * countdowns, and turns stroking into animations, voices, hearts and a server heal request. A long
 * press opens the cat detail view, and the class also handles the idle jump and accessory
 * placement. Awake builds the HP gauge and both countdown texts as siblings under the parent and
 * hides the sibling buttonCan; Update drives them every frame. Start and Update read the
 * CatStatus, so Instantiate or setSts must supply it first. Both countdowns are measured from
 * startTime, which OnApplicationPause and nadeHeal move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatHome : MonoBehaviour {
	/// <summary>
	/// These thresholds are compared with counters in checkNade that step once per Update, so they
	/// count frames, not seconds.
	/// </summary>
	public static int NADE_EFFECT_CNT = 15;
	public static int NADE_HEAL_CNT = 30;
	public static int NADE_VOICE_START_CNT = 10;
	public static int NADE_VOICE_CNT = 150;
	public static int SE_CNT = 90;
	public static int NADE_INIT_CNT = 120;
	public static int GORO2_CNT = 120;
	public static int GORO3_CNT = 240;
	public const float HP_INTERVAL = 300f;							//5åé = 300ç§
	/// <summary>
	/// Counted down once per Update through buttonCanCnt.
	/// </summary>
	public const int CLICK_CAN_CNT = 180;							//ç¼¶ãåºã¦é³´ãåæ°(3ç§)
	/// <summary>
	/// Seconds a touch must stay within 0.2 world units of where it began before checkHold reports
	/// a long press.
	/// </summary>
	private const float HOLD_TIME = 3.5f;

	public int catID { get { return _sts.catID; } }
	public int charaID { get { return _sts.charaID; } }
	public int hp { get { return _sts.hp; } }
	public string catName { get { return _sts.name; } }
	public int deckNo { get { return _sts.deckNo; } }
	public int deckOrder { get { return _sts.deckOrder; } }
	public int evolutionStep { get { return _sts.evolutionStep; } }
	public CatColorConst escapeType { get { return _sts.escapeType; } }
	public int userCatID { get { return _sts.userCatID; } }

	private CatStatus _sts;

	/// <summary>
	/// Seconds until the next 1 HP gain. Start subtracts the status's hpLeftTime from it, and
	/// Update resets it to HP_INTERVAL after each gain.
	/// </summary>
	public float timer = 300f;									//5åã¯ãã®é¿é±ç¨ã«ãåã£ã¦ãã
	private Animator animator;
	private Camera _camera;

	public GameObject hpGaugePrefab;
	public GameObject heartPrefab;
	public GameObject healText;
	public GameObject healTimeTextPrefab;
	private GameObject healTimeText;
	private HealTimeText healTimeScript;

	public GameObject rebirthTimeTextPrefab;
	private GameObject rebirthTimeText;
	private HealTimeText rebirthTimeScript;

	public GameObject tutorialPrefab;

	public GameObject accessoryRoot;

	private GameObject gauge;
	private HpGauge gaugeScript;
	private Transform pic;

	private GameObject buttonCan;								//ç¼¶çã
	private int buttonCanCnt;
	/// <summary>
	/// UTC time of the last pause. MinValue means no pause has happened yet, so the first resume is
	/// ignored.
	/// </summary>
	private System.DateTime lastTime;

	private bool rightFlg;
	private int nadeCnt;
	private int seCnt;
	private int effectCnt;
	private int voiceCnt;
	private int goroCnt;
	private int nadeInitCnt;
	/// <summary>
	/// Above zero while the rebirth countdown runs. HP regeneration, heal requests and the heal
	/// text are suspended during that time.
	/// </summary>
	private float waitRebirthTime;
	/// <summary>
	/// Seconds left before stroking can heal again. It is forced to 0 whenever the heal text is
	/// hidden, and checkNade requires exactly 0.
	/// </summary>
	private float waitTime;
	/// <summary>
	/// The Time.time reference from which the status's nadeLeftTime and rebirthLeftTime are counted
	/// down.
	/// </summary>
	private float startTime;

	/// <summary>
	/// Static, so one pending nadeHeal request blocks heal requests from every CatHome until its
	/// callback clears the flag.
	/// </summary>
	private static bool dbFlg;

	private bool activeFlg;

	//éå¿æç¤ºã®é·æ¼ãé¢ä¿
	private float holdTime;
	private bool _holdCounting;
	private Vector2 _holdStartPos;

	public void setSts(CatStatus sts){
		_sts = sts;
	}

	/// <summary>
	/// Spawns the prefab at the status position and gives the status to the CatHome on the child
	/// "picParent". It returns the spawned root, not the CatHome.
	/// </summary>
	public static GameObject Instantiate(GameObject prefab, CatStatus sts){
		GameObject catObject = Instantiate(prefab, sts.pos, Quaternion.identity) as GameObject;
		CatHome catFieldClass = catObject.transform.FindChild("picParent").GetComponent<CatHome>();

		catFieldClass.setSts(sts);
		return catObject;
	}

	private void Awake(){
		_camera = Camera.main;
		pic = transform.FindChild("pic");
		animator = pic.GetComponent<Animator>();

		gauge = Instantiate(hpGaugePrefab) as GameObject;
		gauge.transform.parent = transform.parent;
		gaugeScript = gauge.GetComponent<HpGauge>();

		// Gives 7 to 10, because the int upper bound is exclusive. Animator speed is therefore 0.7
		// to 1.0, which varies the pace from cat to cat.
		int frame = Random.Range(7,11);
		animator.speed = frame * 0.1f;

		healTimeText = HealTimeText.Instantiate(healTimeTextPrefab, transform.position + Vector3.up * 0.5f + Vector3.left * 0.5f, 10);
		healTimeText.transform.parent = transform.parent;

		healTimeScript = healTimeText.GetComponent<HealTimeText>();

		rebirthTimeText = HealTimeText.Instantiate(rebirthTimeTextPrefab, transform.position + Vector3.up * 1.05f, 10);
		rebirthTimeText.transform.parent = transform.parent;
		rebirthTimeScript = rebirthTimeText.GetComponent<HealTimeText>();

		// buttonCan is a sibling under the same parent and stays hidden until a shot or the
		// rebirth state shows it.
		buttonCan = transform.parent.FindChild("buttonCan").gameObject;
		buttonCan.SetActive(false);
	}

	void OnApplicationPause(bool isPause) {
		if (!isPause) {
			if (lastTime == System.DateTime.MinValue) return;
			System.TimeSpan elapsedTime = System.DateTime.UtcNow - lastTime;
			float elapsedTimeSec = (float)elapsedTime.TotalSeconds;
			// Adds the time already spent in the current interval. Example: timer 100 (200 s
			// spent) and a 500 s pause give 500+300-100 = 700, so hpValue is 2 and timer becomes
			// 300-(700-600) = 200.
			float elapsedHpTime = elapsedTimeSec + HP_INTERVAL - timer;
			int hpValue = (int)(elapsedHpTime / HP_INTERVAL);

			// Uses the waitRebirthTime from the last Update before the pause, so no HP is credited
			// if a rebirth countdown was running then.
			if (waitRebirthTime <= 0) {
				_sts.setHp(_sts.hp + hpValue);
				timer = HP_INTERVAL - (elapsedHpTime - hpValue * HP_INTERVAL);
			}
			// Moving startTime back by the paused span makes the heal and rebirth countdowns
			// include the time away.
			startTime -= elapsedTimeSec;

		} else {
			lastTime = System.DateTime.UtcNow;
		}
	}

	// Use this for initialization
	void Start () {
		gaugeScript.setMaxValue(_sts.maxHp);
		gaugeScript.setElementType(_sts.element);
		startTime = Time.time;

		// Offsets the first interval by the status's hpLeftTime before Update starts counting
		// down.
		timer -= _sts.hpLeftTime;												//ãµã¼ãã¼ãã£ã¬ã¯ããµã¼ãã¼ã®æ®ãæéãå¼ã

		if(_sts.hp < _sts.maxHp){
			gauge.SetActive(true);
			animator.SetBool("sleep", true);
		}

		// If setActiveFlg has not set activeFlg yet, this call takes the cancel branch.
		updatePushNotification();

		accessoryRoot.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(waitRebirthTime <= 0){
			timer -= Time.deltaTime;
			if(timer <= 0){
				_sts.setHp(_sts.hp + 1);
				timer = HP_INTERVAL;
			}
		}

		// Example: nadeLeftTime 60 with 15 s since startTime leaves 45, which is shown as the heal
		// text.
		waitTime = _sts.nadeLeftTime - (Time.time - startTime);
		if(waitTime < 0 || _sts.hp == 0 || _sts.hp == _sts.maxHp || waitRebirthTime > 0){
			setHealTimeActive(false);
			waitTime = 0;
		}else{
			setHealTimeActive(true);
		}
		healTimeScript.setText((int)waitTime);

		//ç¼¶å¼ã½é¨åã¿ãã§ç¼¶ããåºã
		if(checkShot() && _sts.hp < _sts.maxHp){
			buttonCan.SetActive(true);
			buttonCanCnt = CLICK_CAN_CNT;
		}

		if(buttonCanCnt>0){
			buttonCanCnt--;
			if(buttonCanCnt==0){
				buttonCan.SetActive(false);
			}
		}

		if(_sts.hp == _sts.maxHp && buttonCan.activeSelf){
			buttonCan.SetActive(false);
		}

		// ãã¥ã¼ããªã¢ã«ä¸­ã¯å¼ã³åºãå¦çãçºç«ãã¦ã¯é§ç®
		if (Tutorial.tutorialSts == TutorialState.NONE)
		if(checkHold()){
			Debug.Log("======================== checkHold(): true !");
			LoadDataBase<EvolutionData>.Instance.initCatDetail(userCatID, delegate () {
				LoadDataBase<HomeData>.Instance.homeInit();
			});
		}

		// Computed after the regeneration and heal-text checks above, so those use the previous
		// frame's value.
		waitRebirthTime = _sts.rebirthLeftTime - (Time.time - startTime);
		if(activeFlg && _sts.hp == 0 && waitRebirthTime > 0){
			// The tutorial flag is saved, so the death tutorial opens only while getEnable still
			// reports it enabled.
			if (Tutorial.getEnable(TutorialState.TUTORIAL_CAT_DIE)) {
				PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.TUTORIAL_CAT_DIE), 1);
				Tutorial.Instantiate(tutorialPrefab, TutorialState.TUTORIAL_CAT_DIE, () => {
					PlayerPrefs.Save();
				}, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);
			}
			// The can button stays visible for as long as the rebirth countdown is shown.
			buttonCan.SetActive(true);
			setRebirthTimeActive(true);
			rebirthTimeScript.setText((int)waitRebirthTime);
		}else{
			setRebirthTimeActive(false);
		}

		checkNade();

		if(_sts.hp < _sts.maxHp){
			gauge.SetActive(true);
			animator.SetBool("sleep", true);
		}else{
			gauge.SetActive(false);
			// At full HP and with no stroking or toy animation, there is a 1 in 201 chance each
			// frame to jump. rightFlg alternates the direction, and waitJump clears the flag after
			// 1 s.
			if(goroCnt == 0 && !animator.GetBool("nekojarashi") && !animator.GetBool("mohujarashi")){
				int jumpRamdom = Random.Range(0,201);
				if(jumpRamdom == 1){
					if(!rightFlg){
						rightFlg = true;
						animator.SetBool("right", true);
						StartCoroutine("waitJump", 1f);
						animation.Play("catRight");
					}else{
						rightFlg = false;
						animator.SetBool("left", true);
						StartCoroutine("waitJump", 1f);
						animation.Play("catLeft");
					}
				}
			}
			animator.SetBool("sleep", false);
		}
		gauge.transform.position = transform.position - Vector3.up * 0.15f;
		gaugeScript.setValue(_sts.hp);

		// The accessory is hidden in the sleep state. The catID branches below then offset it per
		// state or hide it again, and that overrides this check.
		AnimatorStateInfo state =  animator.GetCurrentAnimatorStateInfo(0);
		if (state.IsName ("Base Layer.catSleep")) {
			accessoryRoot.SetActive(false);
		}else{
			accessoryRoot.SetActive(true);
		}

		// Cats 67 and 68 lift the accessory by 0.2 while jumping, and 67 also lifts it in catGlad.
		// Other cats drop it by 0.3 in catGoro2. Every cat hides it in catGoro3 and
		// catMohujarashi.
		if(_sts.catID == 67){
			if(animator.GetBool("right") || animator.GetBool("left")){
				// åè»¢
				accessoryRoot.transform.localPosition = new Vector3(0f, 0.2f);
			}else if (state.IsName ("Base Layer.catGlad")) {
				// æ¤ã§æ¥ã
				accessoryRoot.transform.localPosition = new Vector3(0f, 0.2f);
			}else if (state.IsName ("Base Layer.catGoro3")) {
				// æé­å¯
				accessoryRoot.SetActive(false);
			}else if (state.IsName ("Base Layer.catMohujarashi")) {
				// ãã²ãã
				accessoryRoot.SetActive(false);
			}else{
				// ãã®ä»
				accessoryRoot.transform.localPosition = new Vector3(0f, 0f);
			}
		}else if(_sts.catID == 68){
			if(animator.GetBool("right") || animator.GetBool("left")){
				// åè»¢
				accessoryRoot.transform.localPosition = new Vector3(0f, 0.2f);
			}else if (state.IsName ("Base Layer.catGoro3")) {
				// æé­å¯
				accessoryRoot.SetActive(false);
			}else if (state.IsName ("Base Layer.catMohujarashi")) {
				// ãã²ãã
				accessoryRoot.SetActive(false);
			}else{
				// ãã®ä»
				accessoryRoot.transform.localPosition = new Vector3(0f, 0f);
			}
		}else{
			if (state.IsName ("Base Layer.catGoro2")) {
				// æé­å¯
				accessoryRoot.transform.localPosition = new Vector3(0f, -0.3f);
			}else if (state.IsName ("Base Layer.catGoro3")) {
				// æé­å¯
				accessoryRoot.SetActive(false);
			}else if (state.IsName ("Base Layer.catMohujarashi")) {
				// ãã²ãã
				accessoryRoot.SetActive(false);
			}else{
				// ãã®ä»
				accessoryRoot.transform.localPosition = new Vector3(0f, 0f);
			}
		}
	}

	//æ©ç¼ä¸­ã®ã¸ã£ã³ãå¦ç
	IEnumerator waitJump(float time){
		// Clears both direction flags after the delay so the Animator can leave the jump.
		yield return new WaitForSeconds(time);
		animator.SetBool("right", false);
		animator.SetBool("left", false);
	}

	private bool checkShot(){
		bool flg = Util.shotTest(_camera, gameObject.collider, 0);

		if(flg){
			return true;
		}

		return false;
	}

	private bool checkHold(){
		// Any result other than 1 ends the hold and resets the timer.
		int state = Util.tapTest(_camera, gameObject.collider, false, 0);
		if (state == 1) {
			// æå³ãè¦åºãæ±ã»ã³ãµã¼å´
			if (holdTime < HOLD_TIME) {
				// éå¿ã«å¦çä¸­
				Vector2 nowPos = getNowPosition();

				// On the first counting frame, the start point is fixed at the current touch.
				if (!_holdCounting) {
					// æéè¨æ¸¬éå§ã®æå³
					_holdStartPos = new Vector2(nowPos.x, nowPos.y);
				}

				// éå§æç¹ããç¾å¨åãã¦ããè·é¢ãç®åº
				float distance = Vector2.Distance(_holdStartPos, nowPos);

				// Moving 0.2 units or more restarts the hold. On the next frame a new start point
				// is taken because _holdCounting is false.
				if (distance >= 0.2f) {
					// æ¤ç¥ã¨ãªãè·é¢ä»¥ä¸ãåãã¦ãã
					_holdCounting = false;
					holdTime = 0f;
				} else {
					_holdCounting = true;
					holdTime += Time.deltaTime;
				}
			}

		} else {
			// æå³çµäº
			_holdCounting = false;
			holdTime = 0f;
		}

		// Fires once and clears _holdCounting. A still-held touch then starts a fresh hold from
		// its current position.
		if (_holdCounting && holdTime >= HOLD_TIME) {
			// è¦å®ã®æéä»¥ä¸ã«éå¿ã§ãã°ç¼¶ä¿çç»é¢ã«é·ç§»
			_holdCounting = false;
			return true;
		}

		return false;
	}

	public Vector2 getNowPosition(){
		Touch[] touch = Input.touches;
		// Reads the first touch. It is only called while tapTest reports state 1.
		Touch t = Input.touches[0];
		Vector3 wp = Camera.main.ScreenToWorldPoint(new Vector3(t.position.x,t.position.y,0f));
		return new Vector2(wp.x, wp.y);
	}

	/// <summary>
	/// Returns true on frames when a swipe over the cat is detected. Each such frame advances
	/// several counters that pace feedback and healing.
	/// </summary>
	private bool checkNade(){
		bool flg = Util.swipeTest(_camera, gameObject.collider, 0);

		if(flg){					//ãã§ãã¯ã§ããæç²ãªã
			nadeInitCnt = 0;
			if(!animator.GetBool("sleep")){
				goroCnt++;
				// glad is tested first and stays set, so goro2 can only trigger after glad, at
				// frame 121 of stroking, and goro3 at frame 241. Each stage's voice plays once
				// until the reset below.
				if(goroCnt > NADE_VOICE_START_CNT && !animator.GetBool("glad")){
					animator.SetBool("glad", true);
					UtilSound.playVolumeVoice(VoiceConst.VOICE_NADE_1, _sts.charaID, _sts.evolutionStep);
				}else if(goroCnt > GORO2_CNT && !animator.GetBool("goro2")){
					animator.SetBool("goro2", true);
					UtilSound.playVolumeVoice(VoiceConst.VOICE_NADE_2, _sts.charaID, _sts.evolutionStep);
				}else if(goroCnt > GORO3_CNT && !animator.GetBool("goro3")){
					animator.SetBool("goro3", true);
					UtilSound.playVolumeVoice(VoiceConst.VOICE_NADE_3, _sts.charaID, _sts.evolutionStep);
				}
			}else if(voiceCnt == NADE_VOICE_START_CNT){
				UtilSound.playVolumeVoice(VoiceConst.VOICE_SLEEP, _sts.charaID, _sts.evolutionStep);
			}
			voiceCnt++;
			if(voiceCnt > NADE_VOICE_CNT){
				voiceCnt = 0;
			}
			// While sleeping, the cat shifts right for effectCnt 0 to 14 and left after that. At
			// 16 the count resets, and a heart and a sound appear at the touch or mouse point.
			effectCnt++;
			if (animator.GetBool ("sleep")) {
				if (effectCnt < NADE_EFFECT_CNT){
					transform.localPosition = new Vector3(0.015f, 0f);
				}else{
					transform.localPosition = new Vector3(-0.015f, 0f);
				}
			}
			if(effectCnt > NADE_EFFECT_CNT){
				effectCnt = 0;
				Vector2 screenPos;
				if(Input.touchCount > 0){
					Touch touch = Input.GetTouch (0);
					screenPos = touch.position;
				}else{
					screenPos = Input.mousePosition;
				}

				var worldPos = _camera.ScreenToWorldPoint(screenPos);
				GameObject obj = Instantiate(heartPrefab, new Vector3(worldPos.x, worldPos.y), Quaternion.identity) as GameObject;
				UtilSound.playVolumeSE(SEConst.SE_NADENADE);
			}
			nadeCnt++;
			//nadeCntã30ä»¥ä¸ã«ãªããæçåã®æã«HPåå¾ãå¦çãå®è¡
			if(nadeCnt > NADE_HEAL_CNT){
				nadeCnt = 0;
				// Every 31st stroking frame asks the server to heal. This happens only outside
				// rebirth, below max HP, once the cooldown is 0, and with no request pending.
				if(waitRebirthTime <= 0 && _sts.hp < _sts.maxHp && waitTime == 0 && !dbFlg){
					dbFlg = true;
					Hashtable args = new Hashtable();
					args.Add("uniqueID", SceneBase.UUID);
					args.Add("deckNo", _sts.deckNo);
					args.Add("deckOrder", _sts.deckOrder);
					SceneBase.dbAccesser.loadStart("nadeHeal", "Home", args, new DBAccessor.OnComplete(nadeHeal));
				}
			}
			return true;
		}else{
			//ãã§ãã¯ã§ããæç²ããªã
			nadeInitCnt++;
			// After 121 frames without stroking, every counter and stroking animation flag resets
			// and a sleeping cat returns to its rest position.
			if(nadeInitCnt > NADE_INIT_CNT){			//[ç¡æç¹åå¾ã®ææ], ä½ã£ä¸­ã¯å¤æ´ããªããã¨
				nadeInitCnt = 0;
				voiceCnt = 0;
				seCnt = 0;
				if(animator.GetBool ("sleep")){
					transform.localPosition = new Vector3(0, 0);
				}

				goroCnt = 0;
				if(animator.GetBool("glad")){
					animator.SetBool("glad", false);
				}
				if(animator.GetBool("goro2")){
					animator.SetBool("goro2", false);
				}
				if(animator.GetBool("goro3")){
					animator.SetBool("goro3", false);
				}
			}
		}
		return false;
	}

	public void setActiveFlg(bool active){
		activeFlg = active;
	}

	public void setHealTimeActive(bool active){
		healTimeText.SetActive(active);
		healTimeScript.setActive(active);
	}

	public void setRebirthTimeActive(bool active){
		rebirthTimeText.SetActive(active);
		rebirthTimeScript.setActive(active);
	}

	//è§¦ãå¦ç - nadeHealã®çµæãç¡ç¶æã®ã¨ãã®ã¿åºç¾
	//nadeHeal
	public void nadeHeal(DBResult res){
		dbFlg = false;

		DBResult healStatus = res.getNestResult("result").getNestResult("healStatus");
		
		// Each value falls back to 0 if its key is absent.
		int healValue = healStatus.getValue<int>("heal_value", 0);				//åå¾ããHPå  {heal_value}
		int hp = healStatus.getValue<int>("cat_hp", 0);							//ãµã¼ãã¼æ¸ãè¾¼ã {cat_hp} ããå¥ã£ãHP
		int nadeLeftTime = healStatus.getValue<int>("nade_left_time", 0);		//ãµã¼ãã¼æ¸ãè¾¼ã {nade_left_time}

		// çµææ å ±ãåæ ãã¤ã¢ã¦ãçã«è§¦ãã¦ãå¦çã¯å®è¡ããªã
		if (_sts.hp < _sts.maxHp) {
			hpHeal(hp, healValue.ToString());
			_sts.setNadeLeftTime(nadeLeftTime);
			// Restarts the cooldown reference. startTime is also the reference for
			// rebirthLeftTime.
			startTime = Time.time;
		}
	}

	public void hpHeal(int hp, string healValue){
		//é³SEãå¥ãä¸é¨åã§nadeã®timeãèª¿æ´
		UtilSound.playVolumeSE(SEConst.SE_HEAL);
		_sts.setHp(hp);
		HealText.Instantiate(healText, transform.position, healValue);
		// Reschedules the full-HP notification from the new HP.
		updatePushNotification();
	}

	private void updatePushNotification() {
		// Missing HP times 300 s. Example: maxHp 10, hp 7 gives 900, less one interval is 600,
		// plus a timer of 120 makes the notification 720 s away.
		int pushHp = (int)((_sts.maxHp - _sts.hp) * HP_INTERVAL);
		float waitTime = _sts.rebirthLeftTime - (Time.time - startTime);
		// Schedules only for an active cat that is missing HP and has no rebirth countdown.
		// Otherwise any pending notification for the cat is cancelled.
		if (activeFlg && pushHp > 0 && waitTime <= 0) {
			if (pushHp >= HP_INTERVAL) {
				pushHp -= (int)HP_INTERVAL;
			}
			hpHealPushNotification(_sts.userCatID, _sts.name, (int)(pushHp + timer));
		} else {
			cancelLocalNotification(_sts.userCatID);
		}
	}

	private void hpHealPushNotification(int userCatId, string catName, int secondTime) {
		FelloPushMain felloPush = FelloPushMain.Instance();
		System.DateTime currentDateTime = System.DateTime.UtcNow;									//ãã¥ã¼ãã¼ã¿ã¤ã ã§å¥ãå¿è¦ã
		currentDateTime = currentDateTime.AddSeconds(secondTime);
		// The userCatId string is the notification key, which lets cancelLocalNotification remove
		// the same entry.
		felloPush.ScheduleLocalNotification(catName + "の体力が回復したにゃ！", currentDateTime, userCatId.ToString());
	}

	private void cancelLocalNotification(int userCatId) {
		FelloPushMain felloPush = FelloPushMain.Instance();
		if (felloPush != null) {
			felloPush.CancelLocalNotification(userCatId.ToString());
		}
	}

	//ä»®æç¤ºï¼éæ¶å¯¾å¿ï¼
	public void setAnimeNekojarashi(){
		animator.SetBool("nekojarashi", true);
		UtilSound.playVolumeVoice(VoiceConst.VOICE_GRAD, _sts.charaID, _sts.evolutionStep);
		StartCoroutine("stopNekojarashi");
	}

	IEnumerator stopNekojarashi(){
		yield return new WaitForSeconds(0.9f);
		animator.SetBool("nekojarashi", false);
	}

	public void setAnimeMohujarashi(){
		animator.SetBool("mohujarashi", true);
		UtilSound.playVolumeVoice(VoiceConst.VOICE_NADE_4, _sts.charaID, _sts.evolutionStep);
		StartCoroutine("stopMohujarashi");
	}

	IEnumerator stopMohujarashi(){
		yield return new WaitForSeconds(0.8f);
		animator.SetBool("mohujarashi", false);
	}

	public void setAccessory(List<object> accessoryData){
		// This local accessoryRoot hides the field and is found under pic by path.
		Transform targetTransform = transform.FindChild("pic");
		Transform accessoryRoot = transform.FindChild("pic/accessoryRoot");

		LoadDataBase<AccessoryGachaData>.Instance.attachAccessory(accessoryData, accessoryRoot, targetTransform, 0.5f);
	}
}
