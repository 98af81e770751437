/*
 * Runs one cat unit in a battle: Update turns per-frame input (strokes on the shared big cat,
 * taps, swipes) into grade growth, attack-gauge growth, trades and skill use, and counts down
 * timed buffs and debuffs. An attack is a chain of coroutines: attack, then waitAttack,
 * waitAttackMove and attackEnemy; combo windows follow, then attackFinish, which returns the cat
 * to defaultPos. Much of the state is shared through BattleMain static flags such as topAtkFlg,
 * topGoroFlg, topDeadFlg, topTradeFlg and pauseFlg, and through animator bools like "start",
 * "attack", "fever", "die" and "move". setSts must run before Start, and the private constants
 * hold all the thresholds and timings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// ネコ
/// </summary>
public class Cat : UnitBase {
	/// <summary>
	/// グレード2になる必要のフィーバーカウント
	/// </summary>
	const int GORO_LV2_CNT = 50;
	/// <summary>
	/// グレード3になる必要のフィーバーカウント
	/// </summary>
	const int GORO_LV3_CNT = 200;
	/// <summary>
	/// グレードMAXになる必要のフィーバーカウント
	/// </summary>
	const int GORO_LV_MAX_CNT = 300;
	/// <summary>
	/// グレードMAX
	/// </summary>
	public const int GORO_LV_MAX = 4;
	/// <summary>
	/// 移動最大スピード
	/// </summary>
	const int SPEED_MAX = 12;
	/// <summary>
	/// グロ最低速度
	/// </summary>
	const float GORO_SPEED_MIN = 0.8f;
	/// <summary>
	/// なでなでエフェクトを出すクール数
	/// </summary>
	const int NADE_EFFECT_CNT = 3;
	/// <summary>
	/// スターゲットフレーム数
	/// </summary>
	const int STAR_GET_CNT = 70;
	/// <summary>
	/// なでボイスを出すクール数
	/// </summary>
	const int NADE_VOICE_CNT = 60;
	/// <summary>
	/// 回復を始めるクール数
	/// </summary>
	const int GORO_RECOVERY_CNT = 600;
	/// <summary>
	/// グロ値減少値
	/// </summary>
	const float GORO_REDUCE_CNT = 2;
	/// <summary>
	/// トレードの移動時間
	/// </summary>
	const float TRADE_MOVE_TIME = 0.3f;
	/// <summary>
	/// 攻撃ゲージの最大値
	/// </summary>
	const int ATK_UP_CNT = 270;
	/// <summary>
	/// スートポイントアップカウント数
	/// </summary>
	const float SNT_UP_CNT = 1;
	/// <summary>
	/// 攻撃ゲージの初期値
	/// </summary>
	const float ATK_GAUGE_START = 0.6f;
	/// <summary>
	/// 必殺の0.75倍
	/// </summary>
	const float CRITICAL_PER = 2.5f;
	/// <summary>
	/// 攻撃開始までのウエイト
	/// </summary>
	const float ATTACK_START_WAIT = 0.8f;
	/// <summary>
	/// 攻撃の移動までのウエイト
	/// </summary>
	const float ATTACK_MOVE_WAIT = 0.3f;
	/// <summary>
	/// 移動時間
	/// </summary>
	const float ATTACK_MOVE_TIME = 0.3f;
	/// <summary>
	/// 攻撃にかかる時間
	/// </summary>
	const float ATTACK_FINISH_TIME = 0.6f;
	/// <summary>
	/// コンボボタン
	/// </summary>
	const float COMBO_ENABLE_TIME = 0.4f;
	/// <summary>
	/// フィーバー時の攻撃の割合
	/// </summary>
	const float FEVER_ATK_PER = 0.25f;
	/// <summary>
	/// 撤退する時の走るスピード
	/// </summary>
	const float ESCAPE_SPEED = 0.05f;
	/// <summary>
	/// 撤退を開始するまでのカウント
	/// </summary>
	const int ESCAPE_WAIT_CNT = 50;
	/// <summary>
	/// 撤退時にとまるX位置
	/// </summary>
	const float ESCAPE_STOP_X = 50;
	/// <summary>
	/// スキル演出時間
	/// </summary>
	const float SKILL_ANIME_TIME = 0.28f;
	/// <summary>
	/// ダメージハート
	/// </summary>
	public GameObject damageEffect;
	/// <summary>
	/// ジャストエフェクト
	/// </summary>
	public GameObject justEffect;
	/// <summary>
	/// 攻撃ライン
	/// </summary>
	public GameObject lineEffect;
	/// <summary>
	/// 魔法エフェクト
	/// </summary>
	public GameObject magicEffect;
	/// <summary>
	/// 煙エフェクト
	/// </summary>
	public GameObject smoke;
	/// <summary>
	/// HPゲージ
	/// </summary>
	public GameObject hpGaugePrefab;
	/// <summary>
	/// ハートエフェクト
	/// </summary>
	public GameObject heartPrefab;
	/// <summary>
	/// スターエフェクト
	/// </summary>
	public GameObject starPrefab;
	/// <summary>
	/// 会心エフェクト
	/// </summary>
	public GameObject criticalPrefab;
	/// <summary>
	/// ステータスアイコン
	/// </summary>
	public GameObject statusIconPrefab;
	/// <summary>
	/// チュートリアル
	/// </summary>
	public GameObject tutorialPrefab;
	/// <summary>
	/// 料理分けキャンセルエフェクト
	/// </summary>
	public GameObject cancelEffectPrefab;
	/// <summary>
	/// トレード拒否エフェクト
	/// </summary>
	public GameObject tradeDisableEffectPrefab;
	/// <summary>
	/// コンボタップエフェクト
	/// </summary>
	public GameObject tapEffectPrefab;
	/// <summary>
	/// コンボグッドエフェクト
	/// </summary>
	public GameObject goodEffectPrefab;
	/// <summary>
	/// コンボミスエフェクト
	/// </summary>
	public GameObject missEffectPrefab;
	/// <summary>
	/// ねこのコンボエフェクト
	/// </summary>
	public GameObject comboCatPrefab;
	/// <summary>
	/// タップチュートリアル
	/// </summary>
	public GameObject tapTutorialPrefab;
	/// <summary>
	/// 戦闘エフェクト
	/// </summary>
	BattleEffect battleEffect;
	/// <summary>
	/// 攻撃のタップチュートリアル
	/// </summary>
	GameObject tapTutorial;
	/// <summary>
	/// ネコのステータス
	/// </summary>
	CatStatus _sts;
	/// <summary>
	/// アニメータ
	/// </summary>
	Animator animator;
	/// <summary>
	/// バトルメイン
	/// </summary>
	BattleMain battleMain;
	/// <summary>
	/// カメラ
	/// </summary>
	Camera _camera;
	/// <summary>
	/// 大ねこコライダー
	/// </summary>
	Collider bigCatCollider;
	/// <summary>
	/// 攻撃ゲージ
	/// </summary>
	Gauge bigCatGauge;
	/// <summary>
	/// 大ねこ
	/// </summary>
	BigCat bigCat;
	/// <summary>
	/// ステータスアイコン
	/// </summary>
	StatusIcon icon;
	/// <summary>
	/// アクセサリのルートオブジェクト
	/// </summary>
	public GameObject accessoryRoot;
#region Getter
	/// <summary>
	/// ユニークID
	/// </summary>
	/// <returns>The identifier.</returns>
	public int catID {get{return _sts.catID;}}
	/// <summary>
	/// キャラID
	/// </summary>
	public int charaID {get{return _sts.charaID;}}
	/// <summary>
	/// 進化レベル
	/// </summary>
	public int evolutionStep {get{return _sts.evolutionStep;}}
	/// <summary>
	/// スキル封印された場合true
	/// </summary>
	public bool isSkillDisable {
		get{
			// True while the skill-seal countdown is above zero. onSkillDisable sets this count,
			// and the status loop in Update lowers it by one each frame. The dictionary is only
			// created in Start, so this property can be read only after Start.
			return _statusData[(int)BattleStatusConst.STATUS_SKILL_DISABLE].statusCnt > 0;
		}
	}
	/// <summary>
	/// 生存している場合true(reboot）
	/// </summary>
	public bool isSurvive {
		get{
			return _sts.isSurvive;
		}
	}
	/// <summary>
	/// 前のネコの時はtrue(リブート)
	/// </summary>
	public bool topFlg {
		get{
			// Marks the front cat that is being stroked. Update's stroking and combo-tap branches,
			// bigCatGaugeUpdate and the death handling in hpUpdate all depend on it. setMoveTarget
			// also writes _topFlg directly.
			return _topFlg;
		}
		set{
			_topFlg = value;
		}
	}
	/// <summary>
	/// 攻撃力
	/// </summary>
	/// <value>The atk.</value>
	public override int atk {
		get{
			return _sts.atk;
		}
	}
	/// <summary>
	/// HP
	/// </summary>
	/// <value>The hp.</value>
	public override int hp {
		get{
			return _sts.hp;
		}
	}
	/// <summary>
	/// 最大HP
	/// </summary>
	/// <value>The hp.</value>
	public override int maxHp {
		get{
			return _sts.maxHp;
		}
	}
	/// <summary>
	/// 移動速度
	/// </summary>
	/// <value>The speed.</value>
	public override int speed {
		get{
			return _sts.speed;
		}
	}
	/// <summary>
	/// 属性
	/// </summary>
	/// <value>The element.</value>
	public override ElementConst element {
		get{
			return _sts.element;
		}
	}
	/// <summary>
	/// レアリティ
	/// </summary>
	/// <value>The rarity.</value>
	public override RarityConst rarity {
		get{
			return _sts.rarity;
		}
	}
	/// <summary>
	/// 武器タイプ
	/// </summary>
	public override int weaponType{
		get{
			// Returns the status weapon type as an int to match the base-class signature.
			// attackEffect and attackEnemy switch on the enum value from _sts instead.
			return (int)_sts.weaponType;
		}
	}
	/// <summary>
	/// 攻撃にかかる割合
	/// </summary>
	public override float atkPlusPer{
		get{
			return _sts.atkPlusPer;
		}
	}
	/// <summary>
	/// 移動速度にかかる値
	/// </summary>
	public int speedPlusValue{
		get{
			return _sts.speedPlusValue;
		}
	}
	/// <summary>
	/// ダメージにかかる割合
	/// </summary>
	public override float barrierPer{
		get{
			return _sts.barrierPer;
		}
	}
	/// <summary>
	/// 逃げる色(greenはスキル選択撤退時）
	/// </summary>
	public CatColorConst escapeType{
		get{
			return _sts.escapeType;
		}
	}
	/// <summary>
	/// スキルステータス
	/// </summary>
	public SkillStatus skillStatus{
		get{
			return _sts.skillStatus;
		}
	}
	/// <summary>
	/// 残りのスキル回数
	/// </summary>
	public int skillCnt{
		get{
			// Returns the live countdown, which decSkillLeftNum lowers and resetSkilLeftCnt
			// refills. It is not the default count from skillStatus.
			return skillLeftNum;
		}
	}
	/// <summary>
	/// 会心までのグロのレベル
	/// </summary>
	public override int goroLv{
		get{
			return _goroLv;
		}
	}
	/// <summary>
	/// コンボ回数
	/// </summary>
	public override int comboHitNum{
		get{
			return _comboHitNum;
		}
	}
	/// <summary>
	/// ステータスのセッター
	/// </summary>
	public void setSts(CatStatus sts) {
		_sts = sts;
	}
	/// <summary>
	/// 攻撃中の場合true
	/// </summary>
	public bool isAtk{
		get{
			// Reads the animator bool instead of a field. waitAttack sets it, and attackFinish,
			// damage, setCatActive(false) and alive clear it.
			return animator.GetBool("attack");
		}
	}
#endregion

	public static GameObject Instantiate(GameObject prefab, CatStatus sts) {
		// Object.Instantiate runs Awake on the new object before this method returns, so _sts is
		// still unset during Awake. Start runs later, after setSts, and is the first place _sts is
		// read.
		GameObject cat_obj = Instantiate(prefab, sts.pos, Quaternion.identity) as GameObject;
		Cat cat_script = cat_obj.transform.gameObject.GetComponent<Cat>();
		// Must happen before the first frame, because Start reads maxHp, hp, element, skillStatus
		// and starType from _sts.
		cat_script.setSts(sts);
		return cat_obj;
	}
	/// <summary>
	/// リブートフラグ
	/// </summary>
	private bool _topFlg;
	/// <summary>
	/// 攻撃するブルアを選択するフラグ
	/// </summary>
	private bool atkFlg;
	/// <summary>
	/// タッチおしっぱなし防止用フラグ
	/// </summary>
	private bool touchFlg;
	/// <summary>
	/// なでボタンを押した回数
	/// </summary>
	private float nadeCnt;
	/// <summary>
	/// グロ値
	/// </summary>
	private float _goroCnt;
	/// <summary>
	/// ステータスデータ(反映済みのもの）
	/// </summary>
	private Dictionary<int, UnitStatusData> _statusData;
	/// <summary>
	/// グロエフェクトカウント数
	/// </summary>
	private int nadeEffectCnt;
	/// <summary>
	/// 星出現カウント数
	/// </summary>
	private int starEffectCnt;
	/// <summary>
	/// なでボイスカウント数
	/// </summary>
	private int nadeVoiceCnt;
	/// <summary>
	/// 回復カウント数
	/// </summary>
	private int goroRecoveryCnt;
	/// <summary>
	/// 減少カウント数
	/// </summary>
	private int goroReduceCnt;
	/// <summary>
	/// トレードの移動位置
	/// </summary>
	Vector3 moveTargetPos;
	/// <summary>
	/// HPゲージ
	/// </summary>
	BattleHpGauge hpGauge;
	/// <summary>
	/// 白い化猫くん専用エフェクト
	/// </summary>
	GameObject kyaEffect;
	/// <summary>
	/// 常闇仕様のTAPを押して..の文字
	/// </summary>
	GameObject tap;
	/// <summary>
	/// グロエフェクト
	/// </summary>
	GameObject goroEffect;
	/// <summary>
	/// 退避ボタンの下に出るアイコン
	/// </summary>
	GameObject skillOK;
	/// <summary>
	/// フレンドアイコン
	/// </summary>
	GameObject isFriend;
	/// <summary>
	/// ゲストアイコン
	/// </summary>
	GameObject isGuest;
	/// <summary>
	/// 残りのスキル回数
	/// </summary>
	int skillLeftNum;
	/// <summary>
	/// 攻撃中に移動するフラグ
	/// </summary>
	bool atkMoveFlg;
	/// <summary>
	/// 攻撃ターゲット
	/// </summary>
	GameObject targetEnemy;
	/// <summary>
	/// デフォルトの位置
	/// </summary>
	Vector3 defaultPos;
	/// <summary>
	/// 死亡カウント数
	/// </summary>
	int dieCnt;
	/// <summary>
	/// グロレベル（ねこのみ）
	/// </summary>
	int _goroLv = 1;
	/// <summary>
	/// コンボ可能か
	/// </summary>
	bool comboPosible;
	/// <summary>
	/// コンボフラグ無効（ダメージを受けた時）
	/// </summary>
	bool comboDisable;
	/// <summary>
	/// コンボ回数
	/// </summary>
	int _comboCnt;
	/// <summary>
	/// コンボ命中回数
	/// </summary>
	int _comboHitNum;

	void Awake() {
		// Caches the scene and child objects by name. Renaming "battleMain", "pic", "kyaEffect",
		// "tap", "goro", "skillOK", "isFriend" or "isGuest" in the prefab or scene breaks these
		// lookups. The overlay children start hidden.
		_camera = Camera.main;
		battleMain = GameObject.Find("battleMain").GetComponent<BattleMain>();
		animator = transform.FindChild("pic").GetComponent<Animator>();
		kyaEffect = transform.FindChild("pic").FindChild("kyaEffect").gameObject;
		tap = transform.FindChild("tap").gameObject;
		tap.SetActive(false);
		goroEffect = transform.FindChild("goro").gameObject;
		goroEffect.SetActive(false);
		skillOK = transform.FindChild("skillOK").gameObject;
		skillOK.SetActive(false);
		isFriend = transform.FindChild("isFriend").gameObject;
		isFriend.SetActive(false);
		isGuest = transform.FindChild("isGuest").gameObject;
		isGuest.SetActive(false);
		// The HP gauge is created per cat and parented to it, sitting slightly below the cat's
		// origin. It moves with the cat, and hpGauge.posUpdate is called after moves.
		GameObject hpgauge_obj = Instantiate(hpGaugePrefab, transform.position, Quaternion.identity) as GameObject;
		hpgauge_obj.transform.parent = transform;
		hpgauge_obj.transform.localPosition = new Vector3(0, -0.04f, 0);
		hpGauge = hpgauge_obj.GetComponent<BattleHpGauge>();
		battleEffect = transform.GetComponent<BattleEffect>();
	}

	void Start() {
		//ステータスデータとバトルメインからのデータを初期化
		hpGauge.setMaxValue(_sts.maxHp);
		// The gauge is filled from _sts, which setSts supplied before Start.
		hpGauge.setValue((float)_sts.hp, false);
		hpGauge.setElementType(_sts.element);

		// The skill countdown starts at the skill's default count. When it reaches zero, the
		// skillOK marker can appear.
		skillLeftNum = _sts.skillStatus.defaultCnt;
		hpGauge.setLeftNum(skillLeftNum);

		// The position at Start is the rest position that attackFinish returns to. setDefaultPos
		// and moveWait overwrite it after trades.
		defaultPos = transform.position;
		//大ネコオブジェクトからのデータ参照
		GameObject bc_obj = battleMain.bigCat;
		// The big cat is one shared object that BattleMain owns, and every cat's Start sets its
		// star type from its own status. Its collider and atkGauge child are used for stroke
		// detection and the attack gauge.
		bigCat = bc_obj.GetComponent<BigCat>();
		bigCat.setStarType(_sts.starType);
		bigCatCollider = bc_obj.GetComponent<Collider>();
		bigCatGauge = bc_obj.transform.FindChild("atkGauge").GetComponent<Gauge>();
		// The gauge maximum equals ATK_UP_CNT, so bigCatGaugeUpdate's value of 0.6*270 +
		// nadeCnt*0.4 reaches exactly 270 when nadeCnt reaches 270.
		bigCatGauge.setMaxValue(ATK_UP_CNT);
		bigCatGaugeUpdate();
		bigCatGauge.setVisible(false);

		// Coroutines are started by method name here and throughout the file, so renaming a
		// coroutine method breaks its StartCoroutine string without a compile error. The 0.1 s
		// delay refreshes the skill counter after setup.
		StartCoroutine("initSkillNum", 0.1f);

		setFriendIcon(true);
		//ステータス汎用アイコン
		icon = ((GameObject)Instantiate(statusIconPrefab)).GetComponent<StatusIcon>();
		icon.transform.parent = transform;
		icon.transform.localPosition = new Vector3(0, 0);
		//ステータスデータ
		_statusData = new Dictionary<int, UnitStatusData>();
		_statusData.Add((int)BattleStatusConst.STATUS_ATK, new UnitStatusData(BattleStatusConst.STATUS_ATK, 0));
		_statusData.Add((int)BattleStatusConst.STATUS_SPEED, new UnitStatusData(BattleStatusConst.STATUS_SPEED, 0));
		_statusData.Add((int)BattleStatusConst.STATUS_BARRIER, new UnitStatusData(BattleStatusConst.STATUS_BARRIER, 0));
		_statusData.Add((int)BattleStatusConst.STATUS_GUTS, new UnitStatusData(BattleStatusConst.STATUS_GUTS, 0));
		_statusData.Add((int)BattleStatusConst.STATUS_GORO_SPEED, new UnitStatusData(BattleStatusConst.STATUS_GORO_SPEED, 0));
		_statusData.Add((int)BattleStatusConst.STATUS_SKILL_DISABLE, new UnitStatusData(BattleStatusConst.STATUS_SKILL_DISABLE, 0));
		_statusData.Add((int)BattleStatusConst.STATUS_TRADE_DISABLE, new UnitStatusData(BattleStatusConst.STATUS_TRADE_DISABLE, 0));

		// Runs the death check once at start without notifying battleMain, because dbflg is false.
		hpUpdate(false);
	}

	/// <summary>
	/// スキル回数更新用コルーチン
	/// </summary>
	IEnumerator initSkillNum(float time) {
		yield return new WaitForSeconds(time);
		// Shows or hides skillOK and pushes the count to the HP gauge after the short Start delay.
		updateSkillLeftNum();
	}

	void Update() {
		//一時停止フラグがオンの時以外はスキップ
		if(animator && !BattleMain.pauseFlg) {
			AnimatorStateInfo infor = animator.GetCurrentAnimatorStateInfo(0);
			// Timed statuses only tick while the cat is deployed ("start") or dying ("die").
			// Counts are therefore in frames, not seconds.
			if(animator.GetBool("start") || animator.GetBool("die")) {
				//バフ、デバフ終了処理
				foreach(KeyValuePair<int, UnitStatusData> data in _statusData) {
					BattleStatusConst icon_type = data.Value.statusType;
					//バフの場合は下（デバフアイコン)を上書き
					if(data.Value.statusType == BattleStatusConst.STATUS_ATK && atkPlusPer < 1.0f) {
						icon_type = BattleStatusConst.STATUS_ATK_DOWN_ICON;
					}
					if(data.Value.statusType == BattleStatusConst.STATUS_SPEED && speedPlusValue < 0) {
						icon_type = BattleStatusConst.STATUS_SPEED_DOWN_ICON;
					}
					if(data.Value.statusType == BattleStatusConst.STATUS_GORO_SPEED && _sts.goroPlusValue < 0) {
						icon_type = BattleStatusConst.STATUS_GORO_SPEED_DOWN_ICON;
					}
					//トレード無効フラグを設定
					if(data.Value.statusType == BattleStatusConst.STATUS_TRADE_DISABLE) {
						// While a trade-seal count is running on the front cat, the global flag
						// blocks trading in checkTrade every frame until the count runs out.
						if(data.Value.statusCnt > 0 && _topFlg == true) {
							BattleMain.topTradeDisableFlg = true;
						}
					}
					//バフ、デバフのカウントを減らす
					if(data.Value.statusCnt > 0) {
						icon.setVisible(icon_type, true);
						// Each status loses one frame. A count of 60 set by an add/on method
						// therefore lasts 60 active frames, and the icon stays visible until it
						// hits zero.
						data.Value.statusCnt--;
						//既に死亡している場合はここで止める
						if(!_sts.isSurvive) {
							// A dead cat drops every remaining count to zero at once, so its
							// modifiers are reset in the same frame.
							data.Value.statusCnt = 0;
						}
						if(data.Value.statusCnt == 0) {
							//バフ、デバフを初期化
							icon.setVisible(icon_type, false);
							// Restores the neutral modifier when a count ends: attack multiplier
							// 1.0, speed bonus 0, barrier 1.0, grade-speed bonus 0, and the
							// trade-seal flag is cleared. Guts needs no reset because damage reads
							// its count directly.
							switch(data.Value.statusType) {
							case BattleStatusConst.STATUS_GORO_SPEED_DOWN_ICON:
								break;
							case BattleStatusConst.STATUS_SKILL_DISABLE:
								//省略
								break;
							case BattleStatusConst.STATUS_ATK:
								_sts.setAtkPlusPer(1.0f);
								icon.setVisible(BattleStatusConst.STATUS_ATK, false);
								icon.setVisible(BattleStatusConst.STATUS_ATK_DOWN_ICON, false);
								break;
							case BattleStatusConst.STATUS_SPEED:
								_sts.setSpeedPlusValue(0);
								icon.setVisible(BattleStatusConst.STATUS_SPEED, false);
								icon.setVisible(BattleStatusConst.STATUS_SPEED_DOWN_ICON, false);
								break;
							case BattleStatusConst.STATUS_BARRIER:
								_sts.setBarrierPer(1.0f);
								break;
							case BattleStatusConst.STATUS_GUTS:
								break;
							case BattleStatusConst.STATUS_GORO_SPEED:
								_sts.setGoroPlusValue(0.0f);
								break;
							case BattleStatusConst.STATUS_TRADE_DISABLE:
								BattleMain.topTradeDisableFlg = false;
								break;
							}
						}
					}
				}
				icon.updatePosition();
			}
			// Input is only handled in the idle or top-grade pose, or while already "glad" from
			// stroking. It is also skipped mid-attack and after the battle is finished.
			if(infor.IsName("Base Layer.catIdle") || infor.IsName("Base Layer.catGoro4") || animator.GetBool("glad")) {
				if(_sts != null && animator.GetBool("start") && animator.GetBool("attack") == false && battleMain.isFinish == false) {
					// In fever the cat hops until it attacks. One tap on the cat starts an
					// immediate attack, unless the grade is at maximum.
					if(animator.GetBool("fever")) {
						//必殺状態ジャンプアニメーション
						if(!atkFlg) {
							animator.SetBool("jump", true);
							kyaEffect.SetActive(true);
						}else {
							animator.SetBool("jump", false);
							kyaEffect.SetActive(false);
						}
						// checkTap resets touchFlg while "fever" is on, so every touch-down frame
						// counts. atkFlg then stops repeat attacks until attackFinish clears it.
						if(checkTap() && atkFlg == false && goroLv != GORO_LV_MAX) {
							atkFlg = true;
							BattleMain.topAtkFlg = atkFlg;
							attack();
							GameObject effect = Instantiate(justEffect, transform.position, transform.rotation) as GameObject;
							effect.transform.position = transform.position + Vector3.up;
						}
					}else if(topFlg) {
						//上限化猫くん
						kyaEffect.SetActive(false);
						// The big cat is only shown for a living front cat below maximum grade. At
						// maximum grade it is hidden and stroking stops because Util reports no
						// swipe on a hidden target.
						if(_goroLv < GORO_LV_MAX && _sts.isSurvive) {
							bigCatVisible();
						}else {
							bigCatHide();
						}
						// In auto mode a left swipe is faked each frame unless a trade is in
						// progress, so the big cat is stroked without input.
						SwipeDirection dir = Util.swipeDirectionalTest(_camera, bigCatCollider, 1);
						if(BattleMain.autoFlg && BattleMain.topTradeFlg == false) {
							dir = SwipeDirection.SWIPE_LEFT;
						}
						//スター獲得
						int result = Util.tapTest(_camera, bigCat.sterRange, false, 0);
						if(result == TouchConst.TOUCH_DOWN && atkFlg == false) {
							starEffectCnt++;
							// per is the fraction of STAR_GET_CNT: 7 frames give 0.1, and the star
							// animation starts from frame 8. The scale set on the next lines runs
							// from 0.2 up to about 1.2.
							float per = (float)starEffectCnt / STAR_GET_CNT;
							// The pop sound plays on every fifth held frame. The star-finding
							// tutorial is launched from this point only once the star-search
							// tutorial has already been completed.
							if(starEffectCnt % 5 == 0) {
								UtilSound.playVolumeSE(SEConst.SE_STAR_POP);
								//チュートリアル（星をタップ）
								if(Tutorial.getEnable(TutorialState.BATTLE_FIND_STAR) && Tutorial.getState(TutorialState.BATTLE_SEARCH_STAR)) {
									PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BATTLE_FIND_STAR), 1);
									battleMain.setCharaActive(true, false);
									Tutorial.Instantiate(tutorialPrefab, TutorialState.BATTLE_FIND_STAR, () => {
										battleMain.setCharaActive(true);
										PlayerPrefs.Save();
									}, TutorialCtrlState.TUTORIAL_SWIPE);
								}
							}
							if(per > 0.1f) {
								bigCat.starAnime();
							}
							per = 0.2f + per;
							bigCat.setStarScale(per);
							// On the 71st held frame the star bursts into a NadePopStar that
							// references this cat, the star moves to a new spot, and the counter
							// restarts.
							if(starEffectCnt > STAR_GET_CNT) {
								UtilSound.playVolumeSE(SEConst.SE_STAR_BOMB);
								Vector3 pos = bigCat.sterRange.transform.position;
								NadePopStar.Instantiate(starPrefab, new Vector3(pos.x, pos.y), this);
								bigCat.updateStarPos();
								starEffectCnt = 0;
							}
						}
						//なでる
						if(dir > SwipeDirection.SWIPE_NULL && atkFlg == false && animator.GetBool("skill") == false && animator.GetBool("move") == false) {
							if(!animator.GetBool("glad")) {
								battleMain.setDogActive(true);
							}
							animator.SetBool("jump", false);
							animator.SetBool("glad", true);
							float speed = 0;
							float goroPer = 0;
							//移動速度を増やす
							speed = (float)(_sts.speed + _sts.speedPlusValue);
							if(speed > SPEED_MAX) {
								speed = SPEED_MAX;
							}
							if(speed < 0.1f) {
								speed = 0.1f;
							}
							//グロ速度を計算
							goroPer = _sts.goroSpeed + _sts.goroPlusValue;
							if(goroPer < GORO_SPEED_MIN) {
								goroPer = GORO_SPEED_MIN;
							}
							//グロ値を設定
							_goroCnt += goroPer;
							calcGoroLv(_goroCnt);
							
							//グロエフェクト
							if(_goroLv < GORO_LV_MAX && _sts.isSurvive) {
								// nadeEffectCnt cycles 0, 1, 2, 3 and then resets, so a heart
								// spawns every fourth stroke frame at the pointer. In auto mode it
								// spawns at the fixed point (0, -1).
								if(nadeEffectCnt == 0) {
									if(result != TouchConst.TOUCH_DOWN) {
										//なでエフェクトを出す(星をタップしてる時は出さない)
										Vector3 p = new Vector3(0, -1);
										if(!BattleMain.autoFlg) {
											p = _camera.ScreenToWorldPoint(Input.mousePosition);
										}
										Instantiate(heartPrefab, new Vector3(p.x, p.y), Quaternion.identity);
										UtilSound.playVolumeSE(SEConst.SE_HEART_POP);
									}
								}
								nadeEffectCnt++;
								if(nadeEffectCnt > NADE_EFFECT_CNT) {
									nadeEffectCnt = 0;
								}
								//音声再生
								if(nadeVoiceCnt == 0) {
									switch(_goroLv) {
									case 1:
										UtilSound.playVolumeVoice(VoiceConst.VOICE_NADE_1, _sts.charaID, _sts.evolutionStep, true);
										break;
									case 2:
										UtilSound.playVolumeVoice(VoiceConst.VOICE_NADE_2, _sts.charaID, _sts.evolutionStep, true);
										break;
									case 3:
										UtilSound.playVolumeVoice(VoiceConst.VOICE_NADE_3, _sts.charaID, _sts.evolutionStep, true);
										break;
									case 4:
										UtilSound.playVolumeVoice(VoiceConst.VOICE_NADE_4, _sts.charaID, _sts.evolutionStep, true);
										break;
									}
								}
								nadeVoiceCnt++;
								if(nadeVoiceCnt > NADE_VOICE_CNT) {
									nadeVoiceCnt = 0;
								}
							}
							//ゲージを増やす
							if(_goroLv < GORO_LV_MAX && _sts.isSurvive) {
								// The attack gauge grows by the clamped speed each stroke frame.
								// At speed 12, nadeCnt passes 270 on the 23rd frame (276), and the
								// counters reset and an attack starts.
								nadeCnt += (float)speed;
								if(nadeCnt >= ATK_UP_CNT && atkFlg == false) {
									atkFlg = true;
									BattleMain.topAtkFlg = atkFlg;
									nadeCnt = 0;
									nadeVoiceCnt = 0;
									nadeEffectCnt = 0;
									UtilSound.playVolumeSE(SEConst.SE_ATK_GAUGE);
									// Other characters are made inactive and the big cat is made
									// see-through while the gauge attack runs. attackFinish undoes
									// both.
									battleMain.setCharaActive(animator.GetBool("start"), false);
									battleMain.atkGaugeEffect();
									bigCat.setSkelton(true);
									attack();
								}
							}else {
								nadeCnt = 0;//トドメさしてもゲージが満タンになってる可能性があるので
							}
							//ゲージ更新
							bigCatGaugeUpdate();
						}else {
							//撫でていない時
							if(BattleMain.enemyNum == 0) {
								bigCatGauge.setVisible(false);
							}
							goroEffect.SetActive(_goroLv == GORO_LV_MAX);
							animator.SetBool("glad", false);
							animator.SetBool("jump", kyaEffect.activeSelf);
						}
						//スキルボタを押した時
						checkSkill();
					}
				}
			}
			// During an attack that moves toward the target, the HP gauge follows the cat each
			// frame.
			if(animator && animator.GetBool("attack") && atkMoveFlg) {
				hpGauge.posUpdate();
			}
			//前のねこくん専用
			if(!topFlg) {
				kyaEffect.SetActive(true);
				animator.SetBool("jump", kyaEffect.activeSelf);
				//トレード確認
				checkTrade();
				// Grade drain and recovery run only while this cat is deployed and the front cat
				// is alive.
				if(!BattleMain.topDeadFlg && animator.GetBool("start")) {
					goroEffect.SetActive(_goroLv == GORO_LV_MAX);
					if(_goroLv == GORO_LV_MAX) {//グロ回復
						goroRecoveryCnt++;
						// A cat parked at maximum grade recovers fully on the 601st frame, because
						// goroRecoveryCnt is only cleared by goroReset.
						if(GORO_RECOVERY_CNT < goroRecoveryCnt) {
							goroReset();
						}
					}else {//グロ減少
						// goroReduceCnt must pass 2, so the grade value drops by 1 every third
						// frame and stops at 0. For example, 60 drops below the grade-2 threshold
						// after 33 frames.
						goroReduceCnt++;
						if(GORO_REDUCE_CNT < goroReduceCnt) {
							goroReduceCnt = 0;
							_goroCnt--;
							if(_goroCnt < 0) {
								_goroCnt = 0;
							}
							calcGoroLv(_goroCnt);
						}
					}
				}
				// The "TAP" prompt shows on idle back cats while the front cat is dead or at
				// maximum grade, which are the cases where a trade is expected.
				if(BattleMain.topDeadFlg || BattleMain.topGoroFlg) {
					//グロ回復、ねこが死亡している場合、タップボタン表示
					if(infor.IsName("Base Layer.catIdle")) {
						tap.SetActive(true);
					}else {
						tap.SetActive(false);
					}
				}else {
					tap.SetActive(false);
				}
			}
			//死亡処理
			if(infor.IsName("Base Layer.catDie")) {
				// After the die animation starts, the cat waits more than 50 frames and then walks
				// left 0.05 units per frame until x reaches -50.
				dieCnt++;
				if(dieCnt > ESCAPE_WAIT_CNT) {
					//逃げる
					if(transform.position.x > -ESCAPE_STOP_X) {
						transform.Translate(new Vector3(-ESCAPE_SPEED, 0, 0));
					}
				}
			}
			if(infor.IsName("Base Layer.catMove") && animator.GetBool("move")) {
				hpGauge.posUpdate();
			}
			// The hop effect and the jump bool are forced off in any other state, so earlier
			// branches cannot leave a cat hopping mid-attack or undeployed.
			if(!(infor.IsName("Base Layer.catIdle") || infor.IsName("Base Layer.catGlad")) || !animator.GetBool("start")) {
				kyaEffect.SetActive(false);
				animator.SetBool("jump", false);
			}
			// Outside the battle phase an undeployed cat hides the gauge and stops the glad pose.
			if(!animator.GetBool("start") && !battleMain.isBattlePhase) {
				bigCatGauge.setVisible(false);
				animator.SetBool("glad", false);
			}
			//アクセサリーの表示方法
			if(!_sts.isSurvive) {
				accessoryRoot.SetActive(false);
			}else{
				accessoryRoot.SetActive(true);
				accessoryRoot.transform.localRotation = Quaternion.Euler(0, 0, 0);
			}
			// catID 67 and 68 get their own accessory offsets per animation state. All cats hide
			// the accessory in the catGoro3, catGoro4 and catDamage states.
			if(_sts.catID == 67) {//猫又
				if(animator.GetBool("jump") || infor.IsName("Base Layer.catGoro1") || infor.IsName("Base Layer.catJump")) {
					accessoryRoot.transform.localPosition = new Vector3(0, 0.2f);
				}else if(infor.IsName("Base Layer.catGoro3") || infor.IsName("Base Layer.catGoro4") || infor.IsName("Base Layer.catDamage")) {
					accessoryRoot.SetActive(false);
				}else if(infor.IsName("Base Layer.catAttack")){
					accessoryRoot.transform.localPosition = new Vector3(-0.38f, 0.24f);
					accessoryRoot.transform.localRotation = Quaternion.Euler(0, 0, -28);
				}else{
					accessoryRoot.transform.localPosition = new Vector3(0, 0);
				} 
			}else if(_sts.catID == 68) {//二又
				if(animator.GetBool("jump") || infor.IsName("Base Layer.catJump")) {
					accessoryRoot.transform.localPosition = new Vector3(0, 0.2f);
				}else if(infor.IsName("Base Layer.catGoro3") || infor.IsName("Base Layer.catGoro4") || infor.IsName("Base Layer.catDamage")) {
					accessoryRoot.SetActive(false);
				}else {
					accessoryRoot.transform.localPosition = new Vector3(0, 0);
				}
			}else {//それ以外のキャラ
				// For every other cat, the accessory is lowered in the catGoro2 state and
				// otherwise sits at the origin.
				if(infor.IsName("Base Layer.catGoro2")) {
					accessoryRoot.transform.localPosition = new Vector3(0, -0.3f);
				}else if(infor.IsName("Base Layer.catGoro3") || infor.IsName("Base Layer.catGoro4") || infor.IsName("Base Layer.catDamage")) {
					accessoryRoot.SetActive(false);
				}else {
					accessoryRoot.transform.localPosition = new Vector3(0, 0);
				}
			}
		}

		// This runs even while paused. The big cat's gauge animation plays only at grade 3, and
		// combo taps are checked every frame for the front cat.
		if(_topFlg) {
			if(_goroLv == 3) {
				bigCat.gaugeAnimationPlay();
			}else {
				bigCat.gaugeAnimationStop();
			}
			checkComboTap();
		}
		//チュートリアル-トレード
		if(Tutorial.viewingFlg) {
			if(Tutorial.tutorialSts == TutorialState.BATTLE_TRADE_2 && _topFlg == false) {
				checkTrade();
			}
			if(Tutorial.tutorialSts == TutorialState.BATTLE_SKILL_2 && _topFlg == true) {
				checkSkill();
			}
		}
	}
	/// <summary>
	/// グロのレベル計算
	/// </summary>
	/// <param name="goroCnt">グロ値</param>
	private void calcGoroLv(float goroCnt) {
		// Maps the grade value to a grade: above 300 is maximum (4), above 200 is 3, above 50 is
		// 2, and otherwise 1. It also sets BattleMain.topGoroFlg only on reaching maximum, and
		// mirrors the grade into the animator's "goroLv".
		if(goroCnt > GORO_LV_MAX_CNT) {
			BattleMain.topGoroFlg = true;
			_goroLv = GORO_LV_MAX;
			setSkillOKVisible(false);
			//チュートリアル
			if(Tutorial.getEnable(TutorialState.BATTLE_GORO) && battleMain.stageID > 1) {
				BattleMain.pauseFlg = true;
				Tutorial.Instantiate(tutorialPrefab, TutorialState.BATTLE_GORO, () => {
					BattleMain.pauseFlg = false;
					PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BATTLE_GORO), 1);
					PlayerPrefs.Save();
				}, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);
			}
		}else if(goroCnt > GORO_LV3_CNT) {
			_goroLv = 3;
			//チュートリアル
			if(Tutorial.getEnable(TutorialState.BATTLE_TRADE) && battleMain.catList.Count > 1 && nadeCnt > 150 && nadeCnt < GORO_LV3_CNT) {
				BattleMain.pauseFlg = true;
				Tutorial.Instantiate(tutorialPrefab, TutorialState.BATTLE_TRADE, () => {//成功時
					PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BATTLE_TRADE), 1);
					//チュートリアル（トレード成功）
					if(Tutorial.getEnable(TutorialState.BATTLE_TRADE_2)) {
						Tutorial.Instantiate(tutorialPrefab, TutorialState.BATTLE_TRADE_2, () => {
							PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BATTLE_TRADE_2), 1);
							PlayerPrefs.Save();
							BattleMain.pauseFlg = false;
						}, TutorialCtrlState.TUTORIAL_SHOT);
					}
				}, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);
			}
		}else if(goroCnt > GORO_LV2_CNT) {
			_goroLv = 2;
		}else {
			_goroLv = 1;
		}
		//データ範囲を超えていたら初期化
		if(goroCnt <= 0) {
			goroCnt = 0;
		}
		//アニメーション更新
		animator.SetInteger("goroLv", _goroLv);
	}
	/// <summary>
	/// タップ攻撃の確認
	/// </summary>
	private bool checkTap() {	
		// touchFlg blocks a held touch from firing twice: true is returned on a touch-down, and
		// the next true only comes after a touch-up.
		int result = Util.tapTest(_camera, gameObject.collider, false, 1);
		if(animator.GetBool("fever")) {
			touchFlg = false;
		}
		if(result == TouchConst.TOUCH_DOWN && touchFlg == false) {
			touchFlg = true;
			return true;
		}else if(result == TouchConst.TOUCH_UP) {
			touchFlg = false;
		}
		return false;
	}
	/// <summary>
	/// トレード確認
	/// </summary>
	private void checkTrade() {
		// Trading is checked only when deployed or during the start phase, and never while the
		// front cat is attacking or using a skill.
		if(animator.GetBool("start") || battleMain.isStartPhase) {
			if(!BattleMain.topAtkFlg) {
				//ネコを上にスワイプでトレード
				bool flg = Util.shotTest(_camera, gameObject.collider, 1);
				// In auto mode a back cat trades itself in as soon as the front cat reaches
				// maximum grade, unless trading is sealed.
				if(BattleMain.autoFlg) {
					if(BattleMain.topGoroFlg == true) {
						if(!BattleMain.topTradeDisableFlg) {
							flg = true;
						}
					}
				}
				if(flg && _sts.isSurvive) {
					if(!BattleMain.topTradeDisableFlg) {
						if(!animator.GetBool("move")) {
							//スワイプ上の時はトレードを行う
							UtilSound.playVolumeVoice(VoiceConst.VOICE_TRADE, _sts.charaID, _sts.evolutionStep);
							// Hands the trade over to the big cat animation, clears the front-cat
							// flags and sets topTradeFlg. moveFinish clears topTradeFlg after the
							// move.
							bigCat.animeStart(this);
							BattleMain.topDeadFlg = false;
							BattleMain.topGoroFlg = false;
							BattleMain.topTradeFlg = true;
							BattleMain.topTradeDisableFlg = false;
							battleMain.setCharaActive(animator.GetBool("start"), false);
							battleMain.setStartButtonVisible(false);
						}
					}else {
						// When trading is sealed, only a refusal effect is shown above the cat.
						GameObject effect = Instantiate(tradeDisableEffectPrefab, transform.localPosition + Vector3.up * 0.5f, Quaternion.identity) as GameObject;
					}
				}
			}
		}
	}
	/// <summary>
	/// スキル使うかの確認
	/// </summary>
	private void checkSkill() {
		// A swipe on the front cat opens the skill window, unless the grade is at maximum, the cat
		// is moving or attacking, or a trade is under way.
		if(_goroLv < GORO_LV_MAX && Util.shotTest(_camera, gameObject.collider, 1) && !animator.GetBool("move")) {
			if(!atkFlg && !BattleMain.topTradeFlg) {
				UtilSound.playVolumeSE(SEConst.SE_OPEN_WINDOW);
				battleMain.openSkillWindow(this);
			}
		}
	}
	/// <summary>
	/// ねこスキルを使う時
	/// </summary>
	public void attack() {
		// Chains into waitAttack: 0.8 s in normal play (0 s in fever), then "attack" is set, and
		// after 0.3 s attackEnemy runs. A second call while "attack" is set is ignored.
		if(animator.GetBool("attack") == false) {
			battleMain.setMenuActive(false);
			UtilSound.playVolumeVoice(VoiceConst.VOICE_ATTACK, _sts.charaID, _sts.evolutionStep);
			//会心を打つ時は待たずにアタックする
			if(animator.GetBool("fever") == false) {
				StartCoroutine("waitAttack", ATTACK_START_WAIT);
			}else {
				StartCoroutine("waitAttack", 0);
			}
		}
	}

	/// <summary>
	/// アタック時間計算用コルーチン
	/// </summary>
	public IEnumerator waitAttack(float time) {
		yield return new WaitForSeconds(time);
		animator.SetBool("attack", true);
		// The move delay counts from when the attack pose starts.
		StartCoroutine("waitAttackMove", ATTACK_MOVE_WAIT);
	}
	/// <summary>
	/// アタック時間計算用コルーチン
	/// </summary>
	public IEnumerator waitAttackMove(float time) {
		yield return new WaitForSeconds(time);
		attackEnemy();
	}
	/// <summary>
	/// スートポイントインクリメント
	/// </summary>
	public void incSnt() {
		if(animator.GetBool("fever") == false) {
			// Random.Range with int bounds excludes the upper bound, so rand is 1 to 10. Each star
			// adds 1.1 to 2.0 points, capped at 30, and nothing is added in fever.
			int rand = UnityEngine.Random.Range(1, 11);
			BattleMain.sntCnt = BattleMain.sntCnt + SNT_UP_CNT + (rand * 0.1f);
			if(BattleMain.sntCnt > 30f) {
				BattleMain.sntCnt = 30f;
			}
		}
		// The star-collect tutorial pauses the battle once the star-finding tutorial is done.
		if(Tutorial.getEnable(TutorialState.BATTLE_GET_STAR) && Tutorial.getState(TutorialState.BATTLE_FIND_STAR)) {
			BattleMain.pauseFlg = true;
			PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BATTLE_GET_STAR), 1);
			Tutorial.Instantiate(tutorialPrefab, TutorialState.BATTLE_GET_STAR, () => {
				BattleMain.pauseFlg = false;
				PlayerPrefs.Save();
			}, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);
		}
		// The star is counted even in fever, when no points are added.
		battleMain.starNumInc();
	}
	/// <summary>
	/// スキル残りカウントをデクリメント
	/// </summary>
	public void decSkillLeftNum() {
		// The count is clamped at zero, so further attacks keep it at 0. updateSkillLeftNum then
		// shows skillOK.
		skillLeftNum--;
		if(skillLeftNum <= 0) {
			skillLeftNum = 0;
		}
		updateSkillLeftNum();
	}
	/// <summary>
	/// スキル残りカウント更新
	/// </summary>
	public void updateSkillLeftNum() {
		// skillOK is requested only at zero. setSkillOKVisible still applies its own conditions
		// before showing it.
		if(skillLeftNum == 0) {
			setSkillOKVisible(true);
		}else {
			setSkillOKVisible(false);
		}
		hpGauge.setLeftNum(skillLeftNum);
	}
	/// <summary>
	/// スキルカウントをリセットする
	/// </summary>
	public void resetSkilLeftCnt() {
		// Refills to the skill's default count. initSkill calls this when a skill is used.
		skillLeftNum = _sts.skillStatus.defaultCnt;
		updateSkillLeftNum();
	}
	/// <summary>
	/// 各種カウントのリセットをする
	/// </summary>
	public void cntReset() {
		// Stops the hop pose and effect when fever ends.
		animator.SetBool("jump", false);
		kyaEffect.SetActive(false);
	}
	/// <summary>
	/// グロの回復をリセットをする
	/// </summary>
	public void goroReset() {
		// Clears grade, grade value and recovery count, lowers topGoroFlg, and recolours the
		// gauge. It is called after recovery, after a critical hit, and when the cat is revived.
		goroRecoveryCnt = 0;
		_goroCnt = 0;
		_goroLv = 1;
		animator.SetInteger("goroLv", _goroLv);
		BattleMain.topGoroFlg = false;
		bigCatGaugeUpdate();
	}
	/// <summary>
	/// ダメージを与える
	/// </summary>
	public void damage(int damageVal, DamageStatusConst sts) {
		// Damage is reduced by the floored def fraction, with a minimum of 1. For example, 100
		// damage with def 0.2 loses 20 and deals 80, and 1 damage with def 0.5 still deals 1.
		UtilSound.playVolumeVoice(VoiceConst.VOICE_DAMAGE, _sts.charaID, _sts.evolutionStep);
		bool flg = false;
		int damage = damageVal;
		DamageStatusConst damageSts = sts;
		//軽減
		int defVal = (int)Mathf.Floor(damage * _sts.def);
		Debug.Log(defVal);
		damage -= defVal;
		if(damage <= 0) {
			damage = 1;
		}

		// At maximum grade the reduced value is replaced by the raw damage times 2.5, floored, and
		// marked critical. For example, 100 becomes 250, and the grade resets.
		if(_goroLv == GORO_LV_MAX) {
			damage = Mathf.FloorToInt((float)damageVal * CRITICAL_PER);
			damageSts = DamageStatusConst.DAMAGE_STATUS_CRITICAL;
			// On the first critical, the reset, effect, damage pose and damage number are deferred
			// into the tutorial callback. flg stops them from running twice below.
			if(Tutorial.getEnable(TutorialState.BATTLE_CRITICAL)) {
				flg = true;
				BattleMain.pauseFlg = true;
				Tutorial.Instantiate(tutorialPrefab, TutorialState.BATTLE_CRITICAL, () => {
					BattleMain.pauseFlg = false;
					PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BATTLE_CRITICAL), 1);
					PlayerPrefs.Save();
					goroReset();
					Instantiate(criticalPrefab, transform.position + Vector3.up * 0.15f, Quaternion.identity);
					animator.SetBool("damage", true);
					animator.SetBool("attack", false);
					damagePrint(damage, damageSts);
				}, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);
			}
			if(!flg) {
				goroReset();
				Instantiate(criticalPrefab, transform.position + Vector3.up * 0.15f, Quaternion.identity);
			}
		}else {
			//クリティカル以外はチュートリアルも表示されないのでfalseのままでよい
		}
		// Being hit brings the big cat back into view.
		bigCatVisible();
		int hp = _sts.hp - damage;
		//ガッツ確認
		if(_statusData[(int)BattleStatusConst.STATUS_GUTS].statusCnt > 0 || _sts.maxHp / 2 <= _sts.hp) {
			if(hp <= 0) {
				_statusData[(int)BattleStatusConst.STATUS_GUTS].statusCnt = 0;
				hp = 1;
			}
		}
		// hpUpdate then runs the one-time death handling if the new HP means the cat is no longer
		// surviving.
		_sts.setHp(hp);
		hpUpdate();
		// Any hit resets the shared combo counter.
		BattleMain.combo = 0;
		if(!flg) {
			animator.SetBool("damage", true);
			animator.SetBool("attack", false);
			//ダメージを表示
			damagePrint(damage, damageSts);
		}
	}
	/// <summary>
	/// ダメージを表示
	/// </summary>
	/// <param name="val">値</param>
	private void damagePrint(int damageVal, DamageStatusConst sts) {
		// Spawns the floating damage number at the cat's position.
		DamageEffect.Instantiate(damageEffect, transform.position, damageVal, sts);
	}
	/// <summary>
	/// 次のネコ時、大ねこを隠す
	/// </summary>
	public void bigCatHide() {
		// Advances the big cat's animation frame, then hides it.
		bigCat.animeFrameMove();
		bigCat.setVisible(false);
	}
	/// <summary>
	/// 次のネコ時、大ねこを表示
	/// </summary>
	private void bigCatVisible() {
		// Shows the big cat and resets its animation frame.
		bigCat.setVisible(true);
		bigCat.animeFrameInit();
	}
	/// <summary>
	/// 大ネコゲージ更新
	/// </summary>
	private void bigCatGaugeUpdate() {
		//前のネコの場合かつグロレベル0以上のみ
		if(_topFlg && goroLv > 0) {
			// Only the front cat drives the shared gauge, and the colour deepens with grade.
			Color col;
			col = new Color();
			// The gauge starts at 60 % and the stroke progress fills the remaining 40 %. nadeCnt 0
			// shows 162, nadeCnt 135 shows 216, and nadeCnt 270 shows 270 (full).
			bigCatGauge.setValue(ATK_GAUGE_START * ATK_UP_CNT + nadeCnt * (1 - ATK_GAUGE_START), true);
			switch(goroLv) {
			case 1:
				col = new Color(255 / 255.0f, 165 / 255.0f, 208 / 255.0f);
				break;
			case 2:
				col = new Color(255 / 255.0f, 109 / 255.0f, 178 / 255.0f);
				break;
			case 3://毒々しいピンク
				col = new Color(255 / 255.0f, 23 / 255.0f, 105 / 255.0f);
				break;
			case 4://毒々しいピンク
				col = new Color(255 / 255.0f, 23 / 255.0f, 105 / 255.0f);
				break;
			}
			bigCatGauge.setColor(col);
		}
	}

	/// <summary>
	/// HPゲージの更新
	/// </summary>
	private void hpUpdate(bool dbflg = true) {
		// Refreshes the HP bar. The "die" bool makes the death handling below run once, since it
		// is only cleared again by alive.
		hpGauge.setValue((float)_sts.hp, false);
		//死亡を確認
		if(!_sts.isSurvive && !animator.GetBool("die")) {
			//死亡後の逃げる
			UtilSound.playVolumeSE(SEConst.SE_SMOKE);
			// On death the cat plays its sound, voice and smoke, hides its overlays, sets "die",
			// and lowers the shared party count by one.
			playEscapeVoice();
			setSkillOKVisible(false);
			setHpGaugeVisible(false);
			Instantiate(smoke, transform.position, transform.transform.rotation);
			animator.SetBool("die", true);
			BattleMain.partyNum--;
			setSkillOKVisible(false);
			setFriendIcon(false);
			// A dead front cat hides the big cat and sets topDeadFlg, so back cats show the TAP
			// prompt to trade in.
			if(_topFlg == true) {
				bigCatHide();
				BattleMain.topDeadFlg = true;
			}
		}
		// battleMain.dbHpUpdate is skipped only by the initial call from Start.
		if(dbflg) {
			battleMain.dbHpUpdate();
		}
	}
	/// <summary>
	/// HPゲージの表示非表示
	/// </summary>
	public void setHpGaugeVisible(bool visible) {
		// The gauge of a dead cat is never shown through this method, but it can still be hidden.
		if(visible && !_sts.isSurvive) {
		}else {
			hpGauge.setVisible(visible);
		}
		// The skillOK marker follows the gauge, under its own conditions.
		setSkillOKVisible(visible);
	}
	/// <summary>
	/// スキルボタンを押して結果を見て...の表示非表示
	/// </summary>
	public void setSkillOKVisible(bool visible) {
		// The marker appears only when requested, with zero skill uses left, while deployed,
		// outside fever, alive and below maximum grade. Every other call hides it.
		if(visible && skillLeftNum == 0 && animator.GetBool("start") && !animator.GetBool("fever") && isSurvive && _goroLv < GORO_LV_MAX) {
			skillOK.SetActive(true);
		}else {
			skillOK.SetActive(false);
		}
	}
	/// <summary>
	/// フレンドアイコンの表示非表示
	/// </summary>
	public void setFriendIcon(bool visible) {
		// guestSts 1 toggles the guest badge and 2 the friend badge. Any other value changes
		// neither.
		if(_sts.guestSts == 1) {
			isGuest.SetActive(visible);
		}else if(_sts.guestSts == 2) {
			isFriend.SetActive(visible);
		}
	}
	/// <summary>
	/// デフォルトポジションの設定
	/// </summary>
	public void setDefaultPos() {
		// Records the current position as the rest spot that attackFinish snaps back to.
		defaultPos = transform.position;
	}
	/// <summary>
	/// ケースに入れて出した時の生き返らせる処理
	/// </summary>
	public void alive() {
		// Only a dead cat is revived: HP is refilled and grade, gauges, touch state and every
		// animator flag are reset, so it comes back undeployed. BattleMain.partyNum is not changed
		// here.
		if(animator.GetBool("die")) {
			dieCnt = 0;
			nadeCnt = 0;
			_goroCnt = 0;
			_goroLv = 1;
			touchFlg = false;
			_sts.setHp(_sts.maxHp);
			bigCat.setVisible(true);
			animator.SetBool("die", false);
			// Clearing "start" means the revived cat must be deployed again through setCatActive.
			animator.SetBool("start", false);
			animator.SetBool("attack", false);
			animator.SetBool("damage", false);
			animator.SetBool("fever", false);
			animator.SetBool("glad", false);
			animator.SetBool("move", false);
			animator.SetInteger("goroLv", _goroLv);
			hpGauge.setValue((float)_sts.hp, false);
			hpGauge.setVisible(true);
			setFriendIcon(true);
			UtilSound.playVolumeVoice(VoiceConst.VOICE_GRAD, _sts.charaID, _sts.evolutionStep);
		}
	}
	
	/// <summary>
	/// ねこが攻撃
	/// </summary>
	public void attackEnemy() {
		//攻撃対象を生存犬のみに絞る
		List<GameObject> list = new List<GameObject>();
		// Only dogs with HP above zero are kept. With none, the attack does nothing and no finish
		// coroutine is started.
		foreach(GameObject dog_obj in battleMain.dogList) {
			if(dog_obj.GetComponent<Dog>().hp > 0) {
				list.Add(dog_obj);
			}
		}
		GameObject[] objs = list.ToArray();
		int cnt = objs.Length;
		if(cnt > 0) {
			//削除された場合はnull
			if(BattleMain.selectTarget == null) {
				targetEnemy = null;
				foreach(GameObject ene in objs) {
					Dog script = ene.GetComponent<Dog>();
					if(script.topFlg && script.isSurvive) {
						targetEnemy = ene;
						break;
					}
				}
			}else {
				targetEnemy = BattleMain.selectTarget;
			}
			// Makes Update keep the HP gauge following the cat while iTween moves it.
			atkMoveFlg = true;
			// Front-line cats dash to 0.75 units left of the target over 0.3 s, and the others
			// attack from where they stand.
			if(_sts.isFront) {
				Vector3 movePos = new Vector3(0.75f, 0);
				iTween.MoveTo(gameObject, targetEnemy.transform.position - movePos, ATTACK_MOVE_TIME);
			}
			// The main hit lands after 0.3 s, when the dash ends.
			StartCoroutine("attackMoveWait", ATTACK_MOVE_WAIT);
			// Combo counters restart for each attack.
			_comboCnt = 0;
			_comboHitNum = 0;
			// Normal attacks open combo windows. Fever and star-point-phase attacks skip combos
			// and end after 0.6 s.
			if(!animator.GetBool("fever") && !battleMain.isSntPhase) {
				comboStart(ATTACK_MOVE_WAIT);
			}else {
				StartCoroutine("attackFinishWait", ATTACK_FINISH_TIME);
			}
			// Shooting and magic weapons spawn a launch effect at the cat. attackEffect adds the
			// impact effect on the target later.
			switch(_sts.weaponType) {
			case CatWeaponConst.CAT_WEAPON_TYPE_SHOOT:
				battleEffect.popShootAtkEffect(transform.position + Vector3.up * 0.5f + Vector3.right * 0.5f, _sts.element);
				break;
			case CatWeaponConst.CAT_WEAPON_TYPE_MAGIC:
				battleEffect.popMagicAtkEffect(transform.position + Vector3.up * 0.75f + Vector3.right * 0.5f, _sts.element);
				break;
			}
		}
	}
	/// <summary>
	/// コンボスタート
	/// </summary>
	void comboStart(float time) {
		// Re-enables combo taps and schedules the next window at time minus 0.4 s, with a floor of
		// 0.1 s. For the first window (0.3 s) both delays become 0.1 s, and for a timing of 1.0 s
		// they are 0.6 s and 0.59 s.
		comboDisable = false;
		float t = time - COMBO_ENABLE_TIME;
		float t2 = time - COMBO_ENABLE_TIME - 0.01f;
		if(t < 0.1f) {
			t = 0.1f;
		}
		if(t2 < 0.1f) {
			t2 = 0.1f;
		}
		StartCoroutine("comboWait", t);
		// The tap hint appears just before the window opens, and only while combos remain and the
		// attack tutorial is done.
		if(_comboCnt < _sts.comboNum && Tutorial.getState(TutorialState.ATEND_ATTACK)) {
			StartCoroutine("tapEffectWait", t2);
		}
	}
	/// <summary>
	/// タップエフェクトの表示
	/// </summary>
	private IEnumerator tapEffectWait(float time) {
		yield return new WaitForSeconds(time);
		// The hint is skipped if the target died or a missed tap disabled the combo.
		Dog dog = targetEnemy.GetComponent<Dog>();
		if(dog != null && dog.isSurvive && comboDisable == false) {
			GameObject tap_obj = Instantiate(tapEffectPrefab, new Vector3(0, -1.2f), Quaternion.identity) as GameObject;
		}
	}
	/// <summary>
	/// コンボ受付開始時刻
	/// </summary>
	private IEnumerator comboWait(float time) {
		// Opens the combo window. comboFinishWait closes it 0.4 s later, and if no tap arrived in
		// time, the attack ends 0.3 s after that.
		yield return new WaitForSeconds(time);
		//チュートリアル
		if(Tutorial.getEnable(TutorialState.ATEND_ATTACK)) {
			// In the tutorial the battle pauses and the window stays open until a tap, since no
			// finish wait is started on this path.
			BattleMain.pauseFlg = true;
			comboPosible = true;
			Tutorial.Instantiate(tutorialPrefab, TutorialState.ATEND_ATTACK, () => {
				BattleMain.pauseFlg = false;
				PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.ATEND_ATTACK), 1);
				PlayerPrefs.Save();
				Dog dog = targetEnemy.GetComponent<Dog>();
				if(dog != null && dog.isSurvive) {
					tapTutorial = Instantiate(tapTutorialPrefab, new Vector3(0, -1.2f), Quaternion.identity) as GameObject;
				}
			}, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);
		}else {
			comboPosible = true;
			StartCoroutine("comboFinishWait", COMBO_ENABLE_TIME);
		}
	}
	/// <summary>
	/// コンボ受付終了時刻
	/// </summary>
	private IEnumerator comboFinishWait(float time) {
		yield return new WaitForSeconds(time);
		// A successful tap clears comboPosible and starts a new chain, so an older finish wait
		// finds it false and does nothing.
		if(comboPosible == true) {
			comboPosible = false;
			StartCoroutine("attackFinishWait", ATTACK_MOVE_TIME);
		}
	}
	/// <summary>
	/// タップ確認
	/// </summary>
	private void checkComboTap() {
		// Util.shotTest with null camera and collider is used as a tap anywhere. Taps are ignored
		// once comboNum hits have been made.
		if(Util.shotTest(null, null, 0) && _comboCnt < _sts.comboNum) {
			if(comboPosible) {
				// A tap inside the window on a living target counts as a hit.
				if(comboDisable == false && targetEnemy != null) {
					Dog dog = targetEnemy.GetComponent<Dog>();
					if(dog != null && dog.isSurvive) {
						//グッドエフェクト
						if(tapTutorial != null) {
							Destroy(tapTutorial);
						}
						Instantiate(goodEffectPrefab, new Vector3(0, -1), Quaternion.identity);
						// The combo sound rises with each hit by offsetting from SE_COMBO_1.
						UtilSound.playVolumeSE(SEConst.SE_COMBO_1 + _comboCnt);
						comboPosible = false;
						_comboCnt++;
						// comboTimingTable is indexed by the hit number, starting at 0. Its entry
						// delays the hit and also spaces the next window.
						StartCoroutine("comboHit", _sts.comboTimingTable[_comboCnt - 1]);
						// Middle hits send the cat effect from a fixed point, and the last hit
						// plays a fanfare and starts above the target.
						if(_comboCnt != _sts.comboNum) {
							ComboCatEffect.Instantiate(comboCatPrefab, new Vector3(-3.5f, 1), _sts.comboTimingTable[_comboCnt - 1], targetEnemy.transform.position + Vector3.up * 0.5f, false);
						}else {
							//最後の場合
							UtilSound.playVolumeSE(SEConst.SE_MINI_FANFARE);
							ComboCatEffect.Instantiate(comboCatPrefab, targetEnemy.transform.position + Vector3.up * CRITICAL_PER, _sts.comboTimingTable[_comboCnt - 1], targetEnemy.transform.position + Vector3.up * 0.5f, true);
						}
						// Each hit opens the next window. After the last hit, the window opens
						// with no taps accepted, so comboFinishWait ends the attack.
						comboStart(_sts.comboTimingTable[_comboCnt - 1]);
					}else {
						// A dead target resets the count.
						_comboCnt = 0;
					}
				}
			}else {
				//タップ判定外の場合
				if(_comboCnt > 0 && BattleMain.topAtkFlg) {
					// A tap outside the window after at least one hit shows a miss. The combo is
					// then disabled until the next comboStart, but the attack still ends normally.
					Instantiate(missEffectPrefab, new Vector3(0, -1), Quaternion.identity);
				}
				_comboCnt = 0;
				comboDisable = true;
			}
		}
	}
	/// <summary>
	/// コンボ攻撃
	/// </summary>
	private IEnumerator comboHit(float time) {
		// Each combo hit uses the strike effect and the normal damage formula scaled by
		// comboAtkPer, and it counts toward the hit total and comboHitNum.
		yield return new WaitForSeconds(time);
		Dog dog = targetEnemy.GetComponent<Dog>();
		if(dog != null && dog.isSurvive) {
			//攻撃力適用に合わせ
			attackEffect(targetEnemy, CatWeaponConst.CAT_WEAPON_TYPE_STRIKE, _sts.element);
			battleMain.hitNumInc();
			_comboHitNum++;
			//攻撃
			int atk = UtilBattle.calcDamage(this, dog);
			atk = (int)(atk * _sts.comboAtkPer);
			DamageStatusConst damageSts = UtilBattle.getAffinityStatus(element, dog.element);
			dog.damage(atk, _sts.cancelVal, damageSts, _sts.weaponType, _sts.element);
		}
	}
	/// <summary>
	/// ねこの移動時間設定
	/// </summary>
	private IEnumerator attackMoveWait(float time) {
		// The main hit lands even if the dog has already died, because only a null component is
		// checked here.
		yield return new WaitForSeconds(time);
		//攻撃力適用にタイミングを合わせ
		Dog dog = targetEnemy.GetComponent<Dog>();
		if(dog != null) {
			attackEffect(targetEnemy, _sts.weaponType, _sts.element);
			//会心以外
			if(!animator.GetBool("fever")) {
				battleMain.hitNumInc();
			}
			//攻撃
			int atk = UtilBattle.calcDamage(this, dog);
			DamageStatusConst damageSts = UtilBattle.getAffinityStatus(element, dog.element);
			//必殺
			if(animator.GetBool("fever")) {
				// Fever attacks deal a quarter of the damage, floored (for example 100 becomes
				// 25), and do not use up a skill count.
				atk = Mathf.FloorToInt((float)atk * FEVER_ATK_PER);
			}else {
				// Each normal main hit uses one skill count, which can show the skillOK marker.
				decSkillLeftNum();
			}
			dog.damage(atk, _sts.cancelVal, damageSts, _sts.weaponType, _sts.element);
		}
	}
	/// <summary>
	/// ねこ終了用
	/// </summary>
	private IEnumerator attackFinishWait(float time) {
		// Ends the attack after the delay given by the caller.
		yield return new WaitForSeconds(time);
		attackFinish();
	}
	/// <summary>
	/// 攻撃の終了時刻
	/// </summary>
	public void attackFinish() {
		Debug.Log("++++++++++++++++++++++++++++++++++++++++++++++++++++++++attackFinish:");
		// Snaps back to the rest position, clears the attack flags, and restores the big cat and
		// menus, so the next stroke or tap can start a new attack.
		transform.position = defaultPos;
		hpGauge.posUpdate();
		bigCatGaugeUpdate();
		animator.SetBool("attack", false);
		// Clearing atkFlg and topAtkFlg is what lets stroking fill the gauge again and lets back
		// cats trade.
		atkFlg = false;
		BattleMain.topAtkFlg = atkFlg;
		atkMoveFlg = false;
		bigCat.setSkelton(false);
		// Menus only come back while enemies remain.
		if(BattleMain.enemyNum != 0) {
			battleMain.setMenuActive(true);
		}
		if(animator.GetBool("fever") == false) {
			battleMain.setCharaActive(animator.GetBool("start"), true);
		}
		//チュートリアル-アタック
		if(Tutorial.getEnable(TutorialState.BATTLE_SEARCH_STAR) && battleMain.stageID > 0) {
			// After the first attack past stage 0, the star-search tutorial runs. Otherwise, once
			// skills are first available past stage 1, the skill tutorials pause the battle until
			// the second step closes.
			battleMain.setCharaActive(true, false);
			PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BATTLE_SEARCH_STAR), 1);
			Tutorial.Instantiate(tutorialPrefab, TutorialState.BATTLE_SEARCH_STAR, () => {
				battleMain.setCharaActive(true);
				PlayerPrefs.Save();
			}, TutorialCtrlState.TUTORIAL_SWIPE);
		}else if(skillLeftNum == 0 && Tutorial.getEnable(TutorialState.BATTLE_SKILL) && battleMain.stageID > 1 && BattleMain.enemyNum != 0 && !animator.GetBool("fever")) {
			BattleMain.pauseFlg = true;
			Tutorial.Instantiate(tutorialPrefab, TutorialState.BATTLE_SKILL, () => {//はいの場合
				//チュートリアル（結果を見る）
				if(Tutorial.getEnable(TutorialState.BATTLE_SKILL_2) && battleMain.stageID > 1 && BattleMain.enemyNum != 0 && !animator.GetBool("fever")) {
					Tutorial.Instantiate(tutorialPrefab, TutorialState.BATTLE_SKILL_2, () => {
						PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BATTLE_SKILL), 1);
						PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BATTLE_SKILL_2), 1);
						PlayerPrefs.Save();
						BattleMain.pauseFlg = false;
					}, TutorialCtrlState.TUTORIAL_SHOT, () => {//いいえの場合
						Util.setEnableColiderName(gameObject.name);
					});
				}
			}, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);
		}
	}
	/// <summary>
	/// ダメージから戻る時間計算用終了時刻
	/// </summary>
	public void damageFinish() {
		// Called when the hit reaction ends, and recolours the gauge in case the grade changed.
		animator.SetBool("damage", false);
		bigCatGaugeUpdate();
	}

	/// <summary>
	/// ねこ出撃させる処理
	/// </summary>
	public void setCatActive(bool active) {
		// Deploys or withdraws the cat. Only an actual change hides or shows skillOK and resets
		// flags, and withdrawing cancels any attack or damage pose.
		bool old = animator.GetBool("start");
		animator.SetBool("start", active);
		if(old != active) {
			setSkillOKVisible(active);
			if(!active) {
				animator.SetBool("attack", false);
				animator.SetBool("damage", false);
				bigCat.setSkelton(true);
			}else {
				atkFlg = false;
				BattleMain.topAtkFlg = atkFlg;
				bigCat.setSkelton(false);
			}
		}
	}
	/// <summary>
	/// 大ねこの攻撃カウントをリセットする
	/// </summary>
	public void atkNumReset() {
		// Empties the stroke gauge without touching the grade.
		nadeCnt = 0;
	}
	/// <summary>
	/// ねこ会心フラグを設定
	/// </summary>
	public void setCatFever(bool active) {
		// Ending fever also withdraws the cat and stops hopping. skillOK follows the opposite of
		// fever.
		animator.SetBool("fever", active);
		if(active == false) {
			animator.SetBool("start", false);
			cntReset();
		}
		setSkillOKVisible(!active);
	}
	/// <summary>
	/// ねこ移動先設定
	/// </summary>
	public void setMoveTarget(Vector3 pos, bool topFlg) {
		// A living cat slides to pos over 0.3 s with "move" set. Dead cats keep their place but
		// still take on the front or back role.
		if(isSurvive) {
			UtilSound.playVolumeSE(SEConst.SE_MOVE);
			animator.SetBool("move", true);
			moveTargetPos = pos;
			iTween.MoveTo(gameObject, moveTargetPos, TRADE_MOVE_TIME);
			StartCoroutine("moveWait", TRADE_MOVE_TIME);
		}
		//リブート設定
		_topFlg = topFlg;
		// A new front cat publishes its dead and maximum-grade state to the shared flags, and
		// shows the big cat when it can be stroked.
		if(_topFlg) {
			BattleMain.topDeadFlg = !isSurvive;
			BattleMain.topGoroFlg = _goroLv == GORO_LV_MAX;
			if(_goroLv < GORO_LV_MAX && _sts.isSurvive) {
				bigCatVisible();
			}
		}
		// The star spot moves on every role change.
		bigCat.updateStarPos();
	}
	/// <summary>
	/// ねこ移動時間設定
	/// </summary>
	private IEnumerator moveWait(float time) {
		// After the slide, the landing point becomes the rest position and the front cat's gauge
		// is redrawn.
		yield return new WaitForSeconds(time);
		defaultPos = transform.position;
		hpGauge.posUpdate();
		if(topFlg) {
			bigCatGaugeUpdate();
		}
		StartCoroutine("moveFinish");
	}
	/// <summary>
	/// ねこ移動終了
	/// </summary>
	private IEnumerator moveFinish() {
		// After a further 0.35 s, "move" and topTradeFlg are cleared, so stroking, skills and
		// trading resume.
		yield return new WaitForSeconds(0.35f);
		animator.SetBool("move", false);
		battleMain.setCharaActive(animator.GetBool("start"), !battleMain.isStartPhase);
		BattleMain.topTradeFlg = false;
	}
	/// <summary>
	/// 勝利時のボイス再生
	/// </summary>
	public void playWinVoice() {
		UtilSound.playVolumeVoice(VoiceConst.VOICE_WIN, _sts.charaID, _sts.evolutionStep);
	}
	/// <summary>
	/// ねこ死亡時に再生するボイス
	/// </summary>
	public void playBeatVoice() {
		// Uses the same voice as the one played on revival in alive.
		UtilSound.playVolumeVoice(VoiceConst.VOICE_GRAD, _sts.charaID, _sts.evolutionStep);
	}
	/// <summary>
	/// ねこ敗戦時に再生するボイス
	/// </summary>
	public void playEscapeVoice() {
		// Also played from hpUpdate when the cat dies.
		UtilSound.playVolumeVoice(VoiceConst.VOICE_SAD, _sts.charaID, _sts.evolutionStep);
	}
	/// <summary>
	/// ネコの攻撃エフェクト
	/// </summary>
	public void attackEffect(GameObject target, CatWeaponConst weaponType, ElementConst element) {
		//SE
		SEConst type = SEConst.SE_HIT_SLASH;
		// Weapon types not listed fall back to the slash sound and spawn no impact effect.
		switch(weaponType) {
		case CatWeaponConst.CAT_WEAPON_TYPE_SLASH:
			type = SEConst.SE_HIT_SLASH;
			break;
		case CatWeaponConst.CAT_WEAPON_TYPE_STRIKE:
			type = SEConst.SE_HIT_STRIKE;
			break;
		case CatWeaponConst.CAT_WEAPON_TYPE_SHOOT:
			type = SEConst.SE_HIT_SHOOT;
			break;
		case CatWeaponConst.CAT_WEAPON_TYPE_MAGIC:
			type = SEConst.SE_HIT_MAGIC;
			break;
		}
		UtilSound.playVolumeSE(type);
		// Impact effects sit 0.5 units above the target, or 0.75 units for strike.
		switch(weaponType) {
		case CatWeaponConst.CAT_WEAPON_TYPE_SLASH:
			battleEffect.popSlashEffect(target.transform.position + Vector3.up * 0.5f, element);
			break;
		case CatWeaponConst.CAT_WEAPON_TYPE_STRIKE:
			battleEffect.popStrikeEffect(target.transform.position + Vector3.up * 0.75f, element);
			break;
		case CatWeaponConst.CAT_WEAPON_TYPE_SHOOT:
			battleEffect.popShootDefEffect(target.transform.position + Vector3.up * 0.5f, element);
			break;
		case CatWeaponConst.CAT_WEAPON_TYPE_MAGIC:
			battleEffect.popMagicDefEffect(target.transform.position + Vector3.up * 0.5f, element);
			break;
		}
	}
	/// <summary>
	/// スキルを使い始める時
	/// </summary>
	public void initSkill() {
		// Refills the skill count, sets the "skill" pose and blocks attacks and trades through
		// topAtkFlg until waitSkill clears them.
		resetSkilLeftCnt();
		animator.SetBool("skill", true);
		BattleMain.topAtkFlg = true;
		battleMain.setCharaActive(animator.GetBool("start"), false);
	}
	/// <summary>
	/// スキルを使い終わる時
	/// </summary>
	public void useSkill() {
		// The visual effect is loaded through a callback and destroyed after 0.28 s. waitSkill
		// applies the effect after the same delay.
		if(_sts.skillStatus.effectType != SkillEffectConst.SKILL_EFFECT_TYPE_NONE) {
			Util.getSkillEffectPrefab(_sts.skillStatus.effectType, (obj) => {
				GameObject obj_copy = Instantiate(obj) as GameObject;
				Destroy(obj_copy, SKILL_ANIME_TIME);
			});
		}
		StartCoroutine("waitSkill");
	}
	/// <summary>
	/// スキルを使う時間経過
	/// </summary>
	IEnumerator waitSkill() {
		// Targets come from the skill status and may be dogs or cats depending on the skill type.
		// The GetComponent type in each case must match.
		yield return new WaitForSeconds(SKILL_ANIME_TIME);
		//ターゲット選択
		List<GameObject> targetList = UtilBattle.getSkillTarget(skillStatus, battleMain);
		//スキルを使用
		int damage = 0;
		switch(_sts.skillStatus.skillType) {
		case SkillTypeConst.SKILL_TYPE_DAMAGE_VALUE:
			foreach(GameObject target in targetList) {
				// For damage skills, value2 is read as the element, and value3 is the amount or
				// percentage.
				attackEffect(target, _sts.weaponType, (ElementConst)(int)_sts.skillStatus.value2);
				Dog dog = target.GetComponent<Dog>();
				//属性計算
				float affinityBonus = UtilBattle.getAffinityBonus((ElementConst)(int)_sts.skillStatus.value2, dog.element);
				DamageStatusConst sts = UtilBattle.getAffinityStatus((ElementConst)(int)_sts.skillStatus.value2, dog.element);
				// Fixed damage is value3 times the element bonus. For example, value3 500 with a
				// 1.5 bonus deals 750.
				damage = (int)((float)_sts.skillStatus.value3 * affinityBonus);
				dog.damage(damage, 0, sts, _sts.weaponType, (ElementConst)(int)_sts.skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_DAMAGE_MULTIPUL:
			foreach(GameObject target in targetList) {
				attackEffect(target, _sts.weaponType, (ElementConst)(int)_sts.skillStatus.value2);
				Dog dog = target.GetComponent<Dog>();
				//属性ダメージを与える
				DamageStatusConst sts = UtilBattle.getAffinityStatus((ElementConst)(int)_sts.skillStatus.value2, dog.element);
				damage = UtilBattle.calcDamage(this, target.GetComponent<Dog>(), false, (int)_sts.skillStatus.value2);
				// Percentage damage scales the formula damage. For example, 200 with value3 150
				// deals 300.
				damage = (int)(damage * (float)_sts.skillStatus.value3 / 100.0f);
				//攻撃
				dog.damage(damage, 0, sts, _sts.weaponType, (ElementConst)(int)_sts.skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_ATK_UP:
			UtilSound.playVolumeSE(SEConst.SE_STATUS_UP);
			foreach(GameObject target in targetList) {
				Cat cat = target.GetComponent<Cat>();
				// For buff skills, value3 is the size and value2 is the duration in frames.
				cat.addAtkPlusPer((int)_sts.skillStatus.value3, (int)_sts.skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_SPEED_UP:
			UtilSound.playVolumeSE(SEConst.SE_STATUS_UP);
			foreach(GameObject target in targetList) {
				Cat cat = target.GetComponent<Cat>();
				cat.addSpeedPlusValue((int)_sts.skillStatus.value3, (int)_sts.skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_ATK_DOWN:
			UtilSound.playVolumeSE(SEConst.SE_STATUS_DOWN);
			foreach(GameObject target in targetList) {
				Dog dog= target.GetComponent<Dog>();
				// The size is negated, so the same add method lowers the dog's stat.
				dog.addAtkPlusPer((int)-_sts.skillStatus.value3, (int)_sts.skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_BARRIER:
			UtilSound.playVolumeSE(SEConst.SE_STATUS_UP);
			foreach(GameObject target in targetList) {
				Cat cat = target.GetComponent<Cat>();
				cat.addBarrierPer((int)_sts.skillStatus.value3, (int)_sts.skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_GUTS:
			UtilSound.playVolumeSE(SEConst.SE_STATUS_UP);
			foreach(GameObject target in targetList) {
				Cat cat = target.GetComponent<Cat>();
				cat.onGuts((int)_sts.skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_WAIT_BACK:
			UtilSound.playVolumeSE(SEConst.SE_STATUS_DOWN);
			foreach(GameObject target in targetList) {
				Dog dog = target.GetComponent<Dog>();
				dog.waitCntBack((int)_sts.skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_SPEED_DOWN:
			UtilSound.playVolumeSE(SEConst.SE_STATUS_DOWN);
			foreach(GameObject target in targetList) {
				Dog dog = target.GetComponent<Dog>();
				dog.addSpeedPlusValue((int)-_sts.skillStatus.value3, (int)_sts.skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_GORO_SPEED_DOWN:
			UtilSound.playVolumeSE(SEConst.SE_STATUS_UP);
			foreach(GameObject target in targetList) {
				Cat cat = target.GetComponent<Cat>();
				// A negative value lowers goroPlusValue, so the target cat's grade rises more
				// slowly.
				cat.onGoroSpeedUp(-(int)skillStatus.value3, (int)skillStatus.value2);
			}
			break;
		case SkillTypeConst.SKILL_TYPE_SKILL_DISABLE:
			UtilSound.playVolumeSE(SEConst.SE_STATUS_DOWN);
			foreach(GameObject target in targetList) {
				Dog dog = target.GetComponent<Dog>();
				dog.onSkillDisable((int)_sts.skillStatus.value2);
			}
			break;
		}
		// Restores control: clears the pose and the attack lock, and reactivates the characters.
		animator.SetBool("skill", false);
		BattleMain.topAtkFlg = false;
		battleMain.setCharaActive(true, true);
	}
	/// <summary>
	/// 攻撃アップを加算する
	/// </summary>
	/// <param name="addPer">Add per.</param>
	/// <param name="plusCnt">Plus cnt.</param>
	public void addAtkPlusPer(int addPer, int plusCnt) {
		// The duration is replaced, not extended, while the bonus stacks. For example, 30 on a 1.0
		// multiplier gives 1.3, and a second 30 gives 1.6 with a fresh count.
		_statusData[(int)BattleStatusConst.STATUS_ATK].statusCnt = plusCnt;
		float per = (float)addPer / 100f;
		per = _sts.atkPlusPer + per;
		_sts.setAtkPlusPer(per);
		//エフェクは顔が上にくるように少し上にする
		if(addPer >= 0) {
			battleEffect.popStatusUp(transform.position + Vector3.up * 0.5f);
		}else {
			battleEffect.popStatusDown(transform.position + Vector3.up * 0.5f);
		}
	}
	/// <summary>
	/// 移動速度アップを加算する
	/// </summary>
	/// <param name="addValue">Add value.</param>
	/// <param name="plusCnt">Plus cnt.</param>
	public void addSpeedPlusValue(int addValue, int plusCnt) {
		_statusData[(int)BattleStatusConst.STATUS_SPEED].statusCnt = plusCnt;
		// The integer speed bonus stacks in the same way. Update's stroke speed clamp still caps
		// the result at 12.
		int speed = _sts.speedPlusValue + addValue;
		_sts.setSpeedPlusValue(speed);
		//エフェクは顔が上にくるように少し上にする
		if(addValue >= 0) {
			battleEffect.popStatusUp(transform.position + Vector3.up * 0.5f);
		}else {
			battleEffect.popStatusDown(transform.position + Vector3.up * 0.5f);
		}
	}
	/// <summary>
	/// バリアをアップさせる
	/// </summary>
	/// <param name="per">Per.</param>
	public void addBarrierPer(int per, int cnt) {
		// The barrier replaces the current value rather than stacking. For example, 70 sets
		// barrierPer to 0.7.
		_statusData[(int)BattleStatusConst.STATUS_BARRIER].statusCnt = cnt;
		_sts.setBarrierPer(per / 100.0f);
		//エフェクトは顔が上にくるように少し上にする
		battleEffect.popBarrierEffect(transform.position + Vector3.up * 0.5f);
	}
	/// <summary>
	/// ガッツをかける
	/// </summary>
	public void onGuts(int cnt) {
		// Guts only sets a countdown, which damage reads and uses up.
		_statusData[(int)BattleStatusConst.STATUS_GUTS].statusCnt = cnt;
		//エフェクトは顔が上にくるように
		battleEffect.popGutsEffect(transform.position + Vector3.up * 0.5f);
	}
	/// <summary>
	/// グロ増加
	/// </summary>
	/// <param name="value">Value.</param>
	/// <param name="cnt">Cnt.</param>
	public void onGoroSpeedUp(int value, int cnt) {
		// The bonus stacks as a fraction. For example, -20 on 0 gives -0.2, and Update's 0.8 floor
		// still applies to the total speed.
		_statusData[(int)BattleStatusConst.STATUS_GORO_SPEED].statusCnt = cnt;
		// 割合計算
		float per = _sts.goroPlusValue + (float)value / 100.0f;
		_sts.setGoroPlusValue(per);
		//エフェクトは顔が上にくるように
		if(value < 0) {
			// A negative value shows the up effect because slower grade growth helps this cat.
			battleEffect.popStatusUp(transform.position + Vector3.up * 0.5f);
		}else {
			battleEffect.popStatusDown(transform.position + Vector3.up * 0.5f);
		}
	}
	/// <summary>
	/// スキルを封印する
	/// </summary>
	public void onSkillDisable(int cnt) {
		//エフェクトは顔が上にくるように
		battleEffect.popStatusDown(transform.position + Vector3.up * 0.5f);
		// The guard cancels the seal with a cancel effect, but the down effect above is spawned
		// either way.
		if(!_sts.isSkillDisableGuard) {
			_statusData[(int)BattleStatusConst.STATUS_SKILL_DISABLE].statusCnt = cnt;
		}else {
			UtilSound.playVolumeSE(SEConst.SE_STATUS_UP);
			Instantiate(cancelEffectPrefab, transform.position + Vector3.up * 0.5f, Quaternion.identity);
		}
	}
	/// <summary>
	/// トレードを封印する
	/// </summary>
	public void onTradeDisable(int cnt) {
		//エフェクトは顔が上にくるように
		battleEffect.popStatusDown(transform.position + Vector3.up * 0.5f);
		// The trade seal works the same way, and Update turns it into
		// BattleMain.topTradeDisableFlg while this cat is in front.
		if(!_sts.isTradeDisableGuard) {
			_statusData[(int)BattleStatusConst.STATUS_TRADE_DISABLE].statusCnt = cnt;
		}else {
			UtilSound.playVolumeSE(SEConst.SE_STATUS_UP);
			Instantiate(cancelEffectPrefab, transform.position + Vector3.up * 0.5f, Quaternion.identity);
		}
	}
	/// <summary>
	/// アクセサリ装着
	/// </summary>
	public void setAccessory(List<object> accessoryData) {
		//accessoryRootを子どもにいれ、座標を変える
		Transform charaRoot = this.transform.FindChild("pic");
		// This local lookup hides the public accessoryRoot field. Update moves the field's object,
		// so both should refer to the "pic/accessoryRoot" child.
		Transform accessoryRoot = this.transform.FindChild("pic/accessoryRoot");
		// Attaches the accessories under the root using the character root and a 0.5 factor.
		LoadDataBase<AccessoryGachaData>.Instance.attachAccessory(accessoryData, accessoryRoot, charaRoot, 0.5f);
	}
}
