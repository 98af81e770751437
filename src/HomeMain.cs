/*
 * Builds and runs the home screen. Awake reads player stats and PARTY_MAX decks from the loaded
 * user data, spawns one cat object per deck slot with each room stacked 10 units higher, then
 * creates UI, backgrounds, banners and panels. Start chains first-visit tutorials, voices the lead
 * cat and queues birthday popups. Update lays out rooms on the first frame and, once the fade
 * ends, enables input and queues fish expiry warnings. roomMove shifts all rooms so the selected
 * party sits at the origin and swaps both backgrounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeMain : SceneBase {

	public GameObject partyPrefab,bgPrefab,UIPrefab,tutorialPrefab,spreadPrefab;

    // Event Banners
    public GameObject eventBannerManagerPrefab;
    public GameObject eventBannerPrefab;
    // Event raid Info
    public GameObject raidInfoPanelPrefab;
    public GameObject raidPospAnimationPrefab;
    // Event Banners
    private EventBannerManager eventBannerManager = null;

	public GameObject nekojarasiPrefab;

	//たま☆インフォメ
	public GameObject informationWindow;

	public GameObject birthDayPrefab;

	/// <summary>
	/// Number of decks read and rooms kept; every per-party array below has this length and
	/// roomMove loops over all of them.
	/// </summary>
	public static int PARTY_MAX = 4;
	/// <summary>
	/// Static, so the selected room persists across reloads of this scene in the same session;
	/// roomMove(0) on the first frame re-applies it.
	/// </summary>
	private static int _partyNo;
	public int partyNo{ get{ return _partyNo;} }
	
	public PlayerStatus playerSts{ get{ return _playerSts;}}

	private HomeBg homeBgScript,subBgScript;
	/// <summary>
	/// Becomes true after the first Update has laid out the rooms once.
	/// </summary>
	private bool initFlg;

	/// <summary>
	/// Starts at FadeIn, the enum's first value, and moves to Update when the loading fade ends; no
	/// other transition is made here.
	/// </summary>
	private HomeState state;

	/// <summary>
	/// Indexed by the number of cats in a room, then by slot: row n for n from 1 to 4 holds n
	/// offsets, e.g. a 3-cat room places cats at x -1, -0.1 and 1.
	/// </summary>
	private Vector3[][] catPosTable = new Vector3[][]{
		new Vector3[]{ Vector3.zero },
		new Vector3[]{ new Vector3(-0.1f,-0.35f) },
		new Vector3[]{ new Vector3(-1f,-1.1f), new Vector3(1f,-1.1f) },
		new Vector3[]{ new Vector3(-1f,-1.1f), new Vector3(-0.1f,-0.35f), new Vector3(1f,-1.1f) },
		new Vector3[]{ new Vector3(-1.6f,-1.1f), new Vector3(-0.7f,-0.35f), new Vector3(0.7f,-0.35f), new Vector3(1.6f,-1.1f) }
	};

	private PlayerStatus _playerSts;
	
	/// <summary>
	/// Changes only the in-memory status; the user data store is not written here.
	/// </summary>
	public void setCanNum( int num ){

		_playerSts.can = num;

	}

	/// <summary>
	/// Parallel per-party arrays: index i is deck i+1, and element j of partyStsArray, partyArray
	/// and accessoryArray all describe the same cat.
	/// </summary>
	private ArrayList[] partyStsArray;
	private ArrayList[] partyArray;
	private ArrayList[] accessoryArray;

	public ArrayList[] PartyArray {
		get {
			return partyArray;
		}
	}


	/// <summary>
	/// Re-reads the same keys and defaults as Awake into the existing PlayerStatus via init, so
	/// components already holding playerSts see the new values.
	/// </summary>
	public void updatePlayerData(){

		_playerSts.init(	LoadDataBase<UserData>.Instance.userData.getValue<string>("player_name", null),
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
					        LoadDataBase<UserData>.Instance.userData.getValue<int>("friend_request_num", 0));
	}


	protected override void Awake(){
		
		base.Awake();

		// Built from the same keys, in the same order, that updatePlayerData passes to init; the
		// two argument lists must be kept in step.
		_playerSts = new PlayerStatus(	LoadDataBase<UserData>.Instance.userData.getValue<string>("player_name", null),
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
										LoadDataBase<UserData>.Instance.userData.getValue<int>("friend_request_num", 0));
		        

		partyStsArray = new ArrayList[PARTY_MAX];
		partyArray = new ArrayList[PARTY_MAX];
		accessoryArray = new ArrayList[PARTY_MAX];
		for(int i=0;i<PARTY_MAX;i++){

			partyStsArray[i] = new ArrayList();
			partyArray[i] = new ArrayList();
			accessoryArray[i] = new ArrayList();

			// Party index i reads "deckNo" + (i+1), so party 0 is deckNo1; a null deck leaves that
			// party empty and its room shows no cats.
			IDictionary<string , object> deck = (IDictionary<string , object>)LoadDataBase<UserCatDeckData>.Instance.deckData["deckNo"+(i+1)];
			if( deck != null )
			{
				// Orders are read as deckOrder1 to deckOrderN with N the deck's entry count, so
				// keys must be numbered contiguously from 1 with no other keys in the deck.
				for( int j = 0; j < deck.Count; j++ )
				{

					Debug.Log( (IDictionary<string , object>)deck[ "deckOrder"+(j+1) ]);
					// Wraps the order dictionary so fields can be read with typed defaults; both
					// nested skill records are checked for null before use.
					DBResult deckOrder = new DBResult( (IDictionary<string , object>)deck[ "deckOrder"+(j+1) ] , string.Empty , string.Empty , null );

					DBResult leaderSkill = deckOrder.getNestResult("leader_skill_status");
                    LeaderSkillStatus leaderSkillStatus = null;
                    if (leaderSkill != null ) {
                        // The leader skill's range type is fixed at 0 rather than read from the
                        // data.
                        leaderSkillStatus = new LeaderSkillStatus(
						leaderSkill.getValue<int>("cat_leader_skill_id", 0), 
						leaderSkill.getValue<string>("cat_leader_skill_name", null), 
						leaderSkill.getValue<string>("cat_leader_skill_comment", null), 
						(LeaderSkillTypeConst)leaderSkill.getValue<int>("cat_leader_skill_type", 0), 
						(SkillRangeTypeConst)0, 
						leaderSkill.getValue<int>("cat_leader_skill_value1", 0), 
						leaderSkill.getValue<int>("cat_leader_skill_value2", 0), 
						leaderSkill.getValue<int>("cat_leader_skill_value3", 0)
					    );
                    }
					DBResult skill = deckOrder.getNestResult("skill_status");
                    SkillStatus skillStatus = null;
                    if (skill != null) {
                        skillStatus = new SkillStatus(
						skill.getValue<int>("cat_skill_id", 0), 
						skill.getValue<string>("cat_skill_name", null), 
						skill.getValue<string>("cat_skill_comment", null), 
						(SkillTypeConst)skill.getValue<int>("cat_skill_type", 0), 
						(SkillRangeTypeConst)skill.getValue<int>("cat_skill_target_type", 0), 
						skill.getValue<int>("cat_skill_value1", 0), 
						skill.getValue<int>("cat_skill_value2", 0), 
						skill.getValue<int>("cat_skill_value3", 0), 
						skill.getValue<int>("cat_skill_cnt", 0), 
						skill.getValue<int>("cat_skill_effect_id", 0)
					    );
                    }
					
					// Missing fields take the 0 or null defaults; leaderSkillStatus and
					// skillStatus may be null when the order has no nested record.
					CatStatus catSts = new CatStatus(
						deckOrder.getValue<int>("deck_no", 0), 
						deckOrder.getValue<int>("deck_order", 0), 
						deckOrder.getValue<int>("user_cat_id", 0), 
						deckOrder.getValue<int>("cat_id", 0),
						deckOrder.getValue<int>("cat_chara_id", 0), 
						deckOrder.getValue<string>("cat_name", null), 
						deckOrder.getValue<int>("cat_lv", 0), 
						deckOrder.getValue<int>("cat_exp", 0), 
						deckOrder.getValue<int>("cat_next_exp", 0), 	
						deckOrder.getValue<int>("cat_max_hp", 0),
						deckOrder.getValue<int>("cat_hp", 0), 
						deckOrder.getValue<int>("cat_atk", 0), 
						deckOrder.getValue<int>("cat_speed", 0),
						deckOrder.getValue<int>("evo_step_num", 0),
						(ElementConst)deckOrder.getValue<int>("element", 0),
						(RarityConst)deckOrder.getValue<int>("cat_rarity", 0),
						(CatWeaponConst)deckOrder.getValue<int>("weapon_type", 0),
						(CatColorConst)deckOrder.getValue<int>("cat_color", 0),
						leaderSkillStatus,
						skillStatus,
						deckOrder.getValue<int>("cat_hp_left_time", 0),
						deckOrder.getValue<int>("nade_left_time", 0),
						deckOrder.getValue<int>("rebirth_left_time", 0),
						deckOrder.getValue<int>("cancel_value", 0),
						deckOrder.getValue<int>("cat_goro_speed", 0),
						deckOrder.getValue<int>("cat_star_type", 0),
						deckOrder.getValue<int>("combo_max", 0),
						deckOrder.getValue<string>("combo_timing", null),
	    				deckOrder.getValue<int>("combo_atk_per", 0),
	    				deckOrder.getValue<int>("def", 0),
	    				deckOrder.getValue<int>("cat_skill_disable_guard", 0),
	    				deckOrder.getValue<int>("cat_trade_disable_guard", 0),
						0
					);

					partyStsArray[i].Add(catSts);

					// Stored even when null so indices stay aligned with partyStsArray; it is
					// applied to the cat only when non-null.
					var accessory = (List<object>)deckOrder["accessory"];
					accessoryArray[i].Add( accessory );

				}

			}

			// Example: a 2-cat party at i = 1 gets (-1, 8.9) and (1, 8.9), the table offsets
			// lifted by i * 10 units.
			int count = partyStsArray[i].Count;
			for(int j=0;j<count;j++){
				(partyStsArray[i][j] as CatStatus).setPos (catPosTable[count][j]+Vector3.up*i*10f);
			}

			// Recreated here, replacing the list made at the top of the loop, then filled with one
			// spawned cat per status in slot order.
			partyArray[i]= new ArrayList();
			for(int j=0;j<count;j++){
				// The accessory goes to the CatHome on the spawned object's child "picParent", not
				// on the root.
				GameObject gameObj = CatHome.Instantiate(partyPrefab,partyStsArray[i][j] as CatStatus);
				if( accessoryArray[i][j] != null ){
					gameObj.transform.FindChild("picParent").GetComponent<CatHome>().setAccessory ( accessoryArray[i][j] as List<object> );
				}
				partyArray[i].Add(gameObj); 
			}
		}

		Instantiate (UIPrefab);

		// 背景を設定
		GameObject bg = Instantiate(bgPrefab) as GameObject;
		homeBgScript = bg.GetComponent<HomeBg> ();

		GameObject bg2 = Instantiate(bgPrefab , new Vector3(0 , 30 ,0) , Quaternion.identity) as GameObject;
		subBgScript = bg2.GetComponent<HomeBg> ();

		Instantiate (spreadPrefab, new Vector3(2.2f,1.65f), Quaternion.identity);
        
        // Event Banner
        SetupEventBanner ();
        SetupRaidPopAnimation ();
        SetupRaidInfoPanel ();

		//ねこじゃらし
		SetupNekojarasi ();
        
		// Skipped while a tutorial is showing; otherwise one information window opens for each
		// id-2 entry whose number is newer than the one saved under "info_id_2".
		if (!Tutorial.viewingFlg) {

			foreach(var data in LoadDataBase<HomeData>.Instance.infoNoDataList){
				if(data.id==2){

					string plefs = "info_id_"+data.id;
					if(data.no>PlayerPrefs.GetInt(plefs,0)){

						Instantiate (informationWindow);

					}
				}
			}
		}

		UtilSound.playVolumeBGM(BGMConst.BGM_HOME, true);

	}

    /// <summary>
    /// Runs only when event data exists: creates one manager under Panel, then one banner per event
    /// entry, registered with the manager in list order.
    /// </summary>
    private void SetupEventBanner() {
        if (LoadDataBase<HomeData>.Instance.eventData != null) {
            GameObject eventBannerManagerObj = Instantiate(eventBannerManagerPrefab) as GameObject;
            eventBannerManagerObj.transform.parent = GameObject.Find("Panel").transform;
            // Local position and scale are copied from the prefab after reparenting, because
            // setting parent keeps the world transform and would otherwise alter them.
            eventBannerManagerObj.transform.localPosition = eventBannerManagerPrefab.transform.localPosition;
            eventBannerManagerObj.transform.localScale = eventBannerManagerPrefab.transform.localScale;
            eventBannerManager = eventBannerManagerObj.GetComponent<EventBannerManager>();
            foreach (var eventData in LoadDataBase<HomeData>.Instance.eventData) {
                GameObject eventBanner = Instantiate(eventBannerPrefab) as GameObject;
                EventBanner customEventBanner = eventBanner.GetComponent<EventBanner>();
                customEventBanner.SetParam(eventData);
                eventBannerManager.AddEventBanner(customEventBanner);
            }
        }
    }

	/// <summary>
	/// Skipped when no prefab is assigned; if the spawned object has a NekojarasiMain, it is
	/// initialised from four fields of dbNekojarasiData.
	/// </summary>
	private void SetupNekojarasi(){
		
		if( nekojarasiPrefab != null ){

			GameObject gameObj = Instantiate( nekojarasiPrefab  ) as GameObject;
			gameObj.transform.parent = GameObject.Find("Panel").transform;
			gameObj.transform.localPosition = nekojarasiPrefab.transform.localPosition;
			gameObj.transform.localScale = nekojarasiPrefab.transform.localScale;

			NekojarasiMain script = gameObj.GetComponent<NekojarasiMain>() as NekojarasiMain;
			if( script != null ){
				NekojarasiData data = LoadDataBase<HomeData>.Instance.dbNekojarasiData;
				script.initNekojarasi( data.usingItem , data.endSec , data.waitSec , data.mofumofuNum );
			}


		}
	}

    /// <summary>
    /// Queues one OK popup per expiry record, showing the UTC date that many days ahead as month
    /// and day plus the record's fish count; closing a popup deletes its task so the queue can move
    /// on. Called from Update once the fade ends.
    /// </summary>
    private void SetupFishDeleteWarningDialog()
    {
        if (LoadDataBase<HomeData>.Instance.fishDeleteWarningData != null)
        {
            TaskAsset task = new TaskAsset();
            foreach (var fishDeleteWarningData in LoadDataBase<HomeData>.Instance.fishDeleteWarningData)
            {
                // Copied to locals so each queued lambda keeps this record's values rather than
                // the loop variable's.
                int leftDay = fishDeleteWarningData.day;
                int count = fishDeleteWarningData.count;

                task.add(() =>
                {
                    var dateTime = System.DateTime.UtcNow.AddDays(leftDay);
                    var deadline = dateTime.Month + "月" + dateTime.Day + "日";

                    DialogPopup.popup(confirmPopupPrefab,
                                      deadline + "に期限切れになる" + "\n" +
                                      "おさかなが" + count + "匹いるのにゃ！" + "\n" +
                                      "なくなる前に使うのにゃ！",
                                      "おさかな期限",
                                      () =>
                                      {
                                          task.delete();
                                      },
                                      null,
                                      DialogPopup.Type.OK
                                     );
                });
            }
            task.exec();
        }
    }

    /// <summary>
    /// Only when raidData's isRaidPopAnimation flag is set and user raid data exists, spawns the
    /// animation for that raid's area id under Panel with the prefab's local transform.
    /// </summary>
    private void SetupRaidPopAnimation() 
    {
        if (LoadDataBase<HomeData>.Instance.raidData.isRaidPopAnimation) {
            if (LoadDataBase<HomeData>.Instance.raidData.userRaidNPData != null) {
                int areaId = LoadDataBase<HomeData>.Instance.raidData.userRaidNPData.area_id;
                GameObject eventBannerManagerObj = RaidPopAnimation.Instantiate(raidPospAnimationPrefab,new Vector3(0f,0f),areaId);
                eventBannerManagerObj.transform.parent = GameObject.Find("Panel").transform;
                eventBannerManagerObj.transform.localPosition = raidPospAnimationPrefab.transform.localPosition;
                eventBannerManagerObj.transform.localScale = raidPospAnimationPrefab.transform.localScale;
            }
        }
    }

    /// <summary>
    /// Opens whenever user raid data exists, regardless of the animation flag.
    /// </summary>
    private void SetupRaidInfoPanel() 
    {
        if (LoadDataBase<HomeData>.Instance.raidData.userRaidNPData != null) {
            GameObject raidInfoPanelManagerObj = Instantiate(raidInfoPanelPrefab) as GameObject;
            raidInfoPanelManagerObj.transform.parent = GameObject.Find("Panel").transform;
            raidInfoPanelManagerObj.transform.localPosition = raidInfoPanelPrefab.transform.localPosition;
            raidInfoPanelManagerObj.transform.localScale = raidInfoPanelPrefab.transform.localScale;
        }
    }

	/// <summary>
	/// The first branch chains three tutorials through completion callbacks: each step runs only if
	/// the previous one finished and is still enabled, its flag is written before it opens, and the
	/// party step's flag is written and saved on close.
	/// </summary>
	void Start () {

		// チュートリアル
		if( Tutorial.getEnable( TutorialState.HOME_NADE ) ){
          
			PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString( TutorialState.HOME_NADE ) , 1);

			Tutorial.Instantiate(tutorialPrefab, TutorialState.HOME_NADE, () => {
				if( Tutorial.getEnable( TutorialState.HOME_NADE_2 ) ){

					PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString( TutorialState.HOME_NADE_2 ) , 1);

					Tutorial.Instantiate(tutorialPrefab, TutorialState.HOME_NADE_2, () => { 
						if( Tutorial.getEnable( TutorialState.HOME_PARTY ) ){
							Tutorial.Instantiate(tutorialPrefab, TutorialState.HOME_PARTY, () => {
								PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString( TutorialState.HOME_PARTY ) , 1);
								PlayerPrefs.Save();
							}, TutorialCtrlState.TUTORIAL_SHOT );
						}
					}, TutorialCtrlState.TUTORIAL_SWIPE);
				}
			},TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);

		}


		// チュートリアル
		else if( PlayerPrefs.GetInt( Tutorial.getPlayerPrefsString( TutorialState.CAT_DETAIL) ) == 1 ){

			// Reached only when the first tutorial is not enabled and the CAT_DETAIL flag is 1; at
			// most one of these four opens per visit, the first still enabled, and its flag is
			// saved when it closes.
			if( Tutorial.getEnable( TutorialState.HOME_TO_CAMERA ) ){
				Tutorial.Instantiate(tutorialPrefab, TutorialState.HOME_TO_CAMERA, () => {
					PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString( TutorialState.HOME_TO_CAMERA ) , 1);
					PlayerPrefs.Save();
				}, TutorialCtrlState.TUTORIAL_SHOT );
			}
			else if( Tutorial.getEnable( TutorialState.HOME_TO_ALBUM ) ){
				Tutorial.Instantiate(tutorialPrefab, TutorialState.HOME_TO_ALBUM, () => {
					PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString( TutorialState.HOME_TO_ALBUM ) , 1);
					PlayerPrefs.Save();
				}, TutorialCtrlState.TUTORIAL_SHOT);
			}
			else if( Tutorial.getEnable( TutorialState.HOME_TO_STORY ) ){
				Tutorial.Instantiate(tutorialPrefab, TutorialState.HOME_TO_STORY, () => {
					PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString( TutorialState.HOME_TO_STORY ) , 1);
					PlayerPrefs.Save();
				}, TutorialCtrlState.TUTORIAL_SHOT);
			}
			else if( Tutorial.getEnable( TutorialState.HOME_TO_DAIRY_MISSION ) ){
				Tutorial.Instantiate(tutorialPrefab, TutorialState.HOME_TO_DAIRY_MISSION, () => {
					PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString( TutorialState.HOME_TO_DAIRY_MISSION ) , 1);
					PlayerPrefs.Save();
				}, TutorialCtrlState.TUTORIAL_SHOT);
			}

		}
		
		//先頭にいるネコを鳴かせる
		if( partyStsArray[partyNo].Count > 0 && partyStsArray[partyNo][0] != null  ){
			// Voices the current room's first cat, using its character id and evolution step.
			UtilSound.playVolumeVoice( VoiceConst.VOICE_HOME , (partyStsArray[partyNo][0] as CatStatus).charaID, (partyStsArray[partyNo][0] as CatStatus).evolutionStep, false, 0 );
		}

		//誕生日があるネコの場合、誕生日ポップアップ表示する
		System.DateTime dt = System.DateTime.Now;
		// Local date as yyyy/MM/dd; when it equals the string stored under
		// BirthdayPopup.PREFS_NAME, no birthday popups are queued.
		string date_now = dt.ToString("yyyy/MM/dd");
        TaskAsset task = new TaskAsset();
		if( LoadDataBase<HomeData>.Instance.birthDayCatID != null && PlayerPrefs.GetString(BirthdayPopup.PREFS_NAME, string.Empty) != date_now ) {
           
            for ( int i = 0; i < LoadDataBase<HomeData>.Instance.birthDayCatID.Count; i++ ) {
                // Empty ids and ids that parse to 0 are skipped; birthDayCatName shares its index
                // with birthDayCatID.
                if (LoadDataBase<HomeData>.Instance.birthDayCatID[i] != string.Empty && int.Parse(LoadDataBase<HomeData>.Instance.birthDayCatID[i]) != 0) {
                    int catID = int.Parse( LoadDataBase<HomeData>.Instance.birthDayCatID[i]);
                    string message = "今日は" + LoadDataBase<HomeData>.Instance.birthDayCatName[i] + "の誕生日！";

                    // Each popup deletes its task on close so the queue can move to the next
                    // birthday.
                    task.add(() =>BirthdayPopup.popup(catID, this.birthDayPrefab, "HappyBirthDay!!", message, () => task.delete(), null, BirthdayPopup.Type.OK));
                }
            }
		}

        task.exec();
	}

	void Update () {

		// Layout happens once on the first frame; roomMove(0) keeps the stored party index and
		// applies positions, active flags and backgrounds.
		if( !initFlg ){
			roomMove(0);
			initFlg = true;
		}

		switch(state){
		case HomeState.FadeIn:
			// Hit detection stays off while NowLoading fades; when the fade ends it is enabled,
			// fish warnings are queued and the state leaves FadeIn, so this case runs only until
			// then.
			if( !NowLoading.IsFade ){
				Util.setHitEnable(true);
                SetupFishDeleteWarningDialog();
				state = HomeState.Update;
			}else{
				Util.setHitEnable(false);
			}
			break;
		}
	
	}

	/// <summary>
	/// Steps the party by addNum, then moves all rooms so the current one sits at the origin. Any
	/// result at or above roomMaxNum resets to 0 and any negative one to roomMaxNum - 1, rather
	/// than wrapping by remainder: with roomMaxNum 3, 2 + 1 gives 0 and 0 - 1 gives 2.
	/// </summary>
	public void roomMove(int addNum){

		Vector3 addMove = Vector3.zero;

		_partyNo += addNum;

		if(_partyNo>=_playerSts.roomMaxNum){
			_partyNo=0;
		}else if(_partyNo<0){
			_partyNo= _playerSts.roomMaxNum-1;
		}

		// Rooms sit i * 10 units up; subtracting _partyNo * 10 brings the current room to offset
		// 0, e.g. party 2 moves room 0 to -20 and room 2 to 0.
		addMove = -_partyNo*Vector3.up*10f;

		for(int i=0;i<PARTY_MAX;i++){

			bool active = false;
			// Only the current room's cats get heal timers and activity switched on; cats in every
			// other room are switched off.
			if( i == _partyNo ){
				active = true;
			}

			int count = (partyArray[i] as ArrayList).Count;
			for(int j=0;j<count;j++){
				(partyArray[i][j] as GameObject).transform.position = catPosTable[count][j]+(Vector3.up*i*10f)+addMove;
				(partyArray[i][j] as GameObject).transform.FindChild("picParent").GetComponent<CatHome>().setHealTimeActive( active );
				(partyArray[i][j] as GameObject).transform.FindChild("picParent").GetComponent<CatHome>().setActiveFlg( active );
			}
		}

		// Background index equals party index, so HomeBg must have loaded at least _partyNo + 1
		// sprites.
		homeBgScript.setBg(_partyNo);
		subBgScript.setBg(_partyNo);
	}

	/// <summary>
	/// Plays the CatHome toy animation on each cat in the current room only.
	/// </summary>
	public void setCatNekoJarashiEffect(){

		foreach( GameObject gameObj in partyArray[_partyNo] as ArrayList ){
			
			gameObj.transform.FindChild("picParent").GetComponent<CatHome>().setAnimeNekojarashi();

		}

	}

	/// <summary>
	/// Same as above with the other animation, limited to the current room's cats.
	/// </summary>
	public void setCatMohuJarashiEffect(){
		
		foreach( GameObject gameObj in partyArray[_partyNo] as ArrayList ){
			
			gameObj.transform.FindChild("picParent").GetComponent<CatHome>().setAnimeMohujarashi();
			
		}

	}

	private enum HomeState {
		FadeIn,
		Update,
		FadeOut,
	}

}
