/*
 * Builds the scene that shows a friend's home. Awake reads the player fields and up to PARTY_MAX
 * decks from FriendHomeData. For each deck slot it creates a CatStatus and an instantiated cat
 * object, then spawns two backgrounds. The parties are stacked 10 units apart on the y axis.
 * roomMove shifts every cat so that the selected party sits at its base position, activates only
 * that party's cats and updates both backgrounds. Update calls roomMove(0) once on the first
 * frame, then enables hit detection when the loading fade ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// フレンドホームメイン.
/// </summary>
public class FriendHomeMain : SceneBase {

	/// <summary>
	/// Instantiated by CatFriendHome.Instantiate for each deck slot. The result must have a
	/// "picParent" child with a CatFriendHome component, because Awake and roomMove look it up
	/// there.
	/// </summary>
	public GameObject partyPrefab;
	public GameObject bgPrefab;
	public GameObject UIPrefab;

    /// <summary>
    /// パーティーナンバー.
    /// </summary>
    private static int _partyNo = 0;

    /// <summary>
    /// 背景スクリプト.
    /// </summary>
    private FriendHomeBg homeBgScript;
    /// <summary>
    /// Second background created at y=30. It receives the same setBg call as the main one on every
    /// room change.
    /// </summary>
    private FriendHomeBg subBgScript;

	/// <summary>
	/// Guards the one-time roomMove(0) in the first Update, so the initial layout and active flags
	/// are applied after Awake and Start have run.
	/// </summary>
	bool initFlg = false;

    /// <summary>
    /// 部屋最大数.
    /// </summary>
    public static int PARTY_MAX = 4;

    /// <summary>
    /// 部屋ナンバー取得.
    /// </summary>
    public int partyNo{get{return _partyNo;}}

    /// <summary>
    /// プレイヤーステータス.
    /// </summary>
    PlayerStatus _playerSts;
    public PlayerStatus playerSts{get{return _playerSts;}}

    /// <summary>
    /// お願いのタマゴ数セット.
    /// </summary>
    public void setCanNum(int num)
    {
        // Overwrites the count on the status built in Awake; before Awake _playerSts is null and
        // this throws.
        _playerSts.can = num;
    }

    /// <summary>
    /// Holds the CatStatus objects per party, indexed 0 to PARTY_MAX-1. Within a party they are in
    /// deck order. Every slot gets a list in Awake, even when its deck is missing.
    /// </summary>
    ArrayList[] partyStsArray = new ArrayList[PARTY_MAX];

    /// <summary>
    /// Holds the cat GameObjects, parallel to partyStsArray: same party index, same position in the
    /// list.
    /// </summary>
    ArrayList[] partyArray = new ArrayList[PARTY_MAX];

    /// <summary>
    /// Holds each cat's accessory list at the same indices as partyStsArray; an entry can be null.
    /// </summary>
    ArrayList[] accessoryArray = new ArrayList[PARTY_MAX];
    /// <summary>
    /// 配置テーブル.
    /// </summary>
	Vector3[][] catPosTable = new Vector3[][]{
		new Vector3[]{new Vector3(0,0,0)},
		new Vector3[]{new Vector3(-0.1f,-0.35f,0)},
		new Vector3[]{new Vector3(-1,-1.1f,0), new Vector3(1,-1.1f,0)},
		new Vector3[]{new Vector3(-1,-1.1f,0), new Vector3(-0.1f,-0.35f,0), new Vector3(1,-1.1f,0)},
		new Vector3[]{new Vector3(-1.6f,-1.1f,0), new Vector3(-0.7f,-0.35f,0), new Vector3(0.7f,-0.35f,0), new Vector3(1.6f,-1.1f,0)},
	};

    #region UI用情報
    /// <summary>
    /// Returns the same array object, so callers see and can change the live lists.
    /// </summary>
    public ArrayList[] PartyArray { get { return partyArray; } }
    #endregion
    
    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // A static field keeps its value across scene loads, so each new scene starts again at
        // party 0.
        _partyNo = 0;

        // Arguments are positional, so their order must match the PlayerStatus constructor's
        // parameters.
        _playerSts = new PlayerStatus(
            LoadDataBase<FriendHomeData>.Instance.userData.getValue<string>("player_name"),
            LoadDataBase<FriendHomeData>.Instance.userData.getValue<int>("player_lv"),
            LoadDataBase<FriendHomeData>.Instance.userData.getValue<int>("player_max_exp"),
            LoadDataBase<FriendHomeData>.Instance.userData.getValue<int>("player_min_exp"),
            LoadDataBase<FriendHomeData>.Instance.userData.getValue<int>("player_exp"),
            LoadDataBase<FriendHomeData>.Instance.userData.getValue<int>("bell"),
            LoadDataBase<FriendHomeData>.Instance.userData.getValue<int>("bell_gold"),
            LoadDataBase<FriendHomeData>.Instance.userData.getValue<int>("fish"),
            LoadDataBase<FriendHomeData>.Instance.userData.getValue<int>("can"),
            LoadDataBase<FriendHomeData>.Instance.userData.getValue<int>("room_max"),
            LoadDataBase<FriendHomeData>.Instance.userData.getValue<int>("present_num"),
            LoadDataBase<FriendHomeData>.Instance.userData.getValue<int>("notice_num"),
            LoadDataBase<FriendHomeData>.Instance.userData.getValue<int>("mission_item_num"),
            LoadDataBase<FriendHomeData>.Instance.userData.getValue<int>("friend_request_num"));

		// Runs for every possible party, not just room_max, so every array slot is non-null for
		// later indexing.
		for(int i = 0; i < PARTY_MAX; ++i){

            partyStsArray[i] = new ArrayList();
            partyArray[i] = new ArrayList();

            accessoryArray[i] = new ArrayList();

            // Deck keys are 1-based: party 0 reads "deckNo1". A missing or null entry leaves the
            // party empty.
            IDictionary<string, object> deckObj = (IDictionary<string, object>)(LoadDataBase<FriendHomeData>.Instance.deckData["deckNo" + (i+1).ToString()]);
			if(deckObj != null){
                // Takes the entry count as the number of cats and reads "deckOrder1" to
                // "deckOrderN", so the keys must be numbered with no gaps.
                for(int num = 0; num < deckObj.Count; ++num){
                    Debug.Log(deckObj["deckOrder" + (num + 1).ToString()]);

                    DBResult deckResult = new DBResult((IDictionary<string, object>)deckObj["deckOrder" + (num+1).ToString()]);

                    // リーダースキル
                    DBResult leaderSkillStatus = deckResult.getNestResult("leader_skill_status");
                    // Stays null when the deck entry has no nested leader skill; CatStatus then
                    // receives null.
                    LeaderSkillStatus leaderSkill = null;
                    if(leaderSkillStatus != null){
                        // The range type is fixed to NORMAL here, while the regular skill reads
                        // its range from "cat_skill_target_type".
                        leaderSkill = new LeaderSkillStatus(
                            leaderSkillStatus.getValue<int>("cat_leader_skill_id"),
                            leaderSkillStatus.getValue<string>("cat_leader_skill_name"),
                            leaderSkillStatus.getValue<string>("cat_leader_skill_comment"),
                            (LeaderSkillTypeConst)System.Convert.ToInt32(leaderSkillStatus.getValue<int>("cat_leader_skill_type")),
                            SkillRangeTypeConst.NORMAL,
                            leaderSkillStatus.getValue<int>("cat_leader_skill_value1"),
                            leaderSkillStatus.getValue<int>("cat_leader_skill_value2"),
                            leaderSkillStatus.getValue<int>("cat_leader_skill_value3"));
                    }

                    // スキル
                    DBResult skillStatus = deckResult.getNestResult("skill_status");
                    // Stays null when no nested skill exists; CatStatus then receives null.
                    SkillStatus skill = null;
                    if(skillStatus != null){
                        skill = new SkillStatus(
                            skillStatus.getValue<int>("cat_skill_id"),
                            skillStatus.getValue<string>("cat_skill_name"),
                            skillStatus.getValue<string>("cat_skill_comment"),
                            (SkillTypeConst)System.Convert.ToInt32(skillStatus.getValue<int>("cat_skill_type")),
                            (SkillRangeTypeConst)System.Convert.ToInt32(skillStatus.getValue<int>("cat_skill_target_type")),
                            skillStatus.getValue<int>("cat_skill_value1"),
                            skillStatus.getValue<int>("cat_skill_value2"),
                            skillStatus.getValue<int>("cat_skill_value3"),
                            skillStatus.getValue<int>("cat_skill_cnt"),
                            skillStatus.getValue<int>("cat_skill_effect_id"));
                    }

                    CatStatus catStatus = new CatStatus(
                        deckResult.getValue<int>("deck_no"),
                        deckResult.getValue<int>("deck_order"),
                        deckResult.getValue<int>("user_cat_id"),
                        deckResult.getValue<int>("cat_id"),
                        deckResult.getValue<int>("cat_chara_id"),
                        deckResult.getValue<string>("cat_name"),
                        deckResult.getValue<int>("cat_lv"),
                        deckResult.getValue<int>("cat_exp"),
                        deckResult.getValue<int>("cat_next_exp"),
                        deckResult.getValue<int>("cat_max_hp"),
                        deckResult.getValue<int>("cat_hp"),
                        deckResult.getValue<int>("cat_atk"),
                        deckResult.getValue<int>("cat_speed"),
                        deckResult.getValue<int>("evo_step_num"),
                        (ElementConst)deckResult.getValue<int>("element"), 
                        (RarityConst)deckResult.getValue<int>("cat_rarity"), 
                        (CatWeaponConst)deckResult.getValue<int>("weapon_type"),
                        (CatColorConst)deckResult.getValue<int>("cat_color"),
                        leaderSkill,
                        skill,
                        deckResult.getValue<int>("cat_hp_left_time"),
                        deckResult.getValue<int>("nade_left_time"),
                        deckResult.getValue<int>("rebirth_left_time"),
                        deckResult.getValue<int>("cancel_value"),
                        deckResult.getValue<int>("cat_goro_speed"),
                        deckResult.getValue<int>("cat_star_type"),
                        deckResult.getValue<int>("combo_max"),
                        deckResult.getValue<string>("combo_timing"),
                        deckResult.getValue<int>("combo_atk_per"),
                        deckResult.getValue<int>("def"),
                        deckResult.getValue<int>("cat_skill_disable_guard"),
                        deckResult.getValue<int>("cat_trade_disable_guard"), 0);
                    // Appended in deck order, so list index c matches "deckOrder(c+1)".
                    partyStsArray[i].Add(catStatus);

                    // The cast passes a null value through, and the null is stored; the
                    // instantiation loop checks for it.
                    List<object> accessObj = (List<object>)deckResult["accessory"];
                    accessoryArray[i].Add(accessObj);
                }
			}
            // catPosTable is indexed first by how many cats the party has, then by slot, and its
            // rows cover 0 to 4 cats. Example: party 2 with 3 cats puts slot 1 at (-0.1,-0.35,0)
            // plus (0,20,0), which gives (-0.1,19.65,0).
            int num2 = partyStsArray[i].Count;
			for(int c = 0; c < num2; ++c){
                ((CatStatus)partyStsArray[i][c]).setPos(catPosTable[num2][c] + Vector3.up * i * 10);
			}

            // Replaces the list created at the top of the loop with a fresh empty one before
            // filling it with GameObjects.
            partyArray[i] = new ArrayList();
            for (int c = 0; c < num2; ++c)
            {
                GameObject party = CatFriendHome.Instantiate(partyPrefab, (CatStatus)partyStsArray[i][c]);
                // Cats without an accessory list keep their default look.
                if (accessoryArray[i][c] != null)
                {
                    party.transform.FindChild("picParent").GetComponent<CatFriendHome>().setAccessory((List<object>)accessoryArray[i][c]);
                }
                partyArray[i].Add(party);
            }
		}
        // The main background uses the prefab's default position; the sub background is placed 30
        // units up.
        GameObject bg = (GameObject)Instantiate(bgPrefab);
		homeBgScript = bg.GetComponent<FriendHomeBg>();

		GameObject subBg = (GameObject)Instantiate(bgPrefab,new Vector3(0,30,0),Quaternion.identity);
        subBgScript = subBg.GetComponent<FriendHomeBg>();
    }
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		Instantiate(UIPrefab);

        // Plays the home voice for the first cat of the current party (party 0 after Awake), but
        // only if that party has a cat.
        if (partyStsArray[_partyNo].Count > 0 && partyStsArray[_partyNo][0] != null)
		    UtilSound.playVolumeVoice(VoiceConst.VOICE_HOME, ((CatStatus)partyStsArray[_partyNo][0]).charaID, ((CatStatus)partyStsArray[_partyNo][0]).evolutionStep);
	}

    #region ステータス
    /// <summary>
    /// Only FadeIn has a branch in Update; once the state becomes Update, nothing further happens
    /// there.
    /// </summary>
    HomeState state = HomeState.FadeIn;
    enum HomeState
    {
        FadeIn,
        Update,
        FadeOut,
    }
    #endregion


	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		if(!initFlg){
			initFlg = true;
			roomMove(0);
		}


		switch(state)
		{
		case HomeState.FadeIn:
			// While the loading fade runs, hits stay disabled on every frame. The first frame
			// after it ends enables them and leaves FadeIn for good.
			if(!NowLoading.IsFade)
			{
				Util.setHitEnable(true);
				state = HomeState.Update;
			}else{
				Util.setHitEnable(false);
			}
			break;
		}
    }

    /// <summary>
    /// 他者の部屋を移動.
    /// </summary>
    /// <param name="addNum">Add number.</param>
    public void roomMove(int addNum)
    { 
        Vector3 move = Vector3.zero;
        // Wraps one step past either end. Example: with roomMaxNum 3, 2+1 gives 3, which wraps to
        // 0; 0-1 gives -1, which wraps to 2. roomMove(0) leaves the index unchanged.
        _partyNo += addNum;

        //端っこまでいったらループさせる.
        if (_partyNo >= _playerSts.roomMaxNum)
        {
            _partyNo = 0;
        }
        else if (_partyNo < 0)
        {
            _partyNo = _playerSts.roomMaxNum - 1;
        }

        //ナンバー間の移動地を算出.
        move = -_partyNo * Vector3.up * 10;
		// Each cat is placed at its table position plus i*10 up plus move. Example: _partyNo 1
		// gives move (0,-10,0), so party 1 sits at its base, party 0 is 10 below and party 2 is 10
		// above.
		for(int i = 0; i < PARTY_MAX; ++i){
			bool changeBg = false;
	        //移動.
			if(i==_partyNo){
				changeBg = true;
			}
			// Only the selected party's cats get true; all other parties' cats are set inactive.
			for(int j = 0; j < partyArray[i].Count; ++j){
				((GameObject)partyArray[i][j]).transform.position = catPosTable[partyArray[i].Count][j] + Vector3.up * i * 10 + move;
				((GameObject)partyArray[i][j]).transform.FindChild("picParent").GetComponent<CatFriendHome>().setActiveFlg(changeBg);
			}
		}

		// Both backgrounds are set to the new party number.
		homeBgScript.setBg(_partyNo);
		subBgScript.setBg(_partyNo);
    }
}
