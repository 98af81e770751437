/*
 * Runs one battle scene made of one or more consecutive battles. Awake builds the player status,
 * the party from the deck and optional friend records, the UI, the gauge, the background and the
 * effects, then reads the stage record. After that, an Animator drives the flow: Update branches
 * on the current layer-0 state, while the public goto methods and judge set the Animator's bool
 * parameters that move it between start, battle, super-time, win and lose. The public static
 * fields hold shared battle state, and Awake resets them because statics survive scene reloads.
 * When a battle is won and more remain, dbHpUpdate posts the party stats to the server and the
 * enemy setup runs again for the next battle index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleMain : SceneBase
{	
	// リーダー一更新からリザルトに移動するまでのカウント数
	public const int WIN_WAIT_CNT = 150;
	// パーティ計最大数
	public const int PARTY_MAX = 5;
	// 出現敵最大数
	public const int ENEMY_MAX = 2;
	
	// 全体最大STランキング計測
	public const int SNT_MAX = 30;
	// 全体最大STランキング計測1カウントあたりの秒数
	private const int SNT_UNIT_TIME = 10;
	// バトルアニメーター
	protected Animator animator;
	// 残りHP
	public GameObject infoGui;
	
	/// <summary>
	/// Filled by initPlayerData during Awake and never replaced afterwards; null before Awake runs.
	/// </summary>
	private PlayerStatus _playerSts;
	public PlayerStatus playerSts {
		get {
			return _playerSts;
		}
	}
	// BGプレハブ
	public GameObject bgPrefab;
	protected BattleBg battleBgScript;
	// 敵選択時の照準プレハブ
	public GameObject sightPrefab;
	private GameObject sight;
	
	/// <summary>
	/// While true, the super-time countdown stops and the win wait cannot finish. Tutorials set it
	/// and clear it again in their callbacks.
	/// </summary>
	public static bool pauseFlg = false;
	
	// リタイア許可
	public static bool retireFlg = false;
	// ノルマUIプレハブ
	public GameObject UIPrefab;
	private GameObject UI;
	// ゴールドナデ獲得数
	private DropNum dropNumScript;
	// バトルメニュースクリプト
	private ButtonBattleMenu battleMenuScript;

	// ヒット数
	public static int combo = 0;
	// 星数
	public static int starNum = 0;
	// ドロップ数
	public static int dropCnt = 0;
	// ヒット数プレハブ
	public GameObject hitNumPrefab;
	private GameObject hitNumEffect;
	
	// 全体STランキングスタートプレハブ
	public GameObject sntStartPrefab;
	// 全体STランキング終了プレハブ
	public GameObject sntFinishPrefab;
	// 全体STランキングプレハブ
	public GameObject sntPrefab;
	private GameObject sntEffect;
	// 全体STランキング背景演出スクリプト
	private SntBg sntBg;
	
	// ビッグ猫プレハブ
	public GameObject bigCatPrefab;
	public GameObject bigCat {
		get;
		set;
	}
	public BigCat bigCatScript {
		get;
		set;
	}
	
	// 攻撃ボタンの下辺エフェクトプレハブ
	public GameObject atkGaugeEffectPrefab;
	private GameObject attackSuccessEffect;
	private Animator attackSuccessAnimator;
	
	public GameObject nadeEnergyEffectPrefab;
	
	// バトルスタート
	public GameObject stageStart;
	// 攻撃フェーズ移行プレハブ
	public GameObject attackPhase;
	
	// パーティ総数
	public static int partyNum;
	/// <summary>
	/// Parallel to accessoryArray: index i in both lists refers to the same cat, in deck order,
	/// with the friend cat appended last. partyArray is built in the same order.
	/// </summary>
	private ArrayList partyStsArray;
	private ArrayList accessoryArray;
	protected int _stageID;
	public int stageID {
		get {
			return _stageID;
		}
	}
	// パーティリスト
	public GameObject partyPrefab;
	/// <summary>
	/// Counts Update frames spent with the "win" bool set. It keeps rising while paused, so the
	/// transition fires on the first unpaused frame past the limit.
	/// </summary>
	private int winWaitCnt;
	private List<GameObject> partyArray;
	public List<GameObject> catList {
		get {
			return partyArray;
		}
	}
	
	// 敵総数
	public static int enemyNum;
	// 敵ステータスリスト
	protected ArrayList enemyStsArray;
	// 敵プレハブ
	public GameObject enemyPrefab;
	// 敵リスト
	protected List<GameObject> enemyArray;
	public List<GameObject> dogList {
		get {
			return enemyArray;
		}
	}

	// コンティニュープレハブ
	public GameObject continuePrefab;
	// リザルトプレハブ
	public GameObject clearPrefab;
	// リタイアプレハブ
	public GameObject losePrefab;
	
	// 敵配置位置テーブル
	// key:敵数, item:敵表示位置
	private Vector3[][] dogPosTable = new Vector3[][] {
		new Vector3[]{Vector3.zero},
		new Vector3[]{new Vector3( 1.8f, -0.1f, 0)},
		new Vector3[]{new Vector3( 1.8f, -0.1f, 0), new Vector3( 2.4f, -1.0f, 0)},
		new Vector3[]{new Vector3( 1.8f, -0.1f, 0), new Vector3( 2.4f, -1.0f, 0), new Vector3(-1.5f, -1.45f, 0)}
	};
	
	// 単体ナデナデボタンプレハブ
	public GameObject startButtonPrefab;
	private GameObject startButton;
	// スキルウィンドウプレハブ
	public GameObject skillPrefab;
	/// <summary>
	/// Non-null only while a skill window is open. It blocks opening a second window and blocks
	/// entering super time.
	/// </summary>
	private GameObject skill;
	private GameObject menu;
	// ゲージタップチュートリアルプレハブ
	public GameObject tutorialPrefab;
	/// <summary>
	/// Set once a stage-1 or stage-2 tutorial has been shown in gotoBattleStart, so later battles
	/// in the same scene skip it.
	/// </summary>
	private bool tutorialFlg;
	
	// チーム召喚時の成功時エフェクトプレハブ
	public GameObject tradeSuccessPrefab;
	
	// 戦闘AUTOフラグ
	private static bool _autoFlg = false;
	
	// 先頭猫が死亡したか判定
	public static bool topDeadFlg = false;
	// 先頭猫が5upしたか判定
	public static bool topGoroFlg = false;
	// 味方全体攻撃中か判定
	public static bool topAtkFlg = false;
	// チーム召喚中か判定
	public static bool topTradeFlg = false;
	// チーム召喚時がリーダースキルによって無効"以外"か判定
	public static bool topTradeDisableFlg = false;
	
	// 味方配置位置テーブル
	// key:味方数, item:味方表示位置
	public static Vector3[][] catPosTable = new Vector3[][] {
		new Vector3[]{Vector3.zero},
		new Vector3[]{new Vector3( 0   , -0.1f, 0)},
		new Vector3[]{new Vector3( 0   , -0.1f, 0), new Vector3(-1.575f, -0.1f, 0.0f)},
		new Vector3[]{new Vector3( 0   , -0.1f, 0), new Vector3(-1.575f,  0.55f, 0), new Vector3(-1.575f, -0.6f, 0)},
		new Vector3[]{new Vector3( 0   , -0.1f, 0), new Vector3(-1.575f,  0.55f, 0), new Vector3(-1.575f, -0.6f, 0), new Vector3(-2.45f , -0.1f, 0)},
		new Vector3[]{new Vector3( 0   , -0.1f, 0), new Vector3(-1.575f,  0.55f, 0), new Vector3(-1.575f, -0.6f, 0), new Vector3(-2.45f ,  0.14f, 0), new Vector3(-2.45f , -1.01f, 0)}
	};
	
	// 味方リーダースキルステータス
	public static LeaderSkillStatus partyLeaderSkillSts = null;
	// フレンズリーダースキルステータス
	public static LeaderSkillStatus friendLeaderSkillSts = null;
	
	// 単体ナデナデボタン選択時の選択対象
	public static GameObject selectTarget = null;
	
	// STラインの位置
	public static float sntCnt = 0.0f;
	
	
	// 最終戦かどうかの判定
	private bool bossFlg;
	/// <summary>
	/// True when any enemy in the current battle has size DOG_SIZE_L. Together with bossFlg it
	/// picks the boss BGM in playBattleBGM.
	/// </summary>
	private bool bigFlg;
	
	// 全体最大STランキング獲得数
	public GameObject sntGaugePrefab;
	private SntGauge sntGauge;
	
	// ステージの総数
	private int stageNum = 1;
	/// <summary>
	/// Number of battles in the stage, read from the stage record by initStageData. A battle after
	/// stageNum exceeds it counts as stage clear.
	/// </summary>
	protected int stageMaxNum = 1;
	
	// クリアかどうかの判定
	protected bool isClear;
	// ダメージ保存中かどうかのフラグ
	private bool hpUpdatingFlg;
	
	// レイドタイマープレハブ
	public GameObject raidTimerPrefab;
	/// <summary>
	/// Created only for raid battles, so it stays null otherwise and setLabelVisible checks it
	/// before use.
	/// </summary>
	private GameObject raidTimer;
	
	// オートプロパティ
	public static bool autoFlg {
		get {
			return _autoFlg;
		}
	}
	public static void setAuto(bool autoFlg) {
		_autoFlg = autoFlg;
	}
	
	/// <summary>
	/// All phase properties read Animator bools and return false when no Animator is attached.
	/// </summary>
	public bool isStartPhase {
		get {
			if (this.animator != null) {
				return this.animator.GetBool("battleStart");
			}
			return false;
		}
	}
	public bool isBattlePhase {
		get {
			if (this.animator != null) {
				return this.animator.GetBool("battlePhase");
			}
			return false;
		}
	}
	public bool isSntPhase {
		get {
			if (this.animator != null) {
				// Covers the whole super-time span, from the start effect through the finish
				// effect, not just the countdown.
				return this.animator.GetBool("snt") || this.animator.GetBool("sntStart") || this.animator.GetBool("sntFinish");
			}
			return false;
		}
	}
	public bool isFinish {
		get {
			if (this.animator != null) {
				return this.animator.GetBool("lose") || this.animator.GetBool("win");
			}
			return false;
		}
	}
	public bool isLose {
		get {
			if (this.animator != null) {
				return this.animator.GetBool("lose");
			}
			return false;
		}
	}
	/// <summary>
	/// 1-based index of the battle currently fought within the stage. It is incremented in the win
	/// branch of Update.
	/// </summary>
	public int nowStageCnt {
		get {
			return this.stageNum;
		}	
	}
	
	/// <summary>
	/// The order matters. The party statuses must exist before partyNum and the position lookup use
	/// them. The background script must be instantiated before initBgData loads into it.
	/// initStageData runs last. Enemies are not created here; that happens in Update on the "start"
	/// state.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();
		// When a restart is allowed, play resumes at the saved battle index instead of battle 1.
		if (LoadDataBase<BattleData>.Instance.battleRestartEnable()) {
			stageNum = LoadDataBase<BattleData>.Instance.battleStartCnt;
		}
		_autoFlg = false;
		pauseFlg = false;
		retireFlg = false;
		
		dropCnt = 0;
		
		selectTarget = null;
		
		sntCnt = 0.0f;
		
		partyNum = 0;
		enemyNum = 0;
		
		initPlayerData();
		
		animator = GetComponent<Animator>();

		UI = Instantiate(UIPrefab) as GameObject;
		dropNumScript = UI.transform.FindChild("dropNum").GetComponent<DropNum>();
		dropNumScript.setNum(0);
		menu = UI.transform.FindChild("buttonBattleMenu").gameObject;
		battleMenuScript = menu.GetComponent<ButtonBattleMenu>();
		
		bigCat = Instantiate(bigCatPrefab) as GameObject;
		bigCatScript = bigCat.GetComponent<BigCat>();
		
		partyStsArray = new ArrayList();
		accessoryArray = new ArrayList();
		initCatData();
		
		// The catPosTable row is chosen by party size. For example, 3 cats use row 3: (0,-0.1),
		// (-1.575,0.55) and (-1.575,-0.6). Row 0 is a placeholder, and the table has rows up to
		// PARTY_MAX (5).
		partyNum = partyStsArray.Count;
		for (int i = 0; i < partyNum; ++i) {
			(partyStsArray[i] as CatStatus).setPos(catPosTable[partyNum][i]);
		}
		
		
		partyArray = new List<GameObject>();
		// Gives the objects the names baseCat1 to baseCatN in party order.
		int cnt = 1;
		for (int i = 0; i < partyNum; ++i) {
			GameObject o = Cat.Instantiate(this.partyPrefab, partyStsArray[i] as CatStatus);

			// アクセサリ追加
			if (this.accessoryArray[i] != null) {
				// A null accessory entry means the cat has no accessory, so the call is skipped.
				o.GetComponent<Cat> ().setAccessory (this.accessoryArray [i] as List<object>);
			}

			o.name = "baseCat" + cnt;
			partyArray.Add(o);
			++cnt;
		}
		// The first deck entry is the leader. This throws if the deck produced no cats.
		partyArray[0].GetComponent<Cat>().topFlg = true;
		
		GameObject sntObj = Instantiate(this.sntGaugePrefab) as GameObject;
		sntGauge = sntObj.transform.FindChild("snt").GetComponent<SntGauge>();
		
		sight = Instantiate(this.sightPrefab) as GameObject;
		
		GameObject bgObj = Instantiate(this.bgPrefab) as GameObject;
		battleBgScript = bgObj.GetComponent<BattleBg>();
		
		initBgData();
		
		// Created hidden; setStartButtonVisible shows it only during the battleStart phase.
		startButton = Instantiate(startButtonPrefab, new Vector3(0, -0.41f, 0), Quaternion.identity) as GameObject;
		startButton.SetActive(false);
		
		GameObject obj = Instantiate(this.atkGaugeEffectPrefab) as GameObject;
		attackSuccessEffect = obj.transform.FindChild("kira").gameObject;
		attackSuccessAnimator = attackSuccessEffect.GetComponent<Animator>();
		// Starts hidden until atkGaugeEffect activates it and plays its "attack" animation.
		attackSuccessEffect.SetActive(false);
		
		// Resets the best combo and star counts, which hitNumInc and starNumInc only ever raise
		// during the scene.
		LoadDataBase<BattleData>.Instance.resultHitNum  = 0;
		LoadDataBase<BattleData>.Instance.resultStarNum  = 0;

		combo = 0;
		starNum = 0;
		
		sntCnt = 0.0f;
		
		topDeadFlg = false;
		topGoroFlg = false;
		topTradeFlg = false;
		topTradeDisableFlg = false;
		
		// Raid battles get a timer object; its visibility then follows setLabelVisible.
		if (LoadDataBase<BattleData>.Instance.isRaid) {
			raidTimer = Instantiate(raidTimerPrefab) as GameObject;
		}
		
		initStageData();
	}

	protected void initPlayerData ()
	{
		// Each field falls back to null or 0 when its key is missing from the user record.
		_playerSts = new PlayerStatus(
			LoadDataBase<UserData>.Instance.userData.getValue<string>("player_name", null),
			LoadDataBase<UserData>.Instance.userData.getValue<int>("player_lv", 0), 
			LoadDataBase<UserData>.Instance.userData.getValue<int>("player_max_exp", 0), 
			LoadDataBase<UserData>.Instance.userData.getValue<int>("player_min_exp", 0),
			LoadDataBase<UserData>.Instance.userData.getValue<int>("player_exp", 0),
			LoadDataBase<UserData>.Instance.userData.getValue<int>("bell", 0),
			LoadDataBase<UserData>.Instance.userData.getValue<int>("bell_gold", 0),
			LoadDataBase<UserData>.Instance.userData.getValue<int>("fish", 0),
			LoadDataBase<UserData>.Instance.userData.getValue<int>("can", 0),
			LoadDataBase<UserData>.Instance.userData.getValue<int>("room_max", 0),
			LoadDataBase<UserData>.Instance.userData.getValue<int>("present_num", 0),
			LoadDataBase<UserData>.Instance.userData.getValue<int>("notice_num", 0),
			LoadDataBase<UserData>.Instance.userData.getValue<int>("mission_item_num", 0),
			LoadDataBase<UserData>.Instance.userData.getValue<int>("friend_request_num", 0)
		);
	}
	
	/// <summary>
	/// Deck entries are keyed deckOrder1 to deckOrderN, where N is the result count. The leader
	/// skill is read only at i == 0, but partyLeaderSkillSts is not reset inside the loop. Every
	/// own cat therefore receives the leader's skill status; for example, with 3 cats all three get
	/// the deckOrder1 leader skill.
	/// </summary>
	protected void initCatData ()
	{
		// デッキ情報取得
		DBResult bdb = LoadDataBase<BattleData>.Instance.deckData;
		
		// リーダースキルステータス初期化
		partyLeaderSkillSts = null;
		
		// 味方数分ループし、味方ステータスを生成
		for(int i = 0; i < bdb.count; ++i) {
			DBResult deckRes = bdb.getNestResult("deckOrder" + (i + 1));
			
			// skill_status is optional; without it the cat is built with a null SkillStatus.
			DBResult skillRes = deckRes.getNestResult("skill_status");
			SkillStatus spSts = null;
			if (skillRes != null) {
				// スキルステータス情報取得
				spSts = new SkillStatus(
					skillRes.getValue<int>("cat_skill_id", 0),
					skillRes.getValue<string>("cat_skill_name", null),
					skillRes.getValue<string>("cat_skill_comment", null),
					(SkillTypeConst) skillRes.getValue<int>("cat_skill_type", 0),
					(SkillRangeTypeConst) skillRes.getValue<int>("cat_skill_target_type", 0),
					skillRes.getValue<int>("cat_skill_value1", 0),
					skillRes.getValue<int>("cat_skill_value2", 0),
					skillRes.getValue<int>("cat_skill_value3", 0),
					skillRes.getValue<int>("cat_skill_cnt", 0), 	// バトル中のスキル効果を使う場合はそのバトルで使用可能な回数を設定します
					skillRes.getValue<int>("cat_skill_effect_id", 0)
				);
				
				
			}
			
			// リーダーデータだったら
			if (i == 0) {
				// リーダースキルステータス情報の設定
				DBResult leaderSkillRes = deckRes.getNestResult("leader_skill_status");
				partyLeaderSkillSts = null;
				if (leaderSkillRes != null) {
					partyLeaderSkillSts = new LeaderSkillStatus(
						leaderSkillRes.getValue<int>("cat_leader_skill_id", 0),
						leaderSkillRes.getValue<string>("cat_leader_skill_name", null),
						leaderSkillRes.getValue<string>("cat_leader_skill_comment", null),
						(LeaderSkillTypeConst) leaderSkillRes.getValue<int>("cat_leader_skill_type", 0),
						(SkillRangeTypeConst) 0,
						leaderSkillRes.getValue<int>("cat_leader_skill_value1", 0),
						leaderSkillRes.getValue<int>("cat_leader_skill_value2", 0),
						leaderSkillRes.getValue<int>("cat_leader_skill_value3", 0)
					);
				}
			}
			
			// Own cats pass 0 as the final neighbor flag, which distinguishes them from the friend
			// cat built below.
			CatStatus sts = new CatStatus( 
				deckRes.getValue<int>("deck_no", 0),
				deckRes.getValue<int>("deck_order", 0),
				deckRes.getValue<int>("user_cat_id", 0),
				deckRes.getValue<int>("cat_id", 0),
				deckRes.getValue<int>("cat_chara_id", 0),
				deckRes.getValue<string>("cat_name", null),
				deckRes.getValue<int>("cat_lv", 0),
				deckRes.getValue<int>("cat_exp", 0),
				deckRes.getValue<int>("cat_next_exp", 0),
				deckRes.getValue<int>("cat_max_hp", 0),
				deckRes.getValue<int>("cat_hp", 0),
				deckRes.getValue<int>("cat_atk", 0),
				deckRes.getValue<int>("cat_speed", 0),
				deckRes.getValue<int>("evo_step_num", 0),
				(ElementConst)deckRes.getValue<int>("element", 0),
				(RarityConst)deckRes.getValue<int>("cat_rarity", 0),
				(CatWeaponConst)deckRes.getValue<int>("weapon_type", 0),
				(CatColorConst)deckRes.getValue<int>("cat_color", 0),
				partyLeaderSkillSts,
				spSts,
				deckRes.getValue<int>("cat_hp_left_time", 0),
				deckRes.getValue<int>("nade_left_time", 0),
				deckRes.getValue<int>("rebirth_left_time", 0),
				deckRes.getValue<int>("cancel_value", 0),
				deckRes.getValue<int>("cat_goro_speed", 0),
				deckRes.getValue<int>("cat_star_type", 0),
				deckRes.getValue<int>("combo_max", 0),
				deckRes.getValue<string>("combo_timing", null),
				deckRes.getValue<int>("combo_atk_per", 0),
				deckRes.getValue<int>("def", 0),
				deckRes.getValue<int>("cat_skill_disable_guard", 0),
				deckRes.getValue<int>("cat_trade_disable_guard", 0),
				0	// neighborFriendFlg
			);
			partyStsArray.Add(sts);
			
			// アクセサリ情報取得
			List<object> aData = (List<object>)deckRes["accessory"];
			// Added even when null, so that accessoryArray stays index-aligned with partyStsArray.
			accessoryArray.Add(aData);
		}
		
		// フレンズキャラを配列に格納
		DBResult friendRes = LoadDataBase<BattleData>.Instance.friendDeckData;
		// フレンズリーダースキルステータス初期化
		friendLeaderSkillSts = null;
		// The friend record is optional. When it is present, it adds one more cat after the deck
		// cats, using the friend's own leader skill.
		if(friendRes != null) {
			DBResult leaderSkillRes = friendRes.getNestResult("leader_skill_status");
			friendLeaderSkillSts = null;
			if (leaderSkillRes != null) {
				friendLeaderSkillSts = new LeaderSkillStatus(
					leaderSkillRes.getValue<int>("cat_leader_skill_id", 0),
					leaderSkillRes.getValue<string>("cat_leader_skill_name", null),
					leaderSkillRes.getValue<string>("cat_leader_skill_comment", null),
					(LeaderSkillTypeConst) leaderSkillRes.getValue<int>("cat_leader_skill_type", 0),
					(SkillRangeTypeConst) 0,
					leaderSkillRes.getValue<int>("cat_leader_skill_value1", 0),
					leaderSkillRes.getValue<int>("cat_leader_skill_value2", 0),
					leaderSkillRes.getValue<int>("cat_leader_skill_value3", 0)
				);
			}
			// スキルステータス情報取得
			DBResult skillRes = friendRes.getNestResult("skill_status");
			SkillStatus spSts = null;
			if (skillRes != null) {
				// スキルステータス情報取得
				spSts = new SkillStatus(
					skillRes.getValue<int>("cat_skill_id", 0),
					skillRes.getValue<string>("cat_skill_name", null),
					skillRes.getValue<string>("cat_skill_comment", null),
					(SkillTypeConst) skillRes.getValue<int>("cat_skill_type", 0),
					(SkillRangeTypeConst) skillRes.getValue<int>("cat_skill_target_type", 0),
					skillRes.getValue<int>("cat_skill_value1", 0),
					skillRes.getValue<int>("cat_skill_value2", 0),
					skillRes.getValue<int>("cat_skill_value3", 0),
					skillRes.getValue<int>("cat_skill_cnt", 0), 	// バトル中のスキル効果を使う場合はそのバトルで使用可能な回数を設定します
					skillRes.getValue<int>("cat_skill_effect_id", 0)
				);
			}
			
			// 1 marks a borrowed cat and 2 marks one whose record has isFriend == 1; own cats use
			// 0.
			int neighborFriendFlg = 1;
			if (friendRes.getValue<int>("isFriend", 0) == 1) {
				neighborFriendFlg = 2;
			}

			// The user cat id is fixed at 0 for the friend cat, so continueStart cancels a
			// notification keyed "0" for it.
			partyStsArray.Add(new CatStatus(
					friendRes.getValue<int>("deck_no", 0),
					friendRes.getValue<int>("deck_order", 0),
					0,
					friendRes.getValue<int>("cat_id", 0),
					friendRes.getValue<int>("cat_chara_id", 0),
					friendRes.getValue<string>("cat_name", null),
					friendRes.getValue<int>("cat_lv", 0),
					friendRes.getValue<int>("cat_exp", 0),
					friendRes.getValue<int>("cat_next_exp", 0),
					friendRes.getValue<int>("cat_max_hp", 0),
					friendRes.getValue<int>("cat_hp", 0),
					friendRes.getValue<int>("cat_atk", 0),
					friendRes.getValue<int>("cat_speed", 0),
					friendRes.getValue<int>("evo_step_num", 0),
					(ElementConst)friendRes.getValue<int>("element", 0),
					(RarityConst)friendRes.getValue<int>("cat_rarity", 0),
					(CatWeaponConst)friendRes.getValue<int>("weapon_type", 0),
					(CatColorConst)friendRes.getValue<int>("cat_color", 0),
					friendLeaderSkillSts,
					spSts,
					friendRes.getValue<int>("cat_hp_left_time", 0),
					friendRes.getValue<int>("nade_left_time", 0),
					friendRes.getValue<int>("rebirth_left_time", 0),
					friendRes.getValue<int>("cancel_value", 0),
					friendRes.getValue<int>("cat_goro_speed", 0),
					friendRes.getValue<int>("cat_star_type", 0),
					friendRes.getValue<int>("combo_max", 0),
					friendRes.getValue<string>("combo_timing", null),
					friendRes.getValue<int>("combo_atk_per", 0),
					friendRes.getValue<int>("def", 0),
					friendRes.getValue<int>("cat_skill_disable_guard", 0),
					friendRes.getValue<int>("cat_trade_disable_guard", 0),
					neighborFriendFlg
			));
			
			// アクセサリ情報取得
			List<object> aData = (List<object>)friendRes["accessory"];
			accessoryArray.Add(aData);
		}
	}
	
	// 敵情報をステータスクラスに設定
	protected virtual void initDogData () {
		// Reads the enemies of the current battle only. For example, stageNum 2 reads battleID2,
		// then enemyNo1 to enemyNoN. The caller must create enemyStsArray first, which Update does
		// just before calling this.
		DBResult db = LoadDataBase<BattleData>.Instance.enemyData.getNestResult("battleID" + stageNum);
		
		for(int i = 0; i < db.count; ++i) {
			DBResult res = db.getNestResult("enemyNo" + (i + 1));
			
			DBResult dropRes = res.getNestResult("drop_status");
			DropStatus drop = null;
			DropItemStatus drop_item = null;
			if(dropRes != null) {
				int drop_type = dropRes.getValue<int>("drop_type", 0);
				// drop_type 1 builds a cat drop. Any other type builds an item drop that carries
				// the type value. With no drop_status, both drops stay null.
				if (drop_type == 1) {
					drop = new DropStatus(
						dropRes.getValue<int>("drop_cat_id", 0),
						dropRes.getValue<int>("drop_cat_chara_id", 0),
						(CatColorConst)dropRes.getValue<int>("drop_cat_color", 0),
						(RarityConst)dropRes.getValue<int>("drop_cat_rarity", 0),
						dropRes.getValue<string>("drop_cat_name", null),
						dropRes.getValue<string>("drop_cat_words", null),
						dropRes.getValue<int>("drop_cat_love", 0),
						dropRes.getValue<int>("drop_cat_add_love", 0),
						dropRes.getValue<int>("drop_cat_feature_id1", 0)
					);
				} else {
					drop_item = new DropItemStatus(
						dropRes.getValue<int>("drop_id", 0),
						drop_type,
						(RarityConst)dropRes.getValue<int>("drop_rarity", 0),
						dropRes.getValue<string>("drop_name", null)
					);
				}
			}
			
			DogStatus sts = new DogStatus(
				res.getValue<int>("enemy_id", 0),
				res.getValue<int>("enemy_hp", 0),
				res.getValue<int>("enemy_atk", 0),
				(ElementConst)res.getValue<int>("enemy_element", 0),
				(DogWeaponConst)res.getValue<int>("enemy_weapon", 0),
				res.getValue<string>("enemy_wait_table", null),
				res.getValue<string>("enemy_skill_table", null),
				res.getValue<string>("enemy_skilluse_lot_table", null),
				(DogSizeConst)res.getValue<int>("enemy_size", 0),
				res.getValue<int>("boss_status", 0),
				drop,
				drop_item,
				res.getValue<int>("trade_hp", 0),
				res.getValue<int>("trade_cnt", 0),
				res.getValue<int>("trade_per", 0),
				res.getValue<int>("get_event_point", 0)
			);
			
			// Appended in enemyNo order; Update uses this order for positions and for the top
			// enemy.
			enemyStsArray.Add(sts);
		}
	}

	protected virtual void initBgData () {
		int bgID = LoadDataBase<BattleData>.Instance.stageData.getValue<int>("bg_id", 0);
		// bg_id defaults to 0 when the stage record lacks it.
		battleBgScript.load(bgID);
	}
	
	protected virtual void initStageData() {
		stageMaxNum = LoadDataBase<BattleData>.Instance.stageData.getValue<int>("battle_num", 0);
		_stageID = LoadDataBase<BattleData>.Instance.stageData.getValue<int>("stage_id", 0);
		// Any nonzero clear_num counts as already cleared. That hides the first-time tutorials and
		// relaxes the menu restriction in setMenuActive.
		isClear = (LoadDataBase<BattleData>.Instance.stageData.getValue<int>("clear_num", 0) == 0) ? false : true;
	}
	
	private void Start ()
	{
		// The gauge scale matches SNT_MAX (30), the same unit in which sntCnt is counted.
		sntGauge.setMaxValue(SNT_MAX);
		Debug.Log("sntCnt:" + sntCnt);
		sntGauge.setValue(sntCnt + 0.01f, false);
		// On the first frame no enemies exist yet and bossFlg is still false, so this plays the
		// normal battle BGM.
		playBattleBGM();
		setMenuActive(false);
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	protected override void OnApplicationPause(bool isPause)
	{
		base.OnApplicationPause(isPause);
		// The menu opens only while the battle phase is active with both sides present, and only
		// if it is not already paused.
		if(isPause && partyNum != 0 && enemyNum != 0 && animator.GetBool("battlePhase")) {
			// バトルフェーズ中の場合は、自動でポーズ画面を開く
			if (!pauseFlg) {
				battleMenuScript.openMenu();
			}
		}
		
		if(!isPause) {
			return;
		}
	}
	
	private void Update ()
	{
		if(animator) {
			// Only layer 0 is inspected; each branch below matches one state of that layer.
			AnimatorStateInfo currAniState = animator.GetCurrentAnimatorStateInfo(0);
			
			// ゲーム開始
			if(currAniState.IsName("Base Layer.start")) {
				// The "init" bool makes this setup run once per battle. The win branch clears it
				// so the next battle sets up again.
				if (!animator.GetBool("init")) {
					animator.SetBool("init", true);

					// 敵ステータス初期化
					enemyStsArray = new ArrayList();
					
					// 敵情報取得
					initDogData();
					
					// The enemy count picks the dogPosTable row. For example, 2 enemies are placed
					// at (1.8,-0.1) and (2.4,-1.0). A count above ENEMY_MAX is logged and
					// processing continues.
					enemyNum = enemyStsArray.Count;
					if (enemyNum > ENEMY_MAX) {
						Debug.LogError("enemy over");
					}
					
					// バトル中の敵配置
					for (int i = 0; i < enemyNum; ++i) {
						(enemyStsArray[i] as DogStatus).setPos(dogPosTable[enemyNum][i]);
					}
					
					// 最終戦判定初期化
					bossFlg = false;
					
					// 大型犬判定初期化
					bigFlg = false;
						
					enemyArray = new List<GameObject>();
					foreach (DogStatus sts in enemyStsArray) {
						// For a raid boss, the shared raid HP replaces the record's HP before the
						// Dog is created, and hpUpdate is called on the new Dog afterwards.
						if (LoadDataBase<BattleData>.Instance.isRaid && sts.isBoss) {
							sts.setHp(LoadDataBase<BattleData>.Instance.raidHp);
						}
						GameObject o = Dog.Instantiate(this.enemyPrefab, sts);
						if (LoadDataBase<BattleData>.Instance.isRaid && sts.isBoss) {
							o.GetComponent<Dog>().hpUpdate();
						}
						enemyArray.Add(o);
						
						// 最終戦判定
						if (!bossFlg) {
							// These flags latch: once any enemy is a boss or large, later enemies
							// cannot reset them.
							bossFlg = sts.isBoss;
						}
						// 大型犬判定
						if (!bigFlg) {
							bigFlg = (sts.size == DogSizeConst.DOG_SIZE_L);
						}
					}
					// The first enemy in record order is marked top. This throws if the battle had
					// no enemies.
					enemyArray[0].GetComponent<Dog>().topFlg = true;
					
					// ステージ開始演出
					StageEffect.Instantiate(stageStart, stageNum, stageMaxNum, bossFlg);
					// BGM再生
					playBattleBGM(false);
					
					// The menu stays hidden until gotoBattleStart re-enables it.
					setMenuActive(false);
					
					// 使用回数を設定する
					partyUpdateSkillLeftNum();
				}

			}
			
			// ゲーム開始から攻撃可能になるまで
			else if(currAniState.IsName("Base Layer.battleStart")) {
				judge();
			}
			
			// バトルフェーズ
			else if(currAniState.IsName("Base Layer.battlePhase")) {
				updateSntGauge();
				judge();
			}
			// StarNadenadeTime中
			else if (currAniState.IsName("Base Layer.superNadenadeTime")) {
				// StarNadenadeTime中
				if(animator.GetBool("snt")) {
					if (!pauseFlg) {
						// Drains 0.1 per frame at 60 fps, scaled by frame time. A full gauge of 30
						// lasts 300 frames at 60 fps, which is 5 seconds. At 30 fps each frame
						// removes about 0.2, giving the same duration.
						sntCnt -= 0.1f * (Time.deltaTime / 0.016666668f);
						if (sntCnt < 0.0f) {
							gotoSntFinish();
						}
						updateSntGauge();
					}
					// judge still runs during super time, so killing the last enemy ends it
					// through the win path.
					judge();
				}
			}
			
			// リザルト移行前 
			else if (currAniState.IsName("Base Layer.win")) {
				if (animator.GetBool("win")) {
					++winWaitCnt;
					// Fires when the counter reaches 151, about 2.5 seconds at 60 fps.
					if (WIN_WAIT_CNT < winWaitCnt && !pauseFlg) {
						winWaitCnt = 0;
						combo = 0;
						
						// clear判定
						stageNum += 1;
						// For example, with stageMaxNum 3, finishing the third battle makes
						// stageNum 4 and leads to clear.
						if (stageNum > stageMaxNum) {
							// "win" stays set after clear, so this branch is reached again later.
							// The "clear" bool keeps the clear effects from repeating.
							if (!animator.GetBool("clear")) {
								// ステージクリア

								foreach (GameObject o in partyArray) {
									Cat c = o.GetComponent<Cat>();
									if (c.topFlg) {
										// Only the current top cat plays the win voice and hides
										// its big-cat form.
										c.playWinVoice();
										c.bigCatHide();
									}
								}
								Instantiate(clearPrefab);

								UtilSound.playVolumeBGM(BGMConst.BGM_WIN_START, true);
								UtilSound.stopBGM();
								// Started by name; after 4.8 seconds it switches to the looping
								// win BGM.
								StartCoroutine("waitBattleWinBGM", 4.8f);
								
								setLabelVisible(false);
								animator.SetBool("clear", true);
							}
						} else {
							// next battle

							// HP情報を保存
							dbHpUpdate();
							
							// WIN解除
							animator.SetBool("win", false);

							// INIT解除
							animator.SetBool("init", false);
						}
						
						// Both the clear and the next-battle paths leave the start, battle and
						// super-start bools cleared.
						animator.SetBool("battleStart", false);
						animator.SetBool("battlePhase", false);
						animator.SetBool("sntStart", false);
						
						// Resets each cat's whole-party attack allowance for the next battle.
						partyAtkNumReset();
						
						// 現戦闘の敵ステータスを消す
						foreach (GameObject o in enemyArray) {
							// The list itself is replaced when the next battle's init runs.
							Destroy(o);
						}
					}
				}
			}

			// The sight marker follows the selected target every frame, 0.5 units above it, and
			// hides when there is no selection.
			if (BattleMain.selectTarget != null) {
				sight.SetActive(true);
				sight.transform.position = BattleMain.selectTarget.transform.position;
				sight.transform.Translate(0f, 0.5f, 0f);
			} else {
				sight.SetActive(false);
			}
		}
	}
	
	public void updateDropNum() {
		dropNumScript.setNum(dropCnt);
	}
	
	public void updateSntGauge() {
		// Called both from the battle phase and on every star gained, so the tutorial check below
		// runs at either moment.
		sntGauge.setValue(sntCnt, false);
		
		// The super-time tutorial appears only in stage 0 while enemies remain. The PlayerPrefs
		// key is written before the tutorial opens, and the game stays paused until its callback
		// runs.
		if (sntGauge.isMax && Tutorial.getEnable(TutorialState.BATTLE_SUPER_NADE) && stageID == 0 && enemyNum != 0) {
			pauseFlg = true;
			PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BATTLE_SUPER_NADE), 1);
			Tutorial.Instantiate(this.tutorialPrefab, TutorialState.BATTLE_SUPER_NADE, delegate() {
				pauseFlg = false;
			}, TutorialCtrlState.TUTORIAL_SHOT);
		}
	}
	
	// 勝敗判定
	protected virtual void judge () {
		
		// Win
		if (enemyNum == 0 && !animator.GetBool("win")) {
			// sntチャンスフェーズの場合は、OFFにしてからWinに移行する
			if(animator.GetBool("snt")) {
				// Super time is shut down first so that its effects and BGM end before the win
				// flow begins.
				animator.SetBool("snt", false);
				gotoSntFinish();
			}
			setMenuActive(false);
			
			// WIN
			animator.SetBool("win", true);
			
			// バトル用キャラをOFF
			setCharaActive(false, false);
			
		// LOSE
		} else if (partyNum == 0 || BattleMain.retireFlg) {
			// The "lose" bool makes this block run once per defeat. The voice uses the first deck
			// entry, the leader.
			if(!animator.GetBool("lose")) {
				UtilSound.playVolumeVoice(VoiceConst.VOICE_LOSE, (partyStsArray[0] as CatStatus).charaID, (partyStsArray[0] as CatStatus).evolutionStep);

				// In battles that forbid continuing, retire is forced, so waitContinue shows the
				// lose screen instead of the continue screen.
				if (LoadDataBase<BattleData>.Instance.isNoContinue) {
					BattleMain.retireFlg = true;
				}

				setMenuActive(false);
				
				// LOSE
				animator.SetBool("lose", true);
				
				setLabelVisible(false);
				// Started by name; after 2 seconds it shows either the continue or the lose
				// prefab.
				StartCoroutine("waitContinue", 2.0f);
			}
		}
	}
	
	// ポーズボタン表示/非表示
	public void setMenuActive(bool active) {
		// クリア済みかbattleID < 2(初見判定)は表示しない
		if(_stageID <= 1 && !isClear || animator.GetBool("lose") || animator.GetBool("snt")) {
			// The && binds tighter than ||, so the menu is hidden for an uncleared stage 0 or 1,
			// during a loss, or during super time. Passing false always hides it; passing true
			// shows it only when none of these hold.
			menu.SetActive(false);
		} else if (active) {
			menu.SetActive(true);
		}
		
		if (!active) {
			menu.SetActive(false);
		}
	}
	
	//負けた時のレポート表示待ち
	private IEnumerator waitContinue(float time)
	{
		yield return new WaitForSeconds(time);
		// まだリタイア許可が出てない場合はコンティニュー画面を表示する
		if (!BattleMain.retireFlg) {
			// retireFlg is read after the wait, so a retire that happens during the delay still
			// takes effect.
			Instantiate(continuePrefab);
		} else {
		// リタイア画面へ
			Instantiate(losePrefab);
		}
	}
	
	/// <summary>
	/// The enemy flag defaults to true, so a one-argument call enables enemies.
	/// </summary>
	public void setCharaActive(bool catActive, bool dogActive = true) {
		this.setCatActive(catActive);
		this.setDogActive(dogActive);
	}
	
	public void setCatActive(bool catActive) {
		foreach (GameObject o in partyArray) {
			o.GetComponent<Cat>().setCatActive(catActive);
		}
	}
	
	public void setDogActive(bool dogActive) {
		foreach (GameObject o in enemyArray) {
			o.GetComponent<Dog>().setDogActive(dogActive);
		}
	}
	
	// サイバスファーストスキル
	private void setCharaFever(bool catFever) {
		foreach (GameObject o in partyArray) {
			o.GetComponent<Cat>().setCatFever(catFever);
		}
	}
	
	// 味方個別メニューのスキル再使用可能回数を再設定
	private void partyUpdateSkillLeftNum() {
		foreach (GameObject o in partyArray) {
			o.GetComponent<Cat>().updateSkillLeftNum();
		}
	}
	
	// 味方個別メニューの味方全体ナデナデができるフラグをリセットする用
	private void partyAtkNumReset() {
		foreach (GameObject o in partyArray) {
			o.GetComponent<Cat>().atkNumReset();
		}
	}
	
	// ヒット数増加
	public void hitNumInc () {
		// combo is static and reset on each battle transition, while the stored result keeps the
		// best value. For example, a combo of 5 followed by a later combo of 3 leaves the result
		// at 5.
		combo += 1;
		if(LoadDataBase<BattleData>.Instance.resultHitNum < combo) {
			LoadDataBase<BattleData>.Instance.resultHitNum = combo;
		}
		
		if (this.hitNumEffect != null) {
			// Destroying the previous effect first leaves only one combo display on screen.
			Destroy(this.hitNumEffect);
		}
		this.hitNumEffect = ComboEffect.Instantiate(this.hitNumPrefab, Vector3.zero, combo);
		this.hitNumEffect.transform.position = Vector3.zero;
	}
	
	// 星数増加
	public void starNumInc () {
		starNum += 1;
		if(LoadDataBase<BattleData>.Instance.resultStarNum < starNum) {
			LoadDataBase<BattleData>.Instance.resultStarNum = starNum;
		}
		
		// Each star refreshes the gauge and can therefore trigger the super-time tutorial.
		updateSntGauge();
	}
	
	// バトル開始
	public void gotoBattleStart () {
		if (animator) {
			// Guarded by the "battleStart" bool, so repeated calls within one start phase do
			// nothing.
			if(!this.animator.GetBool("battleStart")) {
				
				// ゲーム実行中に招き猫表示
				if(!tutorialFlg && !isClear && !Tutorial.viewingFlg &&_stageID == 1) {
					// 敵をちゃんと倒せるかのステージではゲージをタップできる
					Instantiate(attackPhase);
					setCharaActive(true, false);
					
					tutorialFlg = true;
					Tutorial.Instantiate(this.tutorialPrefab, TutorialState.BATTLE_NADE, delegate() {
						setCharaActive(true, true);
					}, TutorialCtrlState.TUTORIAL_SWIPE);
				} else if(!tutorialFlg && !isClear && !Tutorial.viewingFlg &&_stageID == 2) {
					// 属性が敵弱点属性かどうかのステージ
					pauseFlg = true;
					tutorialFlg = true;
					Tutorial.Instantiate(this.tutorialPrefab, TutorialState.BATTLE_ELEMENT, delegate() {
						pauseFlg = false;
						Instantiate(attackPhase);
					}, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);
				} else {
					Instantiate(attackPhase);
				}
				
				// 味方キャラメンテナンス中のメニュー解放を行っているので
				// この箇所で猫の使用回数を制御するのはOKとする
				// 使用回数を設定する
				partyUpdateSkillLeftNum();
				
				setMenuActive(true);
				
				animator.SetBool("battleStart", true);
			}
		}
	}
	
	// バトルフェーズ
	public void gotoBattlePhase () {
		if (this.animator) {
			// Hides the start button and enables both sides, then swaps the "battleStart" bool for
			// "battlePhase".
			if (!this.animator.GetBool("battlePhase")) {
				this.setStartButtonVisible(false);
				this.setCharaActive(true, true);
				
				animator.SetBool("battleStart", false);
				animator.SetBool("battlePhase", true);
			}
		}
	}
	
	// スタートチャンス移行
	public void gotoSntStart () {
		if (this.animator) {
			// Super time can begin only from the battle phase, only once, and never while a skill
			// window is open.
			if (!this.animator.GetBool("sntStart") && animator.GetBool("battlePhase") && this.skill == null) {
				this.animator.SetBool("sntStart", true);
				
				this.bigCat.SetActive(false);

				// BGM変更(スーパーナデナデタイム用のループ)
				UtilSound.playVolumeBGM(BGMConst.BGM_SUPER_NADE_TIME, true);

				// スーパーナデナデ時は味方のステ非表示
				this.setCharaActive(false, false);
				
				UtilSound.playVolumeVoice(VoiceConst.VOICE_NADENADE_TIME, (partyStsArray[0] as CatStatus).charaID, (partyStsArray[0] as CatStatus).evolutionStep);
				Instantiate(sntStartPrefab);

			}
		}
	}
	
	// スタートチャンス時
	public void gotoSnt () {
		// The "snt" bool guards against starting the countdown twice. Cats show with fever on and
		// enemies stay inactive while it runs.
		if (this.animator && !this.animator.GetBool("snt")) {
			// ダメージ表示演出再開
			this.setCharaActive(true, false);
			
			// サイバスファーストスキル
			this.setCharaFever(true);
			
			this.sntEffect = Instantiate(this.sntPrefab) as GameObject;
			this.sntBg = this.sntEffect.transform.FindChild("sntBg").GetComponent<SntBg>();
			
			// syntスタート
			animator.SetBool("snt", true);
			
			// The tutorial appears only in stage 0; its key is written before the tutorial opens,
			// and its callback does nothing.
			if (Tutorial.getEnable(TutorialState.BATTLE_SUPER_NADE_ATK) && stageID == 0) {
				PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BATTLE_SUPER_NADE_ATK), 1);
				Tutorial.Instantiate(this.tutorialPrefab, TutorialState.BATTLE_SUPER_NADE_ATK, delegate() {
				}, TutorialCtrlState.TUTORIAL_SWIPE);
			}
		}
	}
	
	// スタートチャンス終わる
	public void gotoSntFinish () {
		// Zeroing sntCnt empties the gauge. The "sntFinish" bool stays set until finishSnt clears
		// it, which blocks a second call.
		if (this.animator != null && !this.animator.GetBool("sntFinish")) {
			UtilSound.playVolumeSE(SEConst.SE_WHISTLE);
			sntCnt = 0.0f;
			animator.SetBool("snt", false);
			animator.SetBool("sntStart", false);
			animator.SetBool("sntFinish", true);
			
			// Passing true restores the normal BGM in ordinary battles and the matching boss BGM
			// otherwise.
			playBattleBGM(true);

			// バトル用キャラに戻す
			setCharaActive(false, false);
			
			// サイバスファーストスキル解除
			setCharaFever(false);

			updateSntGauge();
			Instantiate(this.sntFinishPrefab);
		}
	}
	
	public void finishSnt () {
		// This is the second half of the finish: it acts only after gotoSntFinish has set
		// "sntFinish", then fades the background and restores the characters after a delay.
		if (this.animator != null && this.animator.GetBool("sntFinish")) {
			this.animator.SetBool("sntFinish", false);
			this.sntBg.FadeOut();
			StartCoroutine("waitSntFinish");
		}
	}
	
	private IEnumerator waitSntFinish () {
		yield return new WaitForSeconds(0.5f);
		// Characters are not re-enabled if the battle was won during super time.
		if (!this.animator.GetBool("win")) {
			this.setCharaActive(true, true);
		}
		this.bigCat.SetActive(true);
		this.bigCatScript.animeFrameInit();

		// snt終了
		this.animator.SetBool("snt", false);
	}
	
	/// <summary>
	/// Converts remaining counts to whole seconds at 61 counts per second, rounding up by adding
	/// 0.99. For example, 300 - 100 = 200 gives 3.28 + 0.99, which truncates to 4. An exact 122
	/// gives 2. A negative gap of 10 gives 0.
	/// </summary>
	public int calcSecond(int maxCnt, int cnt) {
		float value = (float)maxCnt - (float)cnt;
		return (int)((value / 61f) + 0.99f);
	}
	
	
	// コンテニュー開始
	public void continueStart () {
		if (this.animator) {
			// Acts only after a loss. It revives every cat, makes the first deck cat the top
			// again, restores partyNum and the table positions, then re-enters the start phase.
			if (this.animator.GetBool("lose")) {
				animator.SetBool("lose", false);
				animator.SetBool("battlePhase", false);
				
				setLabelVisible(true);
				foreach (GameObject o in partyArray) {
					o.GetComponent<Cat>().alive();
					o.GetComponent<Cat>().topFlg = false;
				}
				partyArray[0].GetComponent<Cat>().topFlg = true;
				
				topDeadFlg = false;
				topGoroFlg = false;
				topTradeFlg = false;
				topTradeDisableFlg = false;
				
				partyNum = partyStsArray.Count;
				for (int i = 0; i < partyNum; ++i) {
					partyArray[i].transform.position = (partyStsArray[i] as CatStatus).pos;
					partyArray[i].GetComponent<Cat>().setDefaultPos();
				}
				
				// 復活した猫のローカルプッシュ通知を取り消す
				FelloPushMain pushSys = FelloPushMain.Instance();
				if(pushSys != null) {
					for (int i = 0; i < partyNum; ++i) {
						// Notifications are keyed by the user cat id as a string, so the friend
						// cat's key is "0".
						pushSys.CancelLocalNotification((partyStsArray[i] as CatStatus).userCatID.ToString());
					}
				}
				
				setCharaActive(false, false);
				
				// gotoBattleStart acts only when "battleStart" is clear, which gotoBattlePhase
				// ensures once the battle phase has been reached.
				gotoBattleStart();
			}
		}
	}
	
	public void setLabelVisible(bool visible) {
		// Hides or shows the whole UI root together with the drop counter, every HP gauge and the
		// raid timer, if there is one.
		UI.SetActive(visible);
		dropNumScript.setVisible(visible);
		
		foreach (GameObject o in partyArray) {
			o.GetComponent<Cat>().setHpGaugeVisible(visible);
		}
		foreach (GameObject o in enemyArray) {
			o.GetComponent<Dog>().setHpGaugeVisible(visible);
		}
		
		if(raidTimer != null) {
			raidTimer.SetActive(visible);
		}
	}
	
	public void setStartButtonVisible(bool visible) {
		// Hiding always works. Showing works only during the battleStart phase and only while the
		// top cat is not in its 5up state.
		if (!visible || animator.GetBool("battleStart")) {
			// 先頭が5up中は単体ナデボタンを表示しない（アニーにだけ使わせて敵に倒されると大変なことになる）
			if (!visible || !topGoroFlg) {
				this.startButton.SetActive(visible);
			}
		}
	}
	
	public void openSkillWindow(Cat cat) {
		// Only one skill window at a time; opening it hides the labels and all characters.
		if (this.animator && this.skill == null) {
			setLabelVisible(false);
			setCharaActive(false, false);
			this.skill = Skill.Instantiate(this.skillPrefab, cat);
		}
	}
	
	public void closeSkillWindow(bool labelVisible = true) {
		if (this.skill != null) {
			// With false, the labels and characters stay hidden for the caller to restore.
			if (labelVisible) {
				setLabelVisible(true);
				setCharaActive(true, true);
			}
			Destroy(this.skill);
		}
	}
	
	// 単体ナデナデ
	public void moveStart(Cat cat) {
		// Both branches send the chosen cat to catPosTable[1][0], the front slot at (0,-0.1). A
		// live top cat moves to the chosen cat's old position; a dead one stays where it is. Only
		// the first top cat found is moved.
		Vector3 destPos = Vector3.zero;
		foreach(GameObject o in partyArray) {
			Cat c = o.GetComponent<Cat>();
			if (c.topFlg) {
				if (c.isSurvive) {
					// 生きてる
					c.setMoveTarget(cat.transform.position, false);
					destPos = catPosTable[1][0];
				} else {
					// 先頭死んでたら普通に死んだ位置でまってね
					c.setMoveTarget(c.transform.position, false);
					destPos = catPosTable[1][0];
				}
				break;
			}
		}
		cat.setMoveTarget(destPos, true);
	}
	
	// 敵キャラのナデナデ移動許可
	public bool getDogMoveEnable() {
		// Returns false if any non-top enemy is dead; the top enemy's state is ignored. An empty
		// list returns true.
		foreach (GameObject o in enemyArray) {
			Dog d = o.GetComponent<Dog>();
			if (d.topFlg) {
				
			} else if (!d.isSurvive) {
				return false;
			}
		}
		
		return true;
	}
	
	public void dogMoveStart () {
		foreach (GameObject o in enemyArray) {
			Dog d = o.GetComponent<Dog>();
			if (d.topFlg) {
				// Uses the two-enemy row: the top enemy moves to the second slot (2.4,-1.0), and
				// the others move to the first slot (1.8,-0.1).
				d.setMoveTarget(dogPosTable[2][1], false);
			} else {
				d.setMoveTarget(dogPosTable[2][0], true);
			}
		}
	}
	
	
	// ダメージ情報更新
	public void dbHpUpdate() {
		// Sends comma-joined hp, atk and speed in party order, for example "120,80,95". A call
		// made while a previous request is pending is dropped.
		string catHpStr = string.Empty, catAtkStr = string.Empty, catSpeedStr = string.Empty;
		if(!hpUpdatingFlg) {
			for (int i = 0; i < catList.Count; ++i) {
				if (i != 0) {
					catHpStr += ",";
					catAtkStr += ",";
					catSpeedStr += ",";
				}
				catHpStr += catList[i].GetComponent<Cat>().hp;
				catAtkStr += catList[i].GetComponent<Cat>().atk;
				catSpeedStr += catList[i].GetComponent<Cat>().speed;
			}
			
			Hashtable param = new Hashtable();
			param.Add("uniqueID", SceneBase.UUID);
			param.Add("catHpStr", catHpStr);
			param.Add("catAtkStr", catAtkStr);
			param.Add("catSpeedStr", catSpeedStr);
			param.Add("battleCnt", stageNum);

			// Cleared only in hpUpdateFinish, so it blocks overlapping requests until the server
			// answers.
			hpUpdatingFlg = true;
			
			SceneBase.dbAccesser.loadStart("hpUpdate", "Battle", param, hpUpdateFinish, true, false);
		}
	}
	
	public void hpUpdateFinish(DBResult res) {
		// Any result code other than 200 opens the battle menu, which also pauses play. The
		// pending flag is cleared in both cases.
		if (res.getValue<int>("result_code", 0) != 200) {
			battleMenuScript.openMenu();
		}
		hpUpdatingFlg = false;
	}
	
	public void atkGaugeEffect() {
		attackSuccessEffect.SetActive(true);
		attackSuccessAnimator.Play("attack");
		
		// 弾けるやつのエフェクト
		Instantiate(nadeEnergyEffectPrefab, new Vector3(-1.1f, -0.75f), Quaternion.identity);
		Instantiate(nadeEnergyEffectPrefab, new Vector3(-0.75f, -0.25f), Quaternion.identity);
		Instantiate(nadeEnergyEffectPrefab, new Vector3(0f, 0f), Quaternion.identity);
		Instantiate(nadeEnergyEffectPrefab, new Vector3(0.75f, -0.25f), Quaternion.identity);
		Instantiate(nadeEnergyEffectPrefab, new Vector3(1.1f, -0.75f), Quaternion.identity);
		
	}
	
	private void playBattleBGM (bool playDefaultBGM = true) {
		// A boss battle always switches the BGM. Otherwise the BGM changes only when
		// playDefaultBGM is true, so battle init, which passes false, leaves the current music
		// playing.
		if(bossFlg) {
			if(!bigFlg) {
				// 小型ボス戦BGM
				UtilSound.playVolumeBGM(BGMConst.BGM_BOSS_POP, true);
			} else {
				// 大型ボス戦BGM
				UtilSound.playVolumeBGM(BGMConst.BGM_BOSS_COOL, true);
			}
		} else if(playDefaultBGM) {
			// 戦闘BGM
			UtilSound.playVolumeBGM(BGMConst.BGM_BATTLE, true);
		}
	}
	
	// 勝利後一定時間でBGM切り替え
	private IEnumerator waitBattleWinBGM(float time)
	{
		yield return new WaitForSeconds(time);
		UtilSound.playVolumeBGM(BGMConst.BGM_BATTLE_WIN_LOOP, false);
	}
	
	// 先頭猫ぜっしょーのボイス
	public void playCatBeatVoice() {
		// Plays the voice for every cat whose topFlg is set.
		foreach (GameObject o in partyArray) {
			Cat c = o.GetComponent<Cat>();
			if (c.topFlg) {
				c.playBeatVoice();
			}
		}
	}
}
