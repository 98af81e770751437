/*
 * Shows the team confirmation window before a raid battle. It lays out four member panels for the
 * selected deck and slides in a support friend panel. On OK it either blocks departure with a
 * dialog or starts the raid battle. Awake collects the CatHome components of the home parties so
 * that getDeckCat can replace each member's stored HP with the live value. Init must run after
 * instantiation: it stores the raid data, counts decks, builds the leader skill list and child
 * widgets, then shows deck 1 via SetDeckCat, whose hpZeroFlg and noCatFlg the OK callback later
 * reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class RaidMemberWindow : MonoBehaviour {

  private UserRaidAppearData userRaidAppearData;
  /// <summary>
  /// Raid cost from Init; MoveBattleScene only checks whether it is above 1.
  /// </summary>
  private int cost;
  private storyMain.USER_FRIEND userFriend;
  /// <summary>
  /// Deck currently shown, starting at 1; SetDeckCat updates it and the OK callback sends it to the
  /// battle.
  /// </summary>
  private int deckNo;

  //登場にゃんこ確認

  //prefab
  public GameObject confirmPopupPrefab;

  public GameObject storyBackButtonPrefab;
  public GameObject storyOkButtonPrefab;
  public GameObject SkillInfoPrefab;
  public GameObject ConfirmTeamMemberTablePrefab;
  public GameObject ConfirmTeamMemberPanelPrefab;
  public GameObject SupportFriendInfoPrefab;
  public GameObject DeckSelectInterfacePrefab;

  private GameObjectTable compoTeamMemberTable;
  private SkillInfo compoSkillInfo;
  private StoryOkButton compoOkButton;
  private SupportFriendInfo compoSupportFriendInfo;
  private DeckSelectInterface compoDeckSelectInterface;
  private StoryBackButton compoBackButton;

  /// <summary>
  /// True when any cat in the shown deck has 0 HP; the OK callback then refuses to depart.
  /// </summary>
  private bool hpZeroFlg;
  /// <summary>
  /// True only when all four slots of the shown deck are empty; the OK button stays hidden after
  /// the tweens.
  /// </summary>
  private bool noCatFlg;


  /// <summary>
  /// Filled once in Awake; getDeckCat reads live HP from here by deck number and order.
  /// </summary>
  private List<CatHome> catHomeList = new List<CatHome>();
  /// <summary>
  /// Leader skills of every deck member that has leader_skill_status, gathered across all decks, so
  /// the same skill can appear more than once.
  /// </summary>
  private List<DeckEditDB.DATA_CAT_LEADER_SKILL> dataCatLeaderSkillList;
  /// <summary>
  /// May be null, in which case the friend panel shows fallback text.
  /// </summary>
  private DeckEditDB.DATA_CAT_LEADER_SKILL friendLeaderSkill;

  private HomeMain homeMain;

  //tween関連
  private readonly float tweenTime = 0.3f;

  #region Callback repeater
  /// <summary>
  /// Empty delegates let Open and Close invoke these without null checks.
  /// </summary>
  public Action OnOpen = delegate { };
  public Action OnClose = delegate { };
  #endregion

  void Awake () {
    //ホームには必ずあるので
    homeMain = GameObject.Find ("homeMain").GetComponent<HomeMain> ();
    // Each party entry is cast to GameObject, and the CatHome is taken from it or its children.
    foreach (ArrayList party in homeMain.PartyArray) {
      foreach (object cat in party) {
        catHomeList.Add (((GameObject)cat).GetComponentInChildren<CatHome> ());
      }
    }
  }

  public void Init (int cost, UserRaidAppearData userRaidAppearData, storyMain.USER_FRIEND userFriend, DeckEditDB.DATA_CAT_LEADER_SKILL friendLeaderSkill) {

    this.cost = cost;
    this.userRaidAppearData = userRaidAppearData;
    this.userFriend = userFriend;
    this.friendLeaderSkill = friendLeaderSkill;


    // The first deck is always shown first; deckMax is counted below.
    deckNo = 1;
    int deckMax = 0;


    dataCatLeaderSkillList = new List<DeckEditDB.DATA_CAT_LEADER_SKILL> ();
    // Reads up to four decks, deckNo1 to deckNo4, stopping at the first null entry, so deckMax
    // counts consecutive decks from 1: decks 1 and 2 present with 3 null gives deckMax 2.
    for (int i = 0; i < 4; i++) {
      IDictionary<string, object> dict = (IDictionary<string, object>)LoadDataBase<UserCatDeckData>.Instance.deckData["deckNo" + (i + 1)];
      if (dict == null) {
        break;
      }

      //デッキ内の猫の数だけ
      for (int j = 0; j < dict.Count; j++) {
        // The member loop assumes keys deckOrder1 to deckOrderN, where N is the deck entry's
        // count.
        DBResult deckDataCat = new DBResult ((IDictionary<string, object>)dict["deckOrder" + (j + 1)]);
        DBResult leaderSkillStatus = deckDataCat.getNestResult ("leader_skill_status");
        // Members without leader_skill_status add nothing to the list.
        if (leaderSkillStatus != null) {
          Dictionary<string, object> catLeaderSkillStatus = new Dictionary<string, object> ();
          // Missing fields fall back to 0 for numbers and null for text.
          catLeaderSkillStatus.Add ("cat_leader_skill_id", leaderSkillStatus.getValue<int> ("cat_leader_skill_id", 0));
          catLeaderSkillStatus.Add ("cat_leader_skill_name", leaderSkillStatus.getValue<string> ("cat_leader_skill_name", null));
          catLeaderSkillStatus.Add ("cat_leader_skill_comment", leaderSkillStatus.getValue<string> ("cat_leader_skill_comment", null));
          catLeaderSkillStatus.Add ("cat_leader_skill_type", leaderSkillStatus.getValue<int> ("cat_leader_skill_type", 0));
          catLeaderSkillStatus.Add ("cat_leader_skill_target_type", leaderSkillStatus.getValue<int> ("cat_leader_skill_target_type", 0));
          catLeaderSkillStatus.Add ("cat_leader_skill_value1", leaderSkillStatus.getValue<int> ("cat_leader_skill_value1", 0));
          catLeaderSkillStatus.Add ("cat_leader_skill_value2", leaderSkillStatus.getValue<int> ("cat_leader_skill_value2", 0));
          catLeaderSkillStatus.Add ("cat_leader_skill_value3", leaderSkillStatus.getValue<int> ("cat_leader_skill_value3", 0));
          DeckEditDB.DATA_CAT_LEADER_SKILL dataCatLeaderSkill = new DeckEditDB.DATA_CAT_LEADER_SKILL (catLeaderSkillStatus);
          dataCatLeaderSkillList.Add (dataCatLeaderSkill);
        }
      }

      deckMax++;
    }

    //説明文
    var skillInfo = Instantiate (SkillInfoPrefab) as GameObject;
    skillInfo.transform.parent = this.gameObject.transform;
    skillInfo.transform.localPosition = SkillInfoPrefab.transform.localPosition;
    skillInfo.transform.localScale = SkillInfoPrefab.transform.localScale;
    compoSkillInfo = skillInfo.GetComponent<SkillInfo> ();

    //フレンド情報
    var supportFriendInfo = Instantiate (SupportFriendInfoPrefab) as GameObject;
    supportFriendInfo.transform.parent = this.gameObject.transform;
    supportFriendInfo.transform.localPosition = SupportFriendInfoPrefab.transform.localPosition;
    supportFriendInfo.transform.localScale = SupportFriendInfoPrefab.transform.localScale;
    compoSupportFriendInfo = supportFriendInfo.GetComponent<SupportFriendInfo> ();

    //変更ボタン
    var deckArrow = Instantiate (DeckSelectInterfacePrefab) as GameObject;
    deckArrow.transform.parent = this.gameObject.transform;
    deckArrow.transform.localPosition = DeckSelectInterfacePrefab.transform.localPosition;
    deckArrow.transform.localScale = DeckSelectInterfacePrefab.transform.localScale;
    compoDeckSelectInterface = deckArrow.GetComponent<DeckSelectInterface> ();
    // The selector covers decks 1 to deckMax and calls SetDeckCat whenever the user changes deck.
    compoDeckSelectInterface.init (deckNo, deckMax, new DeckSelectInterface.CallBackFunctionDeckSelect (SetDeckCat));

    //戻るボタン
    var storyBackButton = Instantiate (storyBackButtonPrefab) as GameObject;
    storyBackButton.transform.parent = this.gameObject.transform;
    storyBackButton.transform.localPosition = storyBackButtonPrefab.transform.localPosition;
    storyBackButton.transform.localScale = storyBackButtonPrefab.transform.localScale;
    compoBackButton = storyBackButton.GetComponent<StoryBackButton> ();
    // The back button starts hidden with no action; SetBackButtonMode_Confirme assigns one, and
    // the end of SetDeckCat's tween shows it.
    compoBackButton.CB_ACTION = null;
    compoBackButton.SHOW = false;

    //イベント周決定OKボタン
    var storyOkButton = Instantiate (storyOkButtonPrefab) as GameObject;
    storyOkButton.transform.parent = this.gameObject.transform;
    storyOkButton.transform.localPosition = storyOkButtonPrefab.transform.localPosition;
    storyOkButton.transform.localScale = storyOkButtonPrefab.transform.localScale;
    compoOkButton = storyOkButton.GetComponent<StoryOkButton> ();

    //初めに出るコールバック
    compoOkButton.CB_ACTION = delegate (GameObject gameObject) {

      if (hpZeroFlg) {
        //HP0確認
        compoOkButton.SHOW = false;
        compoDeckSelectInterface.SHOW = false;
        compoBackButton.SHOW = false;
        compoOkButton.TOUCH_ENABLE = false;
        DialogPopup.popup (confirmPopupPrefab, "HP0のにゃんこはつれていけないにゃ。パーティを編成するかにゃ？",
          "確認",
          delegate () {
            LoadDataBase<UserCatDeckData>.Instance.deckEditInit (null);
          },
          delegate () {
            compoOkButton.SHOW = true;
            compoDeckSelectInterface.SHOW = true;
            compoBackButton.SHOW = true;
            compoOkButton.TOUCH_ENABLE = true;
          }, DialogPopup.Type.IIE_HAI);
      } else if (LoadDataBase<UserData>.Instance.userData.getValue<int> ("user_cat_num", 0) >= LoadDataBase<UserData>.Instance.userData.getValue<int> ("cat_max", 0)) {
        //にゃんこがいっぱい
        compoOkButton.SHOW = false;
        compoDeckSelectInterface.SHOW = false;
        compoBackButton.SHOW = false;
        compoOkButton.TOUCH_ENABLE = false;
        DialogPopup.popup (confirmPopupPrefab, "にゃんこの所持数がいっぱいなので出発できないにゃ。お別れするかにゃ？",
          "確認",
          delegate () {
            // One delegate opens the cat list, the other restores the hidden controls.
            LoadDataBase<UserCatDeckData>.Instance.catListInit (null);
          },
          delegate () {
            compoOkButton.SHOW = true;
            compoDeckSelectInterface.SHOW = true;
            compoBackButton.SHOW = true;
            compoOkButton.TOUCH_ENABLE = true;
          }, DialogPopup.Type.IIE_HAI);
      } else {
        //出陣
        compoOkButton.TOUCH_ENABLE = false;
        // Earlier battle data is cleared before the raid battle is set up.
        LoadDataBase<BattleData>.Instance.deleteData ();
        // A friend id of 0 is sent when there is no support friend.
        MoveBattleScene (deckNo, userRaidAppearData.stage_id, cost,userRaidAppearData.user_id, userFriend == null ? 0 : userFriend.user_id);
      }

    };

    // Must come after every widget above is created, because SetDeckCat uses the skill info, OK
    // button, selector and friend panel.
    SetDeckCat (deckNo);
    SetBackButtonMode_Confirme ();


  }

  //------------------------------表示更新-----------------------------------

  //猫切り替え(デッキ切り替え)
  private void SetDeckCat (int deck) {
    // Rebuilds the view for one deck: the old table is destroyed and four new panels are filled.
    // The controls stay hidden until the slide-in tween ends.
    deckNo = deck;
    if (compoTeamMemberTable != null) {
      Destroy (compoTeamMemberTable.gameObject);
    }

    var prefab = Instantiate (ConfirmTeamMemberTablePrefab) as GameObject;
    compoTeamMemberTable = prefab.GetComponent<GameObjectTable> ();
    List<GameObject> catButtons = new List<GameObject> ();

    // Always four panels; empty slots get SetParam(null).
    catButtons.Add (Instantiate (ConfirmTeamMemberPanelPrefab) as GameObject);
    catButtons.Add (Instantiate (ConfirmTeamMemberPanelPrefab) as GameObject);
    catButtons.Add (Instantiate (ConfirmTeamMemberPanelPrefab) as GameObject);
    catButtons.Add (Instantiate (ConfirmTeamMemberPanelPrefab) as GameObject);


    //猫ボタン関数内初期化
    compoSkillInfo.SHOW = false;

    compoOkButton.SHOW = false;
    compoDeckSelectInterface.SHOW = false;

    // Both flags are recomputed from scratch for each deck shown.
    hpZeroFlg = false;
    noCatFlg = true;

    int lvSum = 0;
    int catNum = 0;
    for (int i = 0; i < 4; i++) {
      DeckEditDB.USER_CAT deckCat = getDeckCat (deck, i + 1);

      ConfirmTeamMemberPanel confirmTeamMemberPanel = catButtons[i].GetComponent<ConfirmTeamMemberPanel> ();
      // hpZeroFlg becomes true if any present member has 0 HP; noCatFlg stays true only while
      // every slot is empty.
      hpZeroFlg |= deckCat != null && deckCat.cat_hp == 0;
      noCatFlg  &= deckCat == null;


      if (deckCat != null) {
        catNum++;
        lvSum += deckCat.cat_lv;
      }
      confirmTeamMemberPanel.SetParam (deckCat);


      //一番上のメンバーのスキルを反映
      if (i == 0 && deckCat != null) {
        compoOkButton.SHOW = true;
        DeckEditDB.DATA_CAT_LEADER_SKILL dataCatLeaderSkill = GetDataCatLeaderSkill (deckCat.cat_leader_skill_id);
        if (dataCatLeaderSkill != null) {
          compoSkillInfo.SHOW = true;
          compoSkillInfo.SetText (dataCatLeaderSkill.cat_leader_skill_name, dataCatLeaderSkill.cat_leader_skill_comment);
        }
      }


    }

    // A 2x2 grid: slots 1 and 2 form the top row, slots 3 and 4 the bottom row.
    GameObject[,] table = { { catButtons[0], catButtons[1] }, { catButtons[2], catButtons[3] } };

    compoTeamMemberTable.InitTable (new Vector3 (-612.5f, 102.5f, 0), new Vector2 (805, -241), table);

    //フレンド情報
    var startPos = new Vector3 (2500, 0, 0);
    var goalPos = Vector3.zero;
    compoSupportFriendInfo.SHOW = true;
    // The friend panel waits off-screen at x 2500 before the table tween.
    compoSupportFriendInfo.gameObject.transform.localPosition = new Vector3 (2500, -437.5f, 0);
    // The table slides from x 2500 to 0 over tweenTime. When it finishes, either the friend panel
    // slides in or the controls appear at once.
    compoTeamMemberTable.SetTweenAnim (startPos, goalPos, tweenTime, 0.0f, delegate () {
      // The friend panel needs both a friend and at least one member.
      if (userFriend != null && catNum > 0) {
        compoSupportFriendInfo.SHOW = true;
        startPos = new Vector3 (2500, -437.5f, 0);
        goalPos = new Vector3 (-158f, -437.5f, 0);

        int lv = userFriend.cat_lv;
        // Example: member levels 10, 15 and 20 give 45/3 = 15, so a level 30 friend is shown at 15
        // with unFriendLv true.
        int memberAvgLv = catNum > 0 ? Mathf.FloorToInt ((float)lvSum / catNum) : 1;

        bool unFriendLv = false;
        if (memberAvgLv < lv) {
          unFriendLv = true;
          lv = memberAvgLv;
        }

        var name = friendLeaderSkill == null ? "なし" : friendLeaderSkill.cat_leader_skill_name;
        var content = friendLeaderSkill == null ? "フレンドの場合のみ発動します" : friendLeaderSkill.cat_leader_skill_comment;
        compoSupportFriendInfo.setParam (
          userFriend.user_id, userFriend.friend_name, userFriend.friend_player_lv,
          userFriend.cat_id, userFriend.cat_rarity, userFriend.cat_element,
          lv, userFriend.status, name, content, unFriendLv);
        compoSupportFriendInfo.SetTweenAnim (startPos, goalPos, tweenTime, 0.0f, () => {
          compoBackButton.SHOW = true;
          compoDeckSelectInterface.SHOW = true;
          // OK is shown only if the deck has at least one member.
          compoOkButton.SHOW = !noCatFlg;
        });
      } else {
        compoBackButton.SHOW = true;
        compoSupportFriendInfo.SHOW = false;
        compoDeckSelectInterface.SHOW = true;
        compoOkButton.SHOW = !noCatFlg;
      }
    });

  }


  private void SetBackButtonMode_Confirme () {
    // Back hides the controls and disables its own touch, then slides the table and any shown
    // friend panel to x 2500 before Close.
    compoBackButton.CB_ACTION = delegate (GameObject obj) {
      compoOkButton.SHOW = false;
      compoSkillInfo.SHOW = false;
      compoBackButton.TOUCH_ENABLE = false;
      compoDeckSelectInterface.SHOW = false; //無効に
      var startPos = Vector3.zero;
      var goalPos = new Vector3 (2500, 0, 0);

      if (userFriend != null) {
        // With a friend, the table tween closes the window only when the friend panel is hidden;
        // otherwise the friend tween's end calls Close.
        compoTeamMemberTable.SetTweenAnim (startPos, goalPos, tweenTime, 0.0f, () => {
          if (!compoSupportFriendInfo.SHOW) {
            Close ();
          }
        });
        if (compoSupportFriendInfo.SHOW) {
          startPos = new Vector3 (-158f, -380f, 0);
          goalPos = new Vector3 (2500, -380f, 0);
          compoSupportFriendInfo.SetTweenAnim (startPos, goalPos, tweenTime, 0.0f, () => {
            Close ();
          });
        }

      } else {
        compoTeamMemberTable.SetTweenAnim (startPos, goalPos, tweenTime, 0.0f, () => {
          Close ();
        });
      }

    };
  }

  //デッキ、オーダーからデッキリストにある猫を取得
  private DeckEditDB.USER_CAT getDeckCat (int deckNo, int order) {

    // Returns the member at a 1-based order, or null when the deck entry is null or order is
    // outside 1 to Count; the loop acts only as that range check.
    IDictionary<string, object> dict = (IDictionary<string, object>)LoadDataBase<UserCatDeckData>.Instance.deckData["deckNo" + deckNo];
    if (dict != null) {
      //デッキ内の猫の数だけ
      for (int i = 0; i < dict.Count; i++) {
        if (order == i + 1) {
          DeckEditDB.USER_CAT c = new DeckEditDB.USER_CAT (dict["deckOrder" + order]);
          //HPの上書き処理
          foreach (CatHome catHome in catHomeList) {
            if (catHome.deckNo == deckNo && catHome.deckOrder == order) {
              c.cat_hp = catHome.hp;
            }
          }
          return c;
        }
      }
    }
    return null;
  }

  private DeckEditDB.DATA_CAT_LEADER_SKILL GetDataCatLeaderSkill (int leaderSkillID) {
    // Linear search that returns the first matching id, or null when none matches.
    foreach (DeckEditDB.DATA_CAT_LEADER_SKILL _dataCatLeaderSkill in dataCatLeaderSkillList) {
      if (_dataCatLeaderSkill.cat_leader_skill_id == leaderSkillID) {
        return _dataCatLeaderSkill;
      }
    }
    return null;
  }

  //------------------------------外部インターフェイス-----------------------------------

  public void Open () {
    OnOpen ();
  }

  /// <summary>
  /// OnClose runs first. The table is destroyed on its own, since SetDeckCat does not parent it
  /// under this window.
  /// </summary>
  public void Close () {
    OnClose ();
    if (compoTeamMemberTable != null) {
      Destroy (compoTeamMemberTable.gameObject);
    }
    Destroy (gameObject);
  }

  private void MoveBattleScene (int deckNo, int stageID, int cost, int raidUserID, int friendID) {
    compoOkButton.SHOW = false;
    compoDeckSelectInterface.SHOW = false;
    compoBackButton.SHOW = false;
    // Cost 3 sends 1 to raidBattleInit, while cost 1 or 0 sends 0.
    if (cost > 1) {
      LoadDataBase<BattleData>.Instance.raidBattleInit (deckNo, stageID, 1,raidUserID,friendID);
    } else {
      LoadDataBase<BattleData>.Instance.raidBattleInit (deckNo, stageID, 0, raidUserID, friendID);
    }
  }

}
