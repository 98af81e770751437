/*
 * Runs one enemy unit in a Unity battle: it fills an action gauge each frame, then either attacks
 * a random cat or fires a skill read from the enemy skill data, and it takes damage, dies, drops a
 * reward and counts down timed status effects. Dog.Instantiate creates the object and injects the
 * DogStatus; Awake caches child components and BattleMain, Start seeds the turn index, gauges and
 * status table and slides the unit into place, and readyWait then sets the "ready" flag. Update is
 * driven by animator state: status countdowns while "start" or "die" is set, gauge filling in the
 * idle state, and the drop and walk-off in the die state. Coroutines end each timed phase (move,
 * attack hit, attack finish, skill). Static BattleMain fields such as pauseFlg, topDeadFlg,
 * topAtkFlg, enemyNum, dropCnt and selectTarget carry the shared state with other units.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 犬
/// </summary>
public class Dog :UnitBase {

	/// <summary>
	/// 攻撃モーション全体
	/// </summary>
	private const float ATK_MOVE_TIME = 0.2f;
	/// <summary>
	/// 攻撃モーション終了
	/// </summary>
	private const float ATK_MOVE_FINISH_TIME = 0.4f;
	/// <summary>
	/// 回避確率の最大数
	/// </summary>
	private const int CANCEL_PER_MAX = 1000;
	/// <summary>
	/// 移動時間
	/// </summary>
	private const float TRADE_MOVE_TIME = 0.3f;
	/// <summary>
	/// 逃げるスピード
	/// </summary>
	private const float ESCAPE_SPEED = 0.05f;
	/// <summary>
	/// 逃げが始まるまでのカウント
	/// </summary>
	private const int ESCAPE_WAIT_CNT = 50;
	/// <summary>
	/// 逃げが停止するX座標
	/// </summary>
	private const float	ESCAPE_STOP_X = 50.0f;
	/// <summary>
	/// 死亡時のアイテムドロップカウント
	/// </summary>
	private const int ESCAPE_DROP_CNT = 50;
	/// <summary>
	/// スキルアニメ時間
	/// </summary>
	private const float SKILL_ANIME_TIME = 0.8f;
	/// <summary>
	/// ディフォルトポジション
	/// </summary>
	private const float DEFAULT_POS = 100.0f;
	/// <summary>
	/// 準備時間
	/// </summary>
	private const float READY_TIME = 1f;
	/// <summary>
	/// ダメージエフェクト
	/// </summary>
	public GameObject damageEffect;
	/// <summary>
	/// DeatEffect
	/// </summary>
	public GameObject smoke;
	/// <summary>
	/// ドロッププレハブ
	/// </summary>
	public GameObject dropPrefab;
	/// <summary>
	/// Spawned through DropItem.Instantiate at death, but only when the status has a dropItemStatus
	/// and no dropStatus.
	/// </summary>
	public GameObject dropItemPrefab;
	/// <summary>
	/// 回避プレハブ
	/// </summary>
	public GameObject cancelPrefab;
	/// <summary>
	/// ステータスアイコンプレハブ
	/// </summary>
	public GameObject statusIconPrefab;
	/// <summary>
	/// Handed to DogSkillCutin.Instantiate together with this unit when a skill row is found.
	/// </summary>
	public GameObject dogSkillCutinPrefab;
	/// <summary>
	/// Shown once, when the gauge lands exactly on its maximum and the dog-attack tutorial is still
	/// enabled.
	/// </summary>
	public GameObject tutorialPrefab;
	/// <summary>
	/// Spawned on death when the status has an eventPoint above zero.
	/// </summary>
	public GameObject eventPointPrefab;
	
	/// <summary>
	/// Taken from this same GameObject in Awake; every hit, status and barrier effect is popped
	/// through it.
	/// </summary>
	private BattleEffect battleEffect;
	/// <summary>
	/// ステータス情報
	/// </summary>
	private DogStatus _sts;
	private Camera _camera;
	/// <summary>
	/// Found by the name "battleMain"; death drops are parented under its transform.
	/// </summary>
	private GameObject main;
	private BattleMain battleMain;
	private Animator animator;
	private DogAnimation dogAnime;
	private HpGauge hpGauge;
	private Gauge atkGauge;
	private StatusIcon icon;
	/// <summary>
	/// Child of "pic"; it is switched on during an attack, and its active state is copied into the
	/// "jump" animator flag.
	/// </summary>
	private GameObject kyaEffect;
	/// <summary>
	/// Holds the DropCat component of the cat drop spawned at death.
	/// </summary>
	private DropCat dropCat;
	/// <summary>
	/// 自分が先に動くか
	/// </summary>
	private bool _topFlg;
	/// <summary>
	/// タップ状態
	/// </summary>
	private bool touchFlg;
	/// <summary>
	/// 攻撃対象
	/// </summary>
	private GameObject targetCat;
	/// <summary>
	/// デフォルトポジション
	/// </summary>
	private Vector3 defaultPos;
	/// <summary>
	/// 行動ゲージ
	/// </summary>
	private float _atkWCnt = 0f;
	/// <summary>
	/// 行動ゲージの最大数
	/// </summary>
	private int _atkWaitMaxCnt = 0;
	/// <summary>
	/// ステータス
	/// </summary>
	private Dictionary<int, UnitStatusData> _statusData;
	/// <summary>
	/// 使用スキル変数
	/// </summary>
	private SkillStatus _skillStatus;
	/// <summary>
	/// 現在のターン
	/// </summary>
	private int turnNum;
	/// <summary>
	/// 移動目標位置
	/// </summary>
	private Vector3 moveTargetPos;
	/// <summary>
	/// 死後のカウント
	/// </summary>
	private int dieCnt;
	/// <summary>
	/// 最初に動くかどうか
	/// </summary>
	public bool topFlg {
		set {
			_topFlg = value;
		}
		get {
			return _topFlg;
		}
	}
	/// <summary>
	/// 犬ID
	/// </summary>
	public int dogID {
		get {
			return _sts.dogID;
		}
	}
	public override int hp {
		get {
			return _sts.hp;
		}
	}
	public override int maxHp {
		get {
			return _sts.maxHp;
		}
	}
	public SkillStatus skillStatus {
		get {
			return _skillStatus;
		}
	}
	public override int atk {
		get {
			return _sts.atk;
		}
	}
	public override ElementConst element {
		get {
			return _sts.element;
		}
	}
	public override float atkPlusPer {
		get {
			return _sts.atkPlusPer;
		}
	}
	public float speedPlusValue {
		get {
			return _sts.speedPlusValue;
		}
	}
	public override float barrierPer {
		get {
			return _sts.barrierPer;
		}
	}
	public CatWeaponConst weaponGuardType {
		get {
			return _sts.weaponGuardType;
		}
	}
	public ElementConst elementGuardType {
		get {
			return _sts.elementGuardType;
		}
	}
	public override int weaponType {
		get {
			return (int)_sts.weaponType;
		}
	}
	public DropStatus dropStatus {
		get {
			return _sts.dropStatus;
		}
	}
	public DogSizeConst size {
		get {
			return _sts.size;
		}
	}
	public bool isSurvive {
		get {
			return _sts.isSurvive;
		}
	}
	public bool isCat {
		get {
			return _sts.isCat;
		}
	}
	/// <summary>
	/// Returns the gauge maximum for the current turn, not the current fill held in _atkWCnt.
	/// </summary>
	public float atkWaitCnt {
		get {
			return _atkWaitMaxCnt;
		}
	}
	/// <summary>
	/// Reads the status table built in Start, so it can only be used after Start. The counter drops
	/// by one per Update frame, so the disable lasts that many frames.
	/// </summary>
	public bool isSkillDisable {
		get {
			return _statusData[(int)BattleStatusConst.STATUS_SKILL_DISABLE].statusCnt > 0;
		}
	}
	/// <summary>
	/// ステータス注入
	/// </summary>
	/// <param name="sts">ステータス情報.</param>
	public void setSts (DogStatus sts) {
		_sts = sts;
	}
	/// <summary>
	/// 犬インスタンス化
	/// </summary>
	/// <returns>The instantiate.</returns>
	/// <param name="prefab">プレハブ</param>
	/// <param name="sts">ステータス</param>
	public static GameObject Instantiate (GameObject prefab, DogStatus sts) {
		// Unity runs Awake inside Instantiate, before setSts. Awake does not touch _sts, and
		// Start, which does, runs later, so the status is in place by then.
		GameObject obj = (GameObject)Instantiate(prefab, sts.pos, Quaternion.identity);
		Dog instance = obj.transform.gameObject.GetComponent<Dog>();
		instance.setSts (sts);
		
		return obj;
	}
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake () {
		_camera = Camera.main;
		// Looked up by name, so a scene without an object called "battleMain" fails here.
		main = GameObject.Find ("battleMain");
		battleMain = main.GetComponent<BattleMain> ();
		animator = transform.FindChild ("pic").GetComponent<Animator> ();
		hpGauge = transform.FindChild ("hpGauge").GetComponent<HpGauge> ();
		atkGauge = transform.FindChild ("atkGauge").GetComponent<Gauge> ();
		kyaEffect = transform.FindChild ("pic").FindChild ("kyaEffect").gameObject;
		battleEffect = this.transform.GetComponent<BattleEffect>();
		// Captures the spawn position (sts.pos). Start later pushes the unit away and tweens it
		// back to this point.
		defaultPos = transform.position;
	}
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		//行動カウントスタート
		turnNum = Random.Range(0, _sts.waitTable.Length);
		_atkWaitMaxCnt = _sts.waitTable [turnNum];
		atkGauge.setMaxValue (_atkWaitMaxCnt);
		atkGauge.setValue(_atkWCnt, false);
		//hp
		hpGauge.setMaxValue (_sts.maxHp);
		hpGauge.setValue (_sts.hp, false);
		hpGauge.setElementType (_sts.element);
		// Moves the unit DEFAULT_POS along its local x axis, so the MoveTo below slides it back
		// into defaultPos over READY_TIME.
		float putPos = DEFAULT_POS;
		transform.Translate (new Vector3(putPos, 0, 0));
		//攻撃プレハブ
		kyaEffect.SetActive (false);
		// The status icon is parented to the unit at local origin, so it follows the unit.
		icon = ((GameObject)Instantiate (statusIconPrefab)).GetComponent<StatusIcon> ();
		icon.transform.parent = transform;
		icon.transform.localPosition = new Vector3 (0, 0);
		// One counter per buff type, all starting at zero. The add and on methods set a counter,
		// and Update counts it down and restores the neutral stat when it hits zero.
		_statusData = new Dictionary<int, UnitStatusData> ();
		_statusData.Add ((int)BattleStatusConst.STATUS_ATK, new UnitStatusData (BattleStatusConst.STATUS_ATK, 0));
		_statusData.Add ((int)BattleStatusConst.STATUS_SPEED, new UnitStatusData (BattleStatusConst.STATUS_SPEED, 0));
		_statusData.Add ((int)BattleStatusConst.STATUS_BARRIER, new UnitStatusData (BattleStatusConst.STATUS_BARRIER, 0));
		_statusData.Add ((int)BattleStatusConst.STATUS_WEAPON_GUARD, new UnitStatusData (BattleStatusConst.STATUS_WEAPON_GUARD, 0));
		_statusData.Add ((int)BattleStatusConst.STATUS_ELEMENT_GUARD, new UnitStatusData (BattleStatusConst.STATUS_ELEMENT_GUARD, 0));
		_statusData.Add ((int)BattleStatusConst.STATUS_SKILL_DISABLE, new UnitStatusData (BattleStatusConst.STATUS_SKILL_DISABLE, 0));
		iTween.MoveTo(gameObject, defaultPos, READY_TIME);
		// After READY_TIME readyWait raises the "ready" flag, which is when the slide-in tween
		// should have ended.
		StartCoroutine ("readyWait", READY_TIME);
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update (){
		// Nothing in the frame runs while the battle is paused.
		if (animator && !BattleMain.pauseFlg) {
			AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo (0);
			//ステータス
			if (animator.GetBool ("start") || animator.GetBool ("die")) {
				foreach (KeyValuePair<int, UnitStatusData> data in _statusData) {
					BattleStatusConst iconType = data.Value.statusType;
					// Picks a down icon for a weakened attack (multiplier below 1) or a negative
					// speed value. Guard icons are offset from the base status by the guarded
					// type's value.
					if (data.Value.statusType == BattleStatusConst.STATUS_ATK && atkPlusPer < 1) {
						iconType = BattleStatusConst.STATUS_ATK_DOWN_ICON;
					}
					if (data.Value.statusType == BattleStatusConst.STATUS_SPEED && speedPlusValue < 0) {
						iconType = BattleStatusConst.STATUS_SPEED_DOWN_ICON;
					}
					if (data.Value.statusType == BattleStatusConst.STATUS_WEAPON_GUARD && weaponGuardType != 0) {
						iconType = (BattleStatusConst)((int)BattleStatusConst.STATUS_WEAPON_GUARD + (int)weaponGuardType);
					}
					if (data.Value.statusType == BattleStatusConst.STATUS_ELEMENT_GUARD && elementGuardType != 0) {
						iconType = (BattleStatusConst)((int)BattleStatusConst.STATUS_ELEMENT_GUARD + (int)elementGuardType);
					}
					// The icon is kept visible while the count is above zero; a dead unit has its
					// count forced to zero, so all its buffs clear in the same frame.
					if (data.Value.statusCnt > 0) {
						icon.setVisible (iconType, true);
						data.Value.statusCnt--;

						if (!_sts.isSurvive) {
							data.Value.statusCnt = 0;
						}
						// On reaching zero the stat goes back to neutral: attack multiplier 1.0,
						// speed bonus 0, barrier 1.0, weapon guard NORMAL, element guard NONE.
						// Skill disable has no case because only its counter matters.
						if (data.Value.statusCnt == 0) {
							icon.setVisible (iconType, false);
							switch (data.Value.statusType) {
							case BattleStatusConst.STATUS_ATK:
								_sts.setAtkPlusPer (1.0f);
								break;
							case BattleStatusConst.STATUS_SPEED:
								_sts.setSpeedPlusValue (0);
								break;
							case BattleStatusConst.STATUS_BARRIER:
								_sts.setBarrierPer (1.0f);
								break;
							case BattleStatusConst.STATUS_WEAPON_GUARD:
								_sts.setWeaponGuard (CatWeaponConst.CAT_WEAPON_TYPE_NORMAL);
								break;
							case BattleStatusConst.STATUS_ELEMENT_GUARD:
								_sts.setElementGuard(ElementConst.NONE);
								break;
							}
						}
					}
				}
				// Keeps the icon row placed after the visibility changes above.
				icon.updatePosition ();
			}
			//攻撃モーションが終了すると元に戻る
			if (state.IsName ("Base Layer.dogIdle")) {
				//バトル開始後もしくは敵死亡直後は行動しない
				if (animator.GetBool ("start")) {
					setHpGaugeVisible (true);
					// The gauge fills only when this side acts first, no top unit has just died or
					// is attacking, no phase, finish, attack, skill or move is in progress.
					if (!BattleMain.topDeadFlg && !animator.GetBool ("attack") && _topFlg
					    && !battleMain.isSntPhase && !BattleMain.topAtkFlg
					    && !battleMain.isFinish
					    && !animator.GetBool ("skill") && !animator.GetBool ("move")) {
						
						//通常はのタイムで行動ゲージが増加
						float plus = 1 + _sts.speedPlusValue;
						if (plus < 0.5f) {
							plus = 0.5f;
						}
						_atkWCnt += plus;

						//チュートリアル
						if (_atkWaitMaxCnt == _atkWCnt) {
							if (Tutorial.getEnable (TutorialState.TUTORIAL_DOG_ATK)) {
								BattleMain.pauseFlg = true;
								// Pauses the battle; closing the tutorial unpauses it and stores
								// the flag in PlayerPrefs so the tutorial is marked as seen.
								Tutorial.Instantiate (tutorialPrefab, TutorialState.TUTORIAL_DOG_ATK, 
								                      () => {
									BattleMain.pauseFlg = false;
									PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.TUTORIAL_DOG_ATK), 1);
									PlayerPrefs.Save();}
								,TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);
							}
						}
						// Acts only once the fill passes the maximum: with a maximum of 60 and
						// steps of 1, the action starts on the frame the fill becomes 61. The fill
						// is zeroed first.
						if (_atkWaitMaxCnt < _atkWCnt) {
							_atkWCnt = 0;
							bool skillFlg = false;
							// A skill needs turnNum inside both skill tables. The roll is 0 to
							// 10000, so skillPer is out of ten thousand: 2500 passes on 2500 of
							// 10001 outcomes, about 25%. A skill id of 0 or an active skill
							// disable falls back to a normal attack.
							if (turnNum < _sts.skillTable.Length && turnNum < _sts.skillPerTable.Length) {
								//スキルならば発動	
								int skillNum = _sts.skillTable [turnNum];
								int skillPer = _sts.skillPerTable [turnNum];
								int per = Random.Range (0, 10001);
								Debug.Log ("skillPer:" + skillPer + "," + per);
								if (skillNum != 0 && per < skillPer && !isSkillDisable) {
									skillFlg = true;
								}
							}
							if (skillFlg) {
								// If the skill row is missing, skillCutin returns without acting,
								// so that turn does nothing and turnNum does not advance.
								skillCutin ();
							} else {
								attackStart ();
							}
						}
					
					
						//交代ゲージ
						if (_atkWCnt == _sts.tradeCnt 
						    && _atkWCnt < _atkWaitMaxCnt
						    && _sts.isSurvive) {
							float per = _sts.tradeHp / DEFAULT_POS;
							float tradeHp = _sts.maxHp * per;
							if ((int)tradeHp > _sts.hp) {
								int tradePer = Random.Range (0, 10001);
								if (tradePer < _sts.tradePer 
								    && BattleMain.enemyNum > 1) {
									//１体のみの時は交代しない
									tradeStart ();
								}
							}
						}
					
						atkGauge.setValue (_atkWCnt, false);
					}
				}
			} else if (state.IsName ("Base Layer.dogDie")) {
				// Counts frames spent in the die state; the drop is spawned once, on the frame the
				// count equals ESCAPE_DROP_CNT.
				dieCnt++;
				if (dieCnt == ESCAPE_DROP_CNT) {
					//ドロップ
					if (_sts.dropStatus != null) {
						UtilSound.playVolumeSE (SEConst.SE_CAT_DROP);
						BattleMain.dropCnt++;
						GameObject obj = DropCat.Instantiate (dropPrefab, this.transform.position, _sts.dropStatus);
						dropCat = obj.GetComponent<DropCat> ();
						obj.transform.parent = main.transform;
					} else if(_sts.dropItemStatus != null){
						UtilSound.playVolumeSE(SEConst.SE_CAT_DROP);
						BattleMain.dropCnt++;
						GameObject obj = DropItem.Instantiate(dropItemPrefab, this.transform.position, _sts.dropItemStatus);
						obj.transform.parent = main.transform;
					}
				}
				// After the drop frame the body moves ESCAPE_SPEED per frame along x until its x
				// position is no longer below ESCAPE_STOP_X.
				if (dieCnt > ESCAPE_DROP_CNT) {
					//一定カウント以下になると死亡後移動
					if (this.transform.position.x < ESCAPE_STOP_X) {
						transform.Translate (new Vector3 (ESCAPE_SPEED,0,0));
					}
				}
			}
		}
	}
	/// <summary>
	/// 準備完了
	/// </summary>
	/// <param name="time">待ち時間.</param>
	IEnumerator readyWait(float time){
		yield return new WaitForSeconds (time);
		animator.SetBool("ready", true);
	}
	/// <summary>
	/// 攻撃開始
	/// </summary>
	private void attackStart(){
		battleMain.setMenuActive (false);
		if (!_sts.isCat) {
			UtilSound.playVolumeSE (SEConst.SE_DOG);
		} else {
			UtilSound.playVolumeVoice(VoiceConst.VOICE_ATTACK, dogID - 50000, 0, false, 0);
		}
		// Other units are set inactive while this one attacks; attackFinish turns them back on.
		battleMain.setCharaActive (false, animator.GetBool("start"));
		battleMain.bigCatScript.setSkelton (true);
		kyaEffect.SetActive (true);
		animator.SetBool ("jump", kyaEffect.activeSelf);
		// Saves the current spot so attackFinish can snap back after the lunge toward the target.
		defaultPos = transform.position;
		// While "attack" is set, Update stops filling the gauge; attackFinish, damage and
		// setDogActive(false) clear it.
		animator.SetBool ("attack", true);
	}
	/// <summary>
	/// タップ検出
	/// </summary>
	/// <returns>true:OK,false:NG</returns>
	private bool checkTap(bool once = false){
		
		// Only a result of 1 is taken, and only once, until a result of 2 clears touchFlg. Other
		// results change nothing, so holding a tap yields a single true.
		int ret = Util.tapTest (_camera, this.gameObject.collider, once);
		if (ret == 1 && !touchFlg) {
			touchFlg = true;
			return true;
		} else if (ret == 2) {
			touchFlg = false;
		}
		return false;
	}
	/// <summary>
	/// 交代開始
	/// </summary>
	private void tradeStart(){
		// Skipped when a move is already in progress or BattleMain does not allow a move;
		// otherwise other units are frozen and the swap is started through BattleMain.
		if (!animator.GetBool ("move")) {
			if (battleMain.getDogMoveEnable ()) {
				battleMain.setCharaActive (false, animator.GetBool("start"));
				battleMain.setStartButtonVisible (false);
				battleMain.dogMoveStart ();
			}
		}
	}
	/// <summary>
	/// 移動設定
	/// </summary>
	/// <param name="pos">Position.</param>
	/// <param name="topFlg">先に攻撃するかどうか</param>
	public void setMoveTarget(Vector3 pos, bool topFlg){
		// A dead unit is not moved but still runs moveWait and takes the new topFlg.
		if (isSurvive) {
			UtilSound.playVolumeSE(SEConst.SE_MOVE);
			animator.SetBool ("move", true);
			moveTargetPos = pos;
			iTween.MoveTo (this.gameObject, moveTargetPos, TRADE_MOVE_TIME);
		}
		StartCoroutine ("moveWait", TRADE_MOVE_TIME);
		
		_topFlg = topFlg;
	}
	/// <summary>
	/// 移動終了
	/// </summary>
	/// <returns>The move.</returns>
	/// <param name="time">Time.</param>
	IEnumerator moveWait(float time){
		yield return new WaitForSeconds (time);
		if (isSurvive) {
			// The arrival point becomes the home position that attackFinish returns to.
			defaultPos = this.transform.position;
			animator.SetBool ("move", false);
		}
		// Units are reactivated only when the battle is past its start phase.
		battleMain.setCharaActive (!battleMain.isStartPhase, animator.GetBool("start"));
	}
	/// <summary>
	/// hp更新
	/// </summary>
	public void hpUpdate(){
		hpGauge.setValue (_sts.hp, false);
		// レイドイベントタイプの場合ボスHPを配信用に格納
		if(LoadDataBase<BattleData>.Instance.isRaid && _sts.isBoss) LoadDataBase<BattleData>.Instance.raidHp = _sts.hp;
		//死亡時
		if (!_sts.isSurvive && !animator.GetBool ("die") && !battleMain.isLose) {
			battleMain.playCatBeatVoice();
			UtilSound.playVolumeSE(SEConst.SE_SMOKE);
			// Clears the selected target so nothing keeps aiming at a dead unit.
			if (BattleMain.selectTarget == this.gameObject) {
				BattleMain.selectTarget = null;
			}
			setHpGaugeVisible (false);
			Instantiate (smoke, this.transform.position, this.transform.transform.rotation);
			if(_sts.eventPoint > 0){
				EventPointText.Instantiate(eventPointPrefab, this.transform.position, _sts.eventPoint, LoadDataBase<BattleData>.Instance.areaID);
			}
			animator.SetBool ("die", true);
			// Decremented once per death. If enemies remain, waitEscape waits one second and then
			// calls tradeStart to begin a swap.
			BattleMain.enemyNum--;
			if (BattleMain.enemyNum > 0) {
				battleMain.setCharaActive (false, animator.GetBool ("start"));
				StartCoroutine ("waitEscape");
			}
		}
	}
	/// <summary>
	/// 少し待ってから逃げる動作
	/// </summary>
	/// <returns>The escape.</returns>
	IEnumerator waitEscape() {
		yield return new WaitForSeconds(1);
		tradeStart ();
	}
	/// <summary>
	/// HPゲージ表示設定
	/// </summary>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	public void setHpGaugeVisible(bool visible){
		// A dead unit's gauges can be hidden but never shown again.
		if (visible && !_sts.isSurvive) {
			return;
		}
		atkGauge.setVisible (visible);
		hpGauge.setVisible (visible);
	}
	/// <summary>
	/// damage
	/// </summary>
	/// <param name="damageVal">Damage value.</param>
	/// <param name="cancelPer">Cancel per.</param>
	/// <param name="sts">Sts.</param>
	/// <param name="weaponType">武器タイプ</param>
	/// <param name="elementType">属性</param>
	public void damage (int damageVal, int cancelPer, DamageStatusConst sts, CatWeaponConst weaponType, ElementConst elementType) {

		// A matching weapon or element guard brings the damage to 0. The damage motion, the 0
		// damage display and the evasion roll still happen.
		if (weaponType == _sts.weaponGuardType) {
			damageVal = 0;
		}
		if (elementType == _sts.elementGuardType) {
			damageVal = 0;
		}

		// A hit cancels a pending attack flag before the hp change is applied.
		animator.SetBool ("attack", false);
		_sts.setHp(_sts.hp - damageVal);
		hpUpdate ();
		//被撃モーション
		animator.SetBool ("damage", true);
		//ダメージ値表示
		damagePrint (damageVal, sts);

		//回避発動
		int rand = Random.Range (0, CANCEL_PER_MAX);
		if (rand < cancelPer) {
			//行動値初期化
			_atkWCnt = 0;
			atkGauge.setValue(_atkWCnt, false);
			//回避プレハブ表示
			Instantiate(cancelPrefab, this.transform.position + Vector3.up * 0.15f, Quaternion.identity);
		}
	}
	/// <summary>
	/// ダメージプリント
	/// </summary>
	/// <param name="damageVal">Damage value.</param>
	/// <param name="sts">Sts.</param>
	private void damagePrint(int damageVal, DamageStatusConst sts){
		DamageEffect.Instantiate (damageEffect, this.transform.position, damageVal, sts);
	}
	/// <summary>
	/// Attack this instance.
	/// </summary>
	public void attack(){
		// Only living cats with topFlg set are candidates. With none, no target is chosen and
		// neither coroutine starts, so attackFinish is not reached from here.
		List<GameObject> list = new List<GameObject> ();
		//actionTarget選択
		foreach (GameObject obj in battleMain.catList) {
			Cat cat = obj.GetComponent<Cat>();
			//死んでいる時は攻撃しない、こちらが先にターンの時のみ攻撃する
			if (cat.hp > 0 && cat.topFlg) {
				list.Add(obj);
			}
		}
		GameObject[] catList = list.ToArray ();
		int catNum = catList.Length;
		if (catNum > 0) {
			int num = Random.Range (0, catNum);
			targetCat = catList [num];
			//移動時だけやや右寄りに移動
			if (_sts.isFront) {
				Vector3 plusPos = new Vector3 (0.5f, 0);
				iTween.MoveTo (this.gameObject, targetCat.transform.position + plusPos, ATK_MOVE_TIME);
			}
			// The hit lands after ATK_MOVE_TIME (0.2 s) and the unit returns after
			// ATK_MOVE_FINISH_TIME (0.4 s). The finish relies on defaultPos saved in attackStart.
			StartCoroutine ("waitAttackMove", ATK_MOVE_TIME);
			StartCoroutine ("waitAttackFinish", ATK_MOVE_FINISH_TIME);
			// Shooting and magic units also pop a projectile effect from their own position.
			switch ((int)_sts.weaponType) {
			case (int)CatWeaponConst.CAT_WEAPON_TYPE_SHOOT:
				// 射撃
				battleEffect.popShootAtkEffect (this.transform.position + Vector3.up * 0.5f - Vector3.right, _sts.element);
				break;
			case (int)CatWeaponConst.CAT_WEAPON_TYPE_MAGIC:
				// 魔法
				battleEffect.popMagicAtkEffect (this.transform.position + Vector3.up * 1.0f - Vector3.right, _sts.element);
				break;
			}
		}
	}
	/// <summary>
	/// 攻撃モーション完了待ち
	/// </summary>
	/// <returns>The attack move.</returns>
	/// <param name="time">Time.</param>
	IEnumerator waitAttackMove(float time){
		yield return new WaitForSeconds(time);
		// Uses the target chosen in attack; damage comes from UtilBattle.calcDamage and the
		// displayed affinity from the two elements.
		Cat cat = targetCat.GetComponent<Cat>();
		if (cat != null) {
			attackEffect (targetCat, (int)_sts.weaponType, _sts.element);
			int damage = UtilBattle.calcDamage (this, cat);
			DamageStatusConst sts = UtilBattle.getAffinityStatus (element, cat.element);
			cat.damage (damage, sts);
		}
	}
	/// <summary>
	/// 攻撃終了待ち
	/// </summary>
	/// <returns>The attack finish.</returns>
	/// <param name="time">Time.</param>
	IEnumerator waitAttackFinish(float time){
		yield return new WaitForSeconds (time);
		attackFinish ();
	}
	/// <summary>
	/// Attacks the finish.
	/// </summary>
	protected void attackFinish() {
		animator.SetBool ("attack", false);
		// Snaps back to the position saved before the lunge.
		transform.position = defaultPos;
		kyaEffect.SetActive (false);
		// Moves to the next turn, which also sets the gauge maximum for it.
		updateTurnNum ();
		battleMain.setCharaActive (true, animator.GetBool("start"));
		battleMain.bigCatScript.setSkelton (false);
		// The menu returns only while the party count is not zero.
		if (BattleMain.partyNum != 0) {
			battleMain.setMenuActive (true);
		}
	}
	/// <summary>
	/// 被撃モーション完了
	/// </summary>
	public void damageFinish(){
		animator.SetBool ("damage", false);
	}
	/// <summary>
	/// 犬アクティブ状態設定
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
	public void setDogActive(bool active){
		// The unit cannot be started during the Snt phase. Deactivating clears every action flag,
		// so a stopped unit resumes from idle.
		if (active && battleMain.isSntPhase) {
			return;
		}
		animator.SetBool("start", active);
		if(!active) {
			animator.SetBool ("attack", false);
			animator.SetBool ("damage", false);
			animator.SetBool ("stop", false);
			animator.SetBool("jump", false);
		}
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy () {
	}
	/// <summary>
	/// ターン更新
	/// </summary>
	private void updateTurnNum(){
		// Wraps around the wait table: with three entries turnNum goes 0, 1, 2, 0. The current
		// fill is not touched here.
		turnNum++;
		if (_sts.waitTable.Length <= turnNum) {
			turnNum = 0;
		}
		_atkWaitMaxCnt = _sts.waitTable [turnNum];
		atkGauge.setMaxValue (_atkWaitMaxCnt);
	}
	/// <summary>
	/// スキルカットイン
	/// </summary>
	public void skillCutin(){
		//ラベル表示OFF
		battleMain.setLabelVisible (false);
		battleMain.setCharaActive (false, false);
		battleMain.setMenuActive (false);
		//スキル取得
		int skillID = _sts.skillTable [turnNum];
		_skillStatus = null;
		if (skillID != 0) {
			DBResult result = LoadDataBase<BattleData>.Instance.enemySkillData.getNestResult ("dogSkill" + skillID);
			if (result != null) {
				_skillStatus = new SkillStatus (
					result.getValue<int> ("dog_skill_id", 0),
					result.getValue<string> ("dog_skill_name", null),
					result.getValue<string> ("dog_skill_comment", null),
					(SkillTypeConst)result.getValue<int> ("dog_skill_type", 0),
					(SkillRangeTypeConst)result.getValue<int> ("dog_skill_target_type", 0),
					result.getValue<int> ("dog_skill_value1", 0),
					result.getValue<int> ("dog_skill_value2", 0),
					result.getValue<int> ("dog_skill_value3", 0)
				    , 0
					, result.getValue<int> ("dog_skill_effect_id", 0));
			} else {
				return;
			}
		} else {
			return;
		}
		// The "skill" flag blocks gauge filling in Update until waitSkill clears it after
		// SKILL_ANIME_TIME.
		DogSkillCutin.Instantiate (dogSkillCutinPrefab, this);
		animator.SetBool ("skill", true);
		StartCoroutine ("waitSkill");
	}
	/// <summary>
	/// 攻撃エフェクト
	/// </summary>
	/// <param name="target">攻撃対象</param>
	/// <param name="weaponType">攻撃属性</param>
	/// <param name="element">自身属性</param>
	public void attackEffect(GameObject target, int weaponType, ElementConst element){
		//SE
		SEConst seNum = SEConst.SE_HIT_SLASH;
		// The hit sound follows this unit's own weapon type, while the visual effect below follows
		// the weaponType argument. Types not listed keep the slash sound and the strike effect.
		switch (_sts.weaponType) {
		case DogWeaponConst.DOG_WEAPON_TYPE_SWORD:
			seNum = SEConst.SE_HIT_SLASH;
			break;
		case DogWeaponConst.DOG_WEAPON_TYPE_HAMMER:
		case DogWeaponConst.DOG_WEAPON_TYPE_HARISEN:
		case DogWeaponConst.DOG_WEAPON_TYPE_BALL:
			seNum = SEConst.SE_HIT_STRIKE;
			break;
		case DogWeaponConst.DOG_WEAPON_TYPE_DISC:
			seNum = SEConst.SE_HIT_SHOOT;
			break;
		case DogWeaponConst.DOG_WEAPON_TYPE_MAGIC:
			seNum = SEConst.SE_HIT_MAGIC;
			break;
		}
		UtilSound.playVolumeSE (seNum);
		switch ((int)weaponType) {
		case (int)CatWeaponConst.CAT_WEAPON_TYPE_SLASH:
			battleEffect.popSlashEffect (target.transform.position + Vector3.up * 0.5f, element);
			break;
		case (int)CatWeaponConst.CAT_WEAPON_TYPE_STRIKE:
			battleEffect.popStrikeEffect (target.transform.position + Vector3.up * 0.75f, element);
			break;
		case (int)CatWeaponConst.CAT_WEAPON_TYPE_SHOOT:
			battleEffect.popShootDefEffect (target.transform.position + Vector3.up * 0.5f, element);
			break;
		case (int)CatWeaponConst.CAT_WEAPON_TYPE_MAGIC:
			battleEffect.popMagicDefEffect (target.transform.position + Vector3.up * 0.5f, element);
			break;
		default:
			//ダミー
			battleEffect.popStrikeEffect (target.transform.position + Vector3.up * 0.75f, element);
			break;
		}
	}
	/// <summary>
	/// スキル発動
	/// </summary>
	public void useSkill(){
		// The turn advances before the skill resolves, so the next gauge maximum is already set.
		updateTurnNum ();
		//対象検出
		List<GameObject> targetList = UtilBattle.getSkillTarget(_skillStatus, battleMain);
		int damage = 0;
		switch (_skillStatus.skillType) {
		// Fixed damage: value2 is the element and value3 the base amount, scaled by the affinity
		// bonus. Value3 200 with a bonus of 1.5 gives 300.
		case SkillTypeConst.SKILL_TYPE_DAMAGE_VALUE:
			//固定値
			foreach (GameObject target in targetList) {
				attackEffect(target, (int)_sts.weaponType, (ElementConst)(int)_skillStatus.value2);
				Cat cat = target.GetComponent<Cat>();
				float plusAffi = UtilBattle.getAffinityBonus((ElementConst)(int)_skillStatus.value2, cat.element);
				DamageStatusConst affiSts = UtilBattle.getAffinityStatus((ElementConst)(int)_skillStatus.value2, cat.element);
				damage = (int)((float)_skillStatus.value3 * plusAffi);
				cat.damage(damage, affiSts);
			}
			break;
		// Multiplier damage: calcDamage's result is scaled by value3 percent, so 80 with value3
		// 150 gives 120.
		case SkillTypeConst.SKILL_TYPE_DAMAGE_MULTIPUL:
			//倍率
			foreach (GameObject target in targetList) {
				attackEffect(target, (int)_sts.weaponType, (ElementConst)(int)_skillStatus.value2);
				Cat cat = target.GetComponent<Cat>();
				DamageStatusConst affiSts = UtilBattle.getAffinityStatus((ElementConst)(int)_skillStatus.value2, cat.element);
				damage = UtilBattle.calcDamage(this, target.GetComponent<Cat>(), true);//属性のボーナスはcalcDamageで含まれる
				damage = (int)((float)(damage * (float)_skillStatus.value3) / DEFAULT_POS);
				cat.damage(damage, affiSts);
			}
			break;
		// For the stat skills value3 is the amount and value2 the duration count. The down skills
		// negate value3 before applying it to cats.
		case SkillTypeConst.SKILL_TYPE_ATK_UP:
			//攻撃力アップ
			UtilSound.playVolumeSE(SEConst.SE_STATUS_UP);
			foreach (GameObject target in targetList) {
				Dog status = target.GetComponent<Dog>();
				status.addAtkPlusPer((int)_skillStatus.value3, (int)_skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_SPEED_UP:
			//speedアップ
			UtilSound.playVolumeSE(SEConst.SE_STATUS_UP);
			foreach (GameObject target in targetList) {
				Dog status = target.GetComponent<Dog>();
				status.addSpeedPlusValue((int)_skillStatus.value3, (int)_skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_ATK_DOWN:
			//攻撃力ダウン
			UtilSound.playVolumeSE(SEConst.SE_STATUS_DOWN);
			foreach (GameObject target in targetList) {
				Cat status = target.GetComponent<Cat>();
				status.addAtkPlusPer((int)(-_skillStatus.value3), (int)_skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_BARRIER:
			UtilSound.playVolumeSE(SEConst.SE_STATUS_UP);
			foreach (GameObject target in targetList) {
				Dog status = target.GetComponent<Dog>();
				status.addBarrierPer((int)_skillStatus.value3, (int)_skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_SPEED_DOWN:
			UtilSound.playVolumeSE(SEConst.SE_STATUS_DOWN);
			//speedダウン
			foreach (GameObject target in targetList) {
				Cat status = target.GetComponent<Cat>();
				status.addSpeedPlusValue((int)(-_skillStatus.value3), (int)_skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_WEAPON_GUARD:
			UtilSound.playVolumeSE(SEConst.SE_STATUS_UP);
			foreach (GameObject target in targetList) {
				Dog status = target.GetComponent<Dog>();
				status.addWeaponGuardType((int)_skillStatus.value3, (int)_skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_ELEMENT_GUARD:
			UtilSound.playVolumeSE(SEConst.SE_STATUS_UP);
			foreach (GameObject target in targetList) {
				Dog status = target.GetComponent<Dog>();
				status.addElementGuardType((int)_skillStatus.value3, (int)_skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_SKILL_DISABLE:
			UtilSound.playVolumeSE(SEConst.SE_STATUS_DOWN);
			foreach (GameObject target in targetList) {
				Cat cat = target.GetComponent<Cat>();
				cat.onSkillDisable((int)skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_GORO_SPEED_UP:
			UtilSound.playVolumeSE(SEConst.SE_STATUS_DOWN);
			foreach (GameObject target in targetList) {
				Cat cat = target.GetComponent<Cat>();
				cat.onGoroSpeedUp((int)skillStatus.value3, (int)skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_TRADE_DISABLE:
			UtilSound.playVolumeSE(SEConst.SE_STATUS_DOWN);
			foreach (GameObject target in targetList) {
				Cat cat = target.GetComponent<Cat>();
				cat.onTradeDisable((int)skillStatus.value2);
			}
			break;
		}

		// The menu returns only while the party count is not zero.
		if (BattleMain.partyNum != 0) {
			battleMain.setMenuActive (true);
		}
	}
	/// <summary>
	/// スキル終了待ち
	/// </summary>
	/// <returns>The skill.</returns>
	IEnumerator waitSkill(){
		yield return new WaitForSeconds (SKILL_ANIME_TIME);
		animator.SetBool ("skill", false);
	}
	/// <summary>
	/// Waits the cnt back.
	/// </summary>
	/// <param name="backCnt">Back cnt.</param>
	public void waitCntBack (int backCnt) {
		// Pushes the action gauge back, stopping at zero: a fill of 10 minus 25 becomes 0.
		_atkWCnt = _atkWCnt - backCnt;
		if (_atkWCnt < 0) {
			_atkWCnt = 0;
		}
		atkGauge.setValue (_atkWCnt, false);
	}
	/// <summary>
	/// 攻撃力アップ
	/// </summary>
	/// <param name="addPer">Add per.</param>
	/// <param name="plusCnt">Plus cnt.</param>
	public void addAtkPlusPer(int addPer, int plusCnt){
		// The duration replaces any running count. addPer is a percentage added to the multiplier:
		// 1.0 plus 30 gives 1.3. When the count expires Update resets the multiplier to 1.0, not
		// to its value before the buff.
		_statusData [(int)BattleStatusConst.STATUS_ATK].statusCnt = plusCnt;
		float per = addPer / DEFAULT_POS;
		per = _sts.atkPlusPer + per;
		_sts.setAtkPlusPer (per);
		if (addPer >= 0) {
			battleEffect.popStatusUp (this.transform.position + Vector3.up * 0.5f);
		} else {
			battleEffect.popStatusDown (this.transform.position + Vector3.up * 0.5f);
		}
	}
	/// <summary>
	/// スピードアップ
	/// </summary>
	/// <param name="addValue">Add value.</param>
	/// <param name="plusCnt">Plus cnt.</param>
	public void addSpeedPlusValue(int addValue, int plusCnt){
		_statusData [(int)BattleStatusConst.STATUS_SPEED].statusCnt = plusCnt;
		// addValue is a percentage: 20 adds 0.2, so Update then fills 1.2 per frame instead of 1.
		float value = (float)_sts.speedPlusValue + (float)addValue / DEFAULT_POS;
		_sts.setSpeedPlusValue (value);
		if (addValue >= 0) {
			battleEffect.popStatusUp (this.transform.position + Vector3.up * 0.5f);
		} else {
			battleEffect.popStatusDown (this.transform.position + Vector3.up * 0.5f);
		}
	}
	/// <summary>
	/// バリアスキル
	/// </summary>
	/// <param name="per">Per.</param>
	/// <param name="cnt">Cnt.</param>
	public void addBarrierPer(int per, int cnt){
		_statusData [(int)BattleStatusConst.STATUS_BARRIER].statusCnt = cnt;
		// Replaces the barrier rather than adding to it: per 50 sets 0.5.
		_sts.setBarrierPer (per / (float)DEFAULT_POS);
		battleEffect.popBarrierEffect (this.transform.position + Vector3.up * 0.5f);
	}
	/// <summary>
	/// 攻撃種別ガードスキル
	/// </summary>
	/// <param name="weaponType">ガード武器種別</param>
	/// <param name="cnt">持続回数</param>
	public void addWeaponGuardType(int weaponType, int cnt) {
		_statusData [(int)BattleStatusConst.STATUS_WEAPON_GUARD].statusCnt = cnt;
		// While the count lasts, damage from this weapon type is set to zero in damage.
		_sts.setWeaponGuard ((CatWeaponConst)weaponType);
		battleEffect.popBarrierEffect (this.transform.position + Vector3.up * 0.5f);
	}
	/// <summary>
	/// 属性ガードスキル
	/// </summary>
	/// <param name="elementType">ガード属性</param>
	/// <param name="cnt">持続回数</param>
	public void addElementGuardType(int elementType, int cnt) {
		_statusData [(int)BattleStatusConst.STATUS_ELEMENT_GUARD].statusCnt = cnt;
		// While the count lasts, damage of this element is set to zero in damage.
		_sts.setElementGuard ((ElementConst)elementType);
		battleEffect.popBarrierEffect (this.transform.position + Vector3.up * 0.5f);
	}
	/// <summary>
	/// 被スキル使用不能
	/// </summary>
	/// <param name="cnt">Cnt.</param>
	public void onSkillDisable(int cnt) {
		// While this count is above zero isSkillDisable is true, so Update falls back to normal
		// attacks.
		_statusData [(int)BattleStatusConst.STATUS_SKILL_DISABLE].statusCnt = cnt;
		battleEffect.popStatusDown (this.transform.position + Vector3.up * 0.5f);
	}
}
