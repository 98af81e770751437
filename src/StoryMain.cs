/*
 * Drives the story quest-selection screen as a chain of steps: tap an area on the map, pick a
 * stage, optionally pick a support friend, then confirm the deck and start battle. Each step
 * builds or rebuilds its UI objects and slides them in with tweens. Touch is re-enabled in each
 * tween's completion callback, and each step installs its own back-button action, which undoes
 * that step's slides. All game data comes from the shared LoadDataBase<StoryData> instance as raw
 * dictionary rows, which the nested DATABASE subclasses parse into typed records on each lookup.
 * The chosen area, stage and support user are kept in fields and passed to the battle loader once
 * the OK button's checks pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene controller for the steps above. Awake either asks for story data and stops, or builds the
/// scene and opens area selection.
/// </summary>
public class storyMain : SceneBase
{
    /// <summary>
    /// Prefabs instantiated by initScene and the step methods. storyMapPrefab and
    /// stageClearRewardWindowPrefab also supply the local position and scale that are copied back
    /// after reparenting.
    /// </summary>
    public GameObject sequenceTitlePrefab;
    public GameObject homeButtonPrefab;
    public GameObject storyBackButtonPrefab;
    public GameObject storyOkButtonPrefab;
    public GameObject storyMapPrefab;
    public GameObject areaNamePrefab;
    public GameObject areaInfoPrefab;
    public GameObject SkillInfoPrefab;
    public GameObject SelectStageWindowPrefab;
    public GameObject SelectStageButtonPrefab;
    public GameObject SelectFriendWindowPrefab;
    public GameObject SelectFriendButtonPrefab;
    public GameObject ConfirmTeamMemberTablePrefab;
    public GameObject ConfirmTeamMemberPanelPrefab;
    public GameObject SupportFriendInfoPrefab;
    public GameObject ScrollControlButtonPrefab;
    public GameObject DeckSelectInterfacePrefab;
    public GameObject stageClearRewardWindowPrefab;
    public GameObject rankingButtonPrefab;
    public GameObject growResourceButtonPrefab;

    /// <summary>
    /// Area id stored when a known area point is tapped, and read again inside the stage-loading
    /// callback.
    /// </summary>
    private int _selectArea;
    /// <summary>
    /// Stage id taken from the tapped stage button. CheckStageType, the confirm step and battleInit
    /// all look it up.
    /// </summary>
    private int _selectStage;
    /// <summary>
    /// User id of the chosen support friend, 0 until one is chosen. A non-zero value makes the
    /// confirm step show the friend panel and decides which window the confirm back action returns
    /// to.
    /// </summary>
    private int _selectSupportUser;

    /// <summary>
    /// Set by SetDeckCat when any deck slot holds a cat whose cat_hp is 0. The OK button checks it
    /// before anything else.
    /// </summary>
    private bool hpZeroFlg;
    /// <summary>
    /// Set by SetDeckCat, and true only when all four deck slots are empty. The OK button stays
    /// hidden while it is true.
    /// </summary>
    private bool noCatFlg;

    /// <summary>
    /// Scroll step per arrow press, counted in buttons: the stage list moves 5 and the friend list
    /// 4 per press.
    /// </summary>
    private readonly int NUM_DISP_SELECT_STAGE_BUTTON = 5;
    private readonly int NUM_DISP_SELECT_FRIEND_BUTTON = 4;
    /// <summary>
    /// Duration passed to most slide tweens. The map greying in CallBackTouchAreaPoint uses half of
    /// it, 0.15.
    /// </summary>
    private readonly float tweenTime = 0.3f;

    /// <summary>
    /// Leader skill rows for the player's cats, parsed once in initScene. The friend list below is
    /// rebuilt in the stage-loading callback each time an area is opened.
    /// </summary>
    private List<DeckEditDB.DATA_CAT_LEADER_SKILL> dbDataCatLeaderSkill;
    private List<DeckEditDB.DATA_CAT_LEADER_SKILL> dbDataFriendCatLeaderSkill;

    private storyMap compoStoryMap;
    private StoryBackButton compoBackButton;
    private homeButton compoHomeButton;
    private StoryOkButton compoOkButton;
    private SequenceTitle compoSequenceTitle;
    private AreaInfo compoAreaInfo;
    private AreaName compoAreaName;
    private SkillInfo compoSkillInfo;
    /// <summary>
    /// The stage window, friend window and team table are destroyed and replaced each time their
    /// step is entered, so these fields point at the newest instance.
    /// </summary>
    private ScrollGameObjectWindow compoSelectStageWindow;
    private ScrollGameObjectWindow compoSelectFriendWindow;
    /// <summary>
    /// Null until the first SetDeckCat call, which destroys any earlier table before building a new
    /// one.
    /// </summary>
    private GameObjectTable compoTeamMemberTable;
    private SupportFriendInfo compoSupportFriendInfo;
    private ScrollControlButton compoSelectStageScrollControlUp;
    private ScrollControlButton compoSelectStageScrollControlDown;
    private ScrollControlButton compoSelectFriendScrollControlUp;
    private ScrollControlButton compoSelectFriendScrollControlDown;
    private DeckSelectInterface compoDeckSelectInterface;
    /// <summary>
    /// Kept so setActiveTopOnlyButton can hide them while an area is open. The ranking button stays
    /// null when no ranking exists.
    /// </summary>
    private GameObject gameObjRankingButton;
    private GameObject gameObjGrowResourceButton;

    /// <summary>
    /// Linear search for the first leader-skill row with the given id, in the own-cat list or, with
    /// friend set, the friend list; returns null when none matches. The friend list is only created
    /// inside the StoryStageInit callback of CallBackTouchAreaPoint, so friend lookups rely on that
    /// callback having run.
    /// </summary>
    private DeckEditDB.DATA_CAT_LEADER_SKILL GetDataCatLeaderSkill(int leaderSkillID, bool friend = false)
    {
        if (friend == true)
        {
            foreach (DeckEditDB.DATA_CAT_LEADER_SKILL data in dbDataFriendCatLeaderSkill)
            {
                if (data.cat_leader_skill_id == leaderSkillID)
                {
                    return data;
                }
            }
        }
        else
        {
            foreach (DeckEditDB.DATA_CAT_LEADER_SKILL data in dbDataCatLeaderSkill)
            {
                if (data.cat_leader_skill_id == leaderSkillID)
                {
                    return data;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// base.Awake runs first in both cases. When area data is not loaded yet, it calls StoryInit
    /// and returns without building any UI; otherwise it builds the scene and shows area selection.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        if (LoadDataBase<StoryData>.Instance.dbDataArea == null)
        {
            LoadDataBase<StoryData>.Instance.StoryInit(0, 2);
            return;
        }

        // initScene must run before gotoSelectAreaSequence, which uses compoSequenceTitle and
        // compoStoryMap.
        initScene();
        gotoSelectAreaSequence();
    }

    /// <summary>
    /// Instantiates the persistent UI pieces once, wires the OK button's checks and the scroll
    /// arrow callbacks, hides the pieces that belong to later steps, and parses the player's leader
    /// skill rows. The stage window, friend window and team table are not created here; their own
    /// steps build them.
    /// </summary>
    private void initScene()
    {
        // ホームボタン
        GameObject homeButtonObj = Instantiate(homeButtonPrefab) as GameObject;
        this.compoHomeButton = homeButtonObj.GetComponent<homeButton>();

        // ストーリーマップ
        GameObject storyMapObj = Instantiate(storyMapPrefab) as GameObject;
        // Setting transform.parent keeps the world transform, so the prefab's local position and
        // scale are copied back afterwards to place the map relative to the object named Panel.
        storyMapObj.transform.parent = GameObject.Find("Panel").transform;
        storyMapObj.transform.localPosition = storyMapPrefab.transform.localPosition;
        storyMapObj.transform.localScale = storyMapPrefab.transform.localScale;
        this.compoStoryMap = storyMapObj.GetComponent<storyMap>();

        // シーケンスタイトル
        GameObject sequenceTitleObj = Instantiate(sequenceTitlePrefab) as GameObject;
        this.compoSequenceTitle = sequenceTitleObj.GetComponent<SequenceTitle>();

        // もどるボタン
        GameObject backButtonObj = Instantiate(storyBackButtonPrefab) as GameObject;
        this.compoBackButton = backButtonObj.GetComponent<StoryBackButton>();
        // The back button starts hidden with no action. Each step installs its own CB_ACTION
        // later.
        compoBackButton.CB_ACTION = null;
        compoBackButton.SHOW = false;

        // Okボタン
        GameObject okButtonObj = Instantiate(storyOkButtonPrefab) as GameObject;
        this.compoOkButton = okButtonObj.GetComponent<StoryOkButton>();
        // Checks run in this order, and only the first failing one opens a dialog: a cat at 0 HP,
        // then too many owned cats, then a deck that breaks the stage's type rule. Touch is turned
        // off in every branch, so a second tap cannot open another dialog or start battle twice.
        // In each dialog, one callback leaves for deck editing or the cat list and the other turns
        // the button back on.
        compoOkButton.CB_ACTION = (GameObject gameObject) =>
        {
            bool catOverflow = LoadDataBase<StoryData>.Instance.isCatCountOverflow;
            if (hpZeroFlg)
            {
                compoOkButton.TOUCH_ENABLE = false;
                DialogPopup.popup(this.confirmPopupPrefab, "HP0のにゃんこはつれていけないにゃ。パーティを編成するかにゃ？", "確認", delegate { LoadDataBase<UserCatDeckData>.Instance.deckEditInit(); }, delegate { this.compoOkButton.TOUCH_ENABLE = true; }, DialogPopup.Type.IIE_HAI);
            }
            else if (catOverflow)
            {
                compoOkButton.TOUCH_ENABLE = false;
                DialogPopup.popup(this.confirmPopupPrefab, "にゃんこの所持数がいっぱいなので出発できないにゃ。お別れするかにゃ？", "確認", delegate { LoadDataBase<UserCatDeckData>.Instance.catListInit(); }, delegate { this.compoOkButton.TOUCH_ENABLE = true; }, DialogPopup.Type.IIE_HAI);
            }
            else if(!CheckStageType())
            {
                compoOkButton.TOUCH_ENABLE = false;
                DialogPopup.popup(this.confirmPopupPrefab, "パーティが条件に合っていないにゃ。パーティを編成するかにゃ？", "確認", delegate { LoadDataBase<UserCatDeckData>.Instance.deckEditInit(); }, delegate { this.compoOkButton.TOUCH_ENABLE = true; }, DialogPopup.Type.IIE_HAI);
            }
            else
            {
                // Touch stays off here because the scene is being left for battle.
                compoOkButton.TOUCH_ENABLE = false;
                gotoNextScene();
            }
        };

        // エリア情報
        GameObject areaInfoObj = Instantiate(areaInfoPrefab) as GameObject;
        this.compoAreaInfo = areaInfoObj.GetComponent<AreaInfo>();

        // エリア名
        GameObject areaNameObj = Instantiate(areaNamePrefab) as GameObject;
        this.compoAreaName = areaNameObj.GetComponent<AreaName>();

        // スキル情報
        GameObject skillInfoObj = Instantiate(SkillInfoPrefab) as GameObject;
        this.compoSkillInfo = skillInfoObj.GetComponent<SkillInfo>();
        compoSkillInfo.SHOW = false;

        // セレクト編成チーム
        this.compoTeamMemberTable = null;

        // サポートフレンド情報
        GameObject supportFriendInfoObj = Instantiate(SupportFriendInfoPrefab) as GameObject;
        this.compoSupportFriendInfo = supportFriendInfoObj.GetComponent<SupportFriendInfo>();

        // コントロールボタン
        GameObject scrollControlButtonObj = Instantiate(ScrollControlButtonPrefab) as GameObject;
        // Four arrow buttons come from one prefab: an up/down pair for the stage list at x 3.25
        // and a pair for the friend list at x 2.75. They are placed by world position and stay
        // hidden until their window finishes sliding in.
        this.compoSelectStageScrollControlUp = scrollControlButtonObj.GetComponent<ScrollControlButton>();
        this.compoSelectStageScrollControlUp.SCROLL = ScrollControlButton.DIRECTION.UP;
        this.compoSelectStageScrollControlUp.TOUCH_ENABLE = true;
        this.compoSelectStageScrollControlUp.transform.position = new Vector3(3.25f, 0.8f, -1);
        this.compoSelectStageScrollControlUp.CB_ACTION = CallBackSelectStageScrollControlButton;
        this.compoSelectStageScrollControlUp.SHOW = false;

        GameObject scrollControlButtonObj2 = Instantiate(ScrollControlButtonPrefab) as GameObject;
        this.compoSelectStageScrollControlDown = scrollControlButtonObj2.GetComponent<ScrollControlButton>();
        this.compoSelectStageScrollControlDown.SCROLL = ScrollControlButton.DIRECTION.DOWN;
        this.compoSelectStageScrollControlDown.TOUCH_ENABLE = true;
        this.compoSelectStageScrollControlDown.transform.position = new Vector3(3.25f, -1.2f, -1);
        this.compoSelectStageScrollControlDown.CB_ACTION = CallBackSelectStageScrollControlButton;
        this.compoSelectStageScrollControlDown.SHOW = false;

        GameObject scrollControlButtonObj3 = Instantiate(ScrollControlButtonPrefab) as GameObject;
        this.compoSelectFriendScrollControlUp = scrollControlButtonObj3.GetComponent<ScrollControlButton>();
        this.compoSelectFriendScrollControlUp.SCROLL = ScrollControlButton.DIRECTION.UP;
        this.compoSelectFriendScrollControlUp.TOUCH_ENABLE = true;
        this.compoSelectFriendScrollControlUp.transform.position = new Vector3(2.75f, 0.8f, -1);
        this.compoSelectFriendScrollControlUp.CB_ACTION = CallBackSelectFriendScrollControlButton;
        this.compoSelectFriendScrollControlUp.SHOW = false;

        GameObject scrollControlButtonObj4 = Instantiate(ScrollControlButtonPrefab) as GameObject;
        this.compoSelectFriendScrollControlDown = scrollControlButtonObj4.GetComponent<ScrollControlButton>();
        this.compoSelectFriendScrollControlDown.SCROLL = ScrollControlButton.DIRECTION.DOWN;
        this.compoSelectFriendScrollControlDown.TOUCH_ENABLE = true;
        this.compoSelectFriendScrollControlDown.transform.position = new Vector3(2.75f, -1.2f, -1);
        this.compoSelectFriendScrollControlDown.CB_ACTION = CallBackSelectFriendScrollControlButton;
        this.compoSelectFriendScrollControlDown.SHOW = false;

        // デッキ選抜インターフェース
        GameObject deckSelectInterfaceObj = Instantiate(DeckSelectInterfacePrefab) as GameObject;
        this.compoDeckSelectInterface = deckSelectInterfaceObj.GetComponent<DeckSelectInterface>();
        this.compoDeckSelectInterface.SHOW = false;

        //スキルデータ
        dbDataCatLeaderSkill = new List<DeckEditDB.DATA_CAT_LEADER_SKILL>();
        if (LoadDataBase<StoryData>.Instance.dbDataCatLeaderSkill != null)
        {
            foreach (object obj in LoadDataBase<StoryData>.Instance.dbDataCatLeaderSkill)
            {
                dbDataCatLeaderSkill.Add(new DeckEditDB.DATA_CAT_LEADER_SKILL(obj));
            }
        }

        // Creates the buttons that appear only while the area map is showing.
        createTopOnlyButton();
    }

    /// <summary>
    /// Finds the row for _selectStage and applies its stage_type rule to the current deck. Only the
    /// first matching row is examined. A type not listed in the switch, or no matching row at all,
    /// counts as allowed and returns true. Example: an ELEMENT stage with stage_type_value 3 passes
    /// only if every filled slot holds an element-3 cat.
    /// </summary>
    private bool CheckStageType()
    {
        foreach (object obj in LoadDataBase<StoryData>.Instance.dbDataStage)
        {
            DATA_STAGE dataStage = new DATA_STAGE(obj);
            if (_selectStage != dataStage.stage_id)
            {
                continue;
            }

            switch ((StageTypeConst)dataStage.stage_type)
            {
                case StageTypeConst.STAGE_TYPE_NONE:
                    return true;
                case StageTypeConst.STAGE_TYPE_ELEMENT:
                    return CheckStageTypeForElement(dataStage);
                case StageTypeConst.STAGE_TYPE_WEAPON:
                    return CheckStageTypeForWeapon(dataStage);
                case StageTypeConst.STAGE_TYPE_COLOR:
                    return CheckStageTypeForColor(dataStage);
                default:
                    break;
            }
            // Reached only for an unlisted type. It ends the search, so later rows with the same
            // id are never checked.
            break;
        }
        return true;
    }

    /// <summary>
    /// Returns the cat at deck position order in the currently selected deck, or null if that slot
    /// is empty. All three stage-type checks call it with orders 1 to 4.
    /// </summary>
    private USER_CAT getDeckCatForCatColor(int order)
    {
        // 編成データ
        foreach (object obj in LoadDataBase<StoryData>.Instance.dbUserCatDeck)
        {
            USER_CAT userCat = new USER_CAT(obj);
            if (userCat.deck_order == order && userCat.deck_no == LoadDataBase<StoryData>.Instance.userSelectDeckID)
            {
                return userCat;
            }
        }
        return null;
    }

    /// <summary>
    /// Walks deck slots 1 to 4 and requires each filled slot's element to equal stage_type_value.
    /// The first empty slot ends the walk: at slot 1 it fails, later it passes, so slots after a
    /// gap are not checked. Example: slots 1 and 2 hold element-2 cats, slot 3 is empty and the
    /// value is 2, so it returns true at i = 3.
    /// </summary>
    private bool CheckStageTypeForElement(DATA_STAGE dataStage)
    {
        for (int i = 1; i <= 4; i++)
        {
            USER_CAT userCat = getDeckCatForCatColor(i);
            if (userCat == null)
            {
                // i > 1 means at least one earlier slot was filled and matched.
                return i > 1;
            }

            if (userCat.element != dataStage.stage_type_value)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Same walk as the element check, comparing weapon_type instead. An empty first slot fails,
    /// and a later empty slot ends the walk with success.
    /// </summary>
    private bool CheckStageTypeForWeapon(DATA_STAGE dataStage)
    {
        for (int i = 1; i <= 4; i++)
        {
            USER_CAT userCat = getDeckCatForCatColor(i);
            if (userCat == null)
            {
                return i > 1;
            }

            if (userCat.weapon_type != dataStage.stage_type_value)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Same walk again, comparing cat_color with stage_type_value. Example: value 4, slot 1 with
    /// color 4 and slot 2 with color 1 returns false at i = 2 without reading slots 3 and 4.
    /// </summary>
    private bool CheckStageTypeForColor(DATA_STAGE dataStage)
    {
        for (int i = 1; i <= 4; i++)
        {
            USER_CAT userCat = getDeckCatForCatColor(i);
            if (userCat == null)
            {
                return i > 1;
            }

            if (userCat.cat_color != dataStage.stage_type_value)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Turns touch back on for the OK button, the same thing the inline dialog cancel delegates in
    /// initScene do.
    /// </summary>
    private void CallBackHpZeroPopup()
    {
        compoOkButton.TOUCH_ENABLE = true;
    }

    /// <summary>
    /// Shared by both stage arrows. The pressed button's SCROLL direction picks the sign, so up
    /// moves the list by -5 buttons and down by +5. Afterwards, each arrow takes touches only while
    /// checkMoreScroll reports more content in its direction; false asks about up and true about
    /// down.
    /// </summary>
    private void CallBackSelectStageScrollControlButton(GameObject obj)
    {
        ScrollControlButton compo = obj.GetComponent<ScrollControlButton>();

        if (compo.SCROLL == ScrollControlButton.DIRECTION.UP)
        {
            compoSelectStageWindow.ScrollControl(-NUM_DISP_SELECT_STAGE_BUTTON);
        }
        if (compo.SCROLL == ScrollControlButton.DIRECTION.DOWN)
        {
            compoSelectStageWindow.ScrollControl(NUM_DISP_SELECT_STAGE_BUTTON);
        }

        compoSelectStageScrollControlUp.TOUCH_ENABLE = compoSelectStageWindow.checkMoreScroll(false);
        compoSelectStageScrollControlDown.TOUCH_ENABLE = compoSelectStageWindow.checkMoreScroll(true);
    }

    /// <summary>
    /// Friend-list version of the stage arrow logic, with a step of 4 buttons.
    /// </summary>
    private void CallBackSelectFriendScrollControlButton(GameObject obj)
    {
        ScrollControlButton compo = obj.GetComponent<ScrollControlButton>();

        if (compo.SCROLL == ScrollControlButton.DIRECTION.UP)
        {
            compoSelectFriendWindow.ScrollControl(-NUM_DISP_SELECT_FRIEND_BUTTON);
        }
        if (compo.SCROLL == ScrollControlButton.DIRECTION.DOWN)
        {
            compoSelectFriendWindow.ScrollControl(NUM_DISP_SELECT_FRIEND_BUTTON);
        }

        compoSelectFriendScrollControlUp.TOUCH_ENABLE = compoSelectFriendWindow.checkMoreScroll(false);
        compoSelectFriendScrollControlDown.TOUCH_ENABLE = compoSelectFriendWindow.checkMoreScroll(true);
    }

    /// <summary>
    /// Tap handler handed to the story map; an id with no area row is ignored. Otherwise it marks
    /// the area, shows its name, greys the map and turns off area taps, then asks StoryStageInit to
    /// load that area's stage data. The load callback fills the area info panel, slides it out from
    /// the tapped point and parses the friend leader skills, and the end of the slide enters stage
    /// selection. The map-only buttons are hidden at the end.
    /// </summary>
    public void CallBackTouchAreaPoint(int areaID)
    {
        // ストーリーエリアデータの読み込み
        DATA_AREA data = FindDataArea(areaID);
        if (data != null)
        {
            _selectArea = areaID;

            // エリアポイントボタンを選択状態
            compoStoryMap.selectArea(areaID);
            // エリア名表示
            compoAreaName.SHOW = true;
            compoAreaName.SetText(data.area_name);
            compoAreaName.gameObject.transform.position = compoAreaName.gameObject.transform.position / 360f;
            compoAreaName.gameObject.transform.localScale = Vector3.one;

            if (_selectArea == areaID)
            {
                // The map is greyed and its area buttons turned off while an area is open. The
                // stage-step back action in SetBackButtonMode_SelectStage restores both.
                compoStoryMap.SetTweenColor(Color.grey, tweenTime / 2);
                compoStoryMap.SetAreaPointButtonEnable(false);

                // The delegate runs once StoryStageInit finishes. It reads _selectArea for the
                // event data but areaID elsewhere; both hold the same id because area taps stay
                // off until back is pressed.
                LoadDataBase<StoryData>.Instance.StoryStageInit(areaID, delegate
                {
                    //エリアイベントデータの読み込み
                    USER_EVENT_POINT userEventPoint = getUserEventPoint(_selectArea);
                    List<EVENT_POINT_REWARD> rewardList = getEventPointRewardList(_selectArea);

                    //エリア情報表示
                    compoAreaInfo.SHOW = true;
                    compoAreaInfo.Init(data.bg_id, data.area_comment, areaID, userEventPoint, rewardList);
                    // While the info panel is open, home, back and any existing stage or friend
                    // window stop taking touches, and OnClose restores them. The windows are
                    // null-checked because they do not exist before their first step.
                    compoAreaInfo.OnOpen = delegate()
                    {
                        compoHomeButton.TOUCH_ENABLE = false;
                        compoBackButton.TOUCH_ENABLE = false;
                        if (compoSelectStageWindow != null) compoSelectStageWindow.TOUCH_ENABLE = false;
                        if (compoSelectFriendWindow != null) compoSelectFriendWindow.TOUCH_ENABLE = false;
                    };
                    compoAreaInfo.OnClose = delegate()
                    {
                        compoHomeButton.TOUCH_ENABLE = true;
                        compoBackButton.TOUCH_ENABLE = true;
                        if (compoSelectStageWindow != null) compoSelectStageWindow.TOUCH_ENABLE = true;
                        if (compoSelectFriendWindow != null) compoSelectFriendWindow.TOUCH_ENABLE = true;
                    };

                    // The start point is the tapped area's map coordinate, shifted left by 5200
                    // for each map after the first. Example: MapID 2, area_x 6000 and area_y 300
                    // give (800, 300, 0), and the panel then tweens to the fixed point (-572.5,
                    // -145).
                    Vector3 startPos = new Vector3(data.area_x - 5200 * (compoStoryMap.MapID - 1), data.area_y, 0);
                    Vector3 goalPos = new Vector3(-572.5f, -145, 0);
                    compoAreaInfo.SetTweenAnim(startPos, goalPos, 0, 1, tweenTime, delegate
                    {
                        gotoSelectStageSequence(areaID);
                    });

                    //フレンドリーダースキルデータ
                    dbDataFriendCatLeaderSkill = new List<DeckEditDB.DATA_CAT_LEADER_SKILL>();
                    if (LoadDataBase<StoryData>.Instance.dbDataFriendCatLeaderSkill != null)
                    {
                        foreach (object obj in LoadDataBase<StoryData>.Instance.dbDataFriendCatLeaderSkill)
                        {
                            dbDataFriendCatLeaderSkill.Add(new DeckEditDB.DATA_CAT_LEADER_SKILL(obj));
                        }
                    }
                });
            }

            // Hides the ranking and grow-resource buttons while an area is open. The stage-step
            // back action shows them again.
            setActiveTopOnlyButton(false);
        }
    }

    /// <summary>
    /// Hands control to the home data loader.
    /// </summary>
    private void gotoHomeScene()
    {
        LoadDataBase<HomeData>.Instance.homeInit();
    }

    /// <summary>
    /// Starts battle with the selected deck id, stage id and support user id. _selectSupportUser
    /// holds whichever friend was last chosen, or 0 if none ever was.
    /// </summary>
    private void gotoNextScene()
    {
        Debug.Log("goto next scene!");

        Debug.Log("battle");
        LoadDataBase<BattleData>.Instance.battleInit(LoadDataBase<StoryData>.Instance.userSelectDeckID, _selectStage, _selectSupportUser);
    }

    /// <summary>
    /// Works out the area the player has reached and passes the map: all area rows, the player's
    /// area rows, that area, a second id and the tap handler. The second id is the current area
    /// only when the player has no row for it, otherwise -1. Example: with areas 1 and 2 cleared
    /// the current area is 3, and with no user row for 3 both ids are 3.
    /// </summary>
    private void gotoSelectAreaSequence()
    {
        int currArea = findCurrentArea();
        int storyTheaterArea = findUserArea(currArea) == null ? currArea : -1;

        compoSequenceTitle.SetTitle(SequenceTitle.SEQUENCE_TITLE.SEL_QUEST);
        compoStoryMap.setAreaPoint(LoadDataBase<StoryData>.Instance.dbDataArea, LoadDataBase<StoryData>.Instance.dbUserArea, currArea, storyTheaterArea, new areaPoint.tapAction(CallBackTouchAreaPoint));

        SetBackButtonMode_SelectArea();
    }

    /// <summary>
    /// Rebuilds the stage list from scratch each time. The old window is destroyed, a button is
    /// made for every stage row up to the player's progress stage, and the new window slides in
    /// from x 1500. The back action switches to the stage step's at once, but back, the window and
    /// the arrows only take touches after the slide ends.
    /// </summary>
    private void gotoSelectStageSequence(int area)
    {
        compoBackButton.SHOW = true;
        // Map paging buttons stay off during stage selection. SetBackButtonMode_SelectArea turns
        // them back on.
        compoStoryMap.EnableNextStoryMapButton = false;
        compoStoryMap.EnablePreviousStoryMapButton = false;
        compoSequenceTitle.SetTitle(SequenceTitle.SEQUENCE_TITLE.SEL_STAGE);

        //今回とりあえず、保存しないでつくりなおすようにする。
        if (compoSelectStageWindow != null)
        {
            // Unity defers Destroy to the end of the frame, but the field is replaced just below,
            // so nothing here reaches the old window again.
            Destroy(compoSelectStageWindow.gameObject);
        }

        GameObject selectStageWindowObj = Instantiate(SelectStageWindowPrefab) as GameObject;
        this.compoSelectStageWindow = selectStageWindowObj.GetComponent<ScrollGameObjectWindow>();

        bool isMZScroll = false;
        List<GameObject> selectStageObjList = new List<GameObject>();
        // ステージ選択ボタンを生成
        SelectStageButton selectStageButtonCompo = null;
        int currentStage = findCurrentStage();
        Debug.Log("currentStageID:" + currentStage);
        foreach (object data in LoadDataBase<StoryData>.Instance.dbDataStage)
        {
            DATA_STAGE dataStage = new DATA_STAGE(data);

            // A stage is listed when its id is at most the progress stage, or for every stage when
            // findCurrentStage gives 0 or less. Example: with a current stage of 103, stages 101
            // to 103 are listed and 104 is not.
            if (dataStage.stage_id <= currentStage || currentStage <= 0)
            {

                GameObject selectStageObj = Instantiate(SelectStageButtonPrefab) as GameObject;
                selectStageObjList.Add(selectStageObj);

                selectStageButtonCompo = selectStageObj.GetComponent<SelectStageButton>();

                DATA_STAGE_REWARD[] dataStageReward = FindDataStageReward(dataStage.stage_id);
                DATA_STAGE_ENEMY[] dataStageEnemy = FindDataStageEnemy(dataStage.stage_id);
                int clearTimes = 0;
                bool isFirst = false;

                // No user row means the player has no record for this stage yet: isFirst is true
                // and clearTimes stays 0.
                USER_STAGE userStage = findUserStage(dataStage.stage_id);
                if (userStage == null)
                    isFirst = true;
                else
                    clearTimes = userStage.stage_clear_times;
                Debug.Log(dataStage.stage_id + ":" + clearTimes);

                selectStageButtonCompo.setParam(dataStage, dataStageReward, dataStageEnemy, clearTimes, isFirst);
                // A tap selects the stage, and a hold opens its reward window instead.
                selectStageButtonCompo.CALLBACK_ACTION = new scrollButton.cbFunc(CallBackSelectStage);
                selectStageButtonCompo.CALLBACK_HOLD = new scrollButton.cbFunc(CallBackHoldStage);
            }
        }

        // The window is made vertical with the same height of 1000 for any list length. Clip
        // softness and ResetPosition are set after InitWindow, once the buttons are in place.
        float windowSizeY = 1000;
        compoSelectStageWindow.InitWindow(ScrollGameObjectWindow.SCROLL.VERTICAL, new Vector2(12.5f, 420), windowSizeY, selectStageObjList.ToArray(), isMZScroll, null, false);
        compoSelectStageWindow.PANEL.clipSoftness = new Vector2(0, 20);
        compoSelectStageWindow.GetComponent<UIScrollView>().ResetPosition();

        float SelectStageWindow_localposition_y = compoSelectStageWindow.transform.localPosition.y;
        Vector3 startPos = new Vector3(1500, SelectStageWindow_localposition_y, 0);
        Vector3 goalPos = new Vector3(0, SelectStageWindow_localposition_y, 0);
        // Slides from off-screen right at x 1500 to x 0, keeping the window's own y.
        compoSelectStageWindow.SetTweenAnim(startPos, goalPos, tweenTime, 0, delegate
        {
            compoBackButton.TOUCH_ENABLE = true;
            compoSelectStageWindow.TOUCH_ENABLE = true;
            compoSelectStageScrollControlUp.TOUCH_ENABLE = compoSelectStageWindow.checkMoreScroll(false);
            compoSelectStageScrollControlDown.TOUCH_ENABLE = compoSelectStageWindow.checkMoreScroll(true);
            // The arrows are shown only if the list can scroll at least one way, so a short list
            // keeps both hidden.
            bool sctollEnable = compoSelectStageScrollControlUp.TOUCH_ENABLE || compoSelectStageScrollControlDown.TOUCH_ENABLE;
            compoSelectStageScrollControlUp.SHOW = sctollEnable;
            compoSelectStageScrollControlDown.SHOW = sctollEnable;
        });

        SetBackButtonMode_SelectStage();
    }

    /// <summary>
    /// With no friends the step is skipped by calling CallBackSelectFriend(null), which goes
    /// straight to confirmation and leaves _selectSupportUser unchanged. Otherwise the friend
    /// window is destroyed and rebuilt with one button per friend row, and it slides in the same
    /// way the stage window does.
    /// </summary>
    private void gotoSelectFriendSequence()
    {
        compoSequenceTitle.SetTitle(SequenceTitle.SEQUENCE_TITLE.SEL_FRIEND);

        //フレンドがいなかったらフレンドを選ばずに進みます。
        if (LoadDataBase<StoryData>.Instance.dbDataFriend.Count != 0)
        {
            if (compoSelectFriendWindow != null)
            {
                Destroy(compoSelectFriendWindow.gameObject);
                // Setting the field to null makes the rebuild check below pass every time.
                compoSelectFriendWindow = null;
            }

            //サポートフレンド生成
            if (compoSelectFriendWindow == null)
            {
                GameObject selectFriendWindowObj = Instantiate(SelectFriendWindowPrefab) as GameObject;
                this.compoSelectFriendWindow = selectFriendWindowObj.GetComponent<ScrollGameObjectWindow>();

                bool isMZScroll = false;
                SelectFriendButton selectFriendButtonCompo = null;
                float windowSizeY = 0;
                List<GameObject> selectFriendObjList = new List<GameObject>();
                int dataLength = 0;
                //フレンド選択ボタンを生成
                foreach (object data in LoadDataBase<StoryData>.Instance.dbDataFriend)
                {
                    USER_FRIEND userFriend = new USER_FRIEND(data);

                    GameObject selectFriendObj = Instantiate(SelectFriendButtonPrefab) as GameObject;
                    selectFriendButtonCompo = selectFriendObj.GetComponent<SelectFriendButton>();
                    selectFriendButtonCompo.setParam(userFriend.user_id, userFriend.friend_name, userFriend.friend_player_lv, userFriend.cat_id, userFriend.cat_rarity, userFriend.cat_element, userFriend.cat_lv, userFriend.status, false);
                    selectFriendButtonCompo.CALLBACK_ACTION = new scrollButton.cbFunc(CallBackSelectFriend);
                    dataLength = Mathf.Min(selectFriendObjList.Count, NUM_DISP_SELECT_FRIEND_BUTTON);
                    selectFriendObjList.Add(selectFriendObj);
                }

                // Same fixed height of 1000 as the stage list; the x offset here is 0 where the
                // stage list uses 12.5.
                windowSizeY = 1000;
                compoSelectFriendWindow.InitWindow(ScrollGameObjectWindow.SCROLL.VERTICAL, new Vector2(0, 420), windowSizeY, selectFriendObjList.ToArray(), isMZScroll, null, false);
                compoSelectFriendWindow.PANEL.clipSoftness = new Vector2(0, 20);
                compoSelectFriendWindow.GetComponent<UIScrollView>().ResetPosition();
            }

            // アニメーション!!
            float windowRelocateY = compoSelectFriendWindow.transform.localPosition.y;
            Vector3 startPos = new Vector3(1500, windowRelocateY, 0);
            Vector3 goalPos = new Vector3(0, windowRelocateY, 0);
            compoSelectFriendWindow.SetTweenAnim(startPos, goalPos, tweenTime, 0, delegate
            {
                compoBackButton.TOUCH_ENABLE = true;
                compoSelectFriendWindow.TOUCH_ENABLE = true;
                // The arrows are first shown, then hidden again below unless the list can scroll.
                compoSelectFriendScrollControlUp.SHOW = true;
                compoSelectFriendScrollControlDown.SHOW = true;
                compoSelectFriendScrollControlUp.TOUCH_ENABLE = compoSelectFriendWindow.checkMoreScroll(false);
                compoSelectFriendScrollControlDown.TOUCH_ENABLE = compoSelectFriendWindow.checkMoreScroll(true);
                bool scrollEnable = compoSelectFriendScrollControlUp.TOUCH_ENABLE || compoSelectFriendScrollControlDown.TOUCH_ENABLE;
                compoSelectFriendScrollControlUp.SHOW = scrollEnable;
                compoSelectFriendScrollControlDown.SHOW = scrollEnable;
            });

            SetBackButtonMode_SelectFriend();
        }
        else
        {
            CallBackSelectFriend(null);
            return;
        }
    }

    /// <summary>
    /// Enters the confirm step. It hides the area name, shows the deck switcher with SetDeckCat as
    /// its callback, and puts the stage's type requirement on the OK button. It then builds the
    /// team table for the currently selected deck.
    /// </summary>
    private void gotoConfirmeTeamMember()
    {
        compoAreaName.SHOW = false;
        compoSequenceTitle.SetTitle(SequenceTitle.SEQUENCE_TITLE.CONFIRM);
        compoDeckSelectInterface.SHOW = true;
        compoDeckSelectInterface.init(LoadDataBase<StoryData>.Instance.userSelectDeckID, LoadDataBase<StoryData>.Instance.userDeckMax, SetDeckCat);
        // FindDataStage returns null for an unknown id; here _selectStage comes from a tapped
        // stage button.
        DATA_STAGE dataStage = FindDataStage(_selectStage);
        compoOkButton.setQualificationIcon(dataStage.stage_type, dataStage.stage_type_value);
        SetDeckCat(LoadDataBase<StoryData>.Instance.userSelectDeckID);
        SetBackButtonMode_Confirme();
    }

    /// <summary>
    /// Stores the chosen deck id in shared story data, so getDeckCat, the stage-type checks and
    /// battleInit all use it. It rebuilds the four-panel team table, recomputes hpZeroFlg and
    /// noCatFlg, shows slot 1's leader skill and slides the table in. When that slide ends, it
    /// either slides in the support friend panel or shows OK and re-enables back at once.
    /// </summary>
    private void SetDeckCat(int deck)
    {
        LoadDataBase<StoryData>.Instance.userSelectDeckID = deck;

        if (compoTeamMemberTable != null)
        {
            Destroy(compoTeamMemberTable.gameObject);
        }

        GameObject teamMemberTableObj = Instantiate(ConfirmTeamMemberTablePrefab) as GameObject;
        this.compoTeamMemberTable = teamMemberTableObj.GetComponent<GameObjectTable>();
        List<GameObject> teamMemberList = new List<GameObject>();
        teamMemberList.Add(Instantiate(ConfirmTeamMemberPanelPrefab) as GameObject);
        teamMemberList.Add(Instantiate(ConfirmTeamMemberPanelPrefab) as GameObject);
        teamMemberList.Add(Instantiate(ConfirmTeamMemberPanelPrefab) as GameObject);
        teamMemberList.Add(Instantiate(ConfirmTeamMemberPanelPrefab) as GameObject);

        // Both start hidden. Only a filled slot 1 turns them on below, and OK's final visibility
        // is set again after the slides.
        compoSkillInfo.SHOW = false;
        compoOkButton.SHOW = false;

        // Both flags are reset before the loop. hpZeroFlg is ORed across slots and noCatFlg is
        // ANDed, so one 0-HP cat sets the first and one filled slot clears the second.
        this.hpZeroFlg = false;
        this.noCatFlg = true;
        int lvSum = 0;
        int catNum = 0;
        for (int i = 0; i < 4; i++)
        {
            // Deck positions are 1-based while the panel list is 0-based.
            DeckEditDB.USER_CAT userCat = getDeckCat(i + 1);
            ConfirmTeamMemberPanel panel = teamMemberList[i].GetComponent<ConfirmTeamMemberPanel>();

            hpZeroFlg |= userCat != null && userCat.cat_hp == 0;
            noCatFlg &= userCat == null;

            if (userCat != null)
            {
                catNum++;
                lvSum += userCat.cat_lv;
            }

            panel.SetParam(userCat);

            // Only the cat in slot 1 decides the leader skill text. With slot 1 empty, the skill
            // panel stays hidden even when other slots are filled.
            if (i == 0 && userCat != null)
            {
                compoOkButton.SHOW = true;
                DeckEditDB.DATA_CAT_LEADER_SKILL data = GetDataCatLeaderSkill(userCat.cat_leader_skill_id);
                if (data != null)
                {
                    compoSkillInfo.SHOW = true;
                    compoSkillInfo.SetText(data.cat_leader_skill_name, data.cat_leader_skill_comment);
                }
            }
        }

        // Panels are handed over as a 2x2 array: slots 1 and 2 in the first row of the array,
        // slots 3 and 4 in the second.
        GameObject[,] objArray = new GameObject[,]{
            { teamMemberList[0], teamMemberList[1] },
            { teamMemberList[2], teamMemberList[3] }
        };
        compoTeamMemberTable.InitTable(new Vector3(-612.5f, 102.5f, 0f), new Vector2(805f, -241f), objArray);

        Vector3 startPos = new Vector3(2500, 0, 0);
        Vector3 goalPos = Vector3.zero;

        compoSupportFriendInfo.SHOW = false;
        compoTeamMemberTable.SetTweenAnim(startPos, goalPos, tweenTime, 0, delegate
        {
            // The friend panel appears only when a friend was chosen and the deck holds at least
            // one cat. Otherwise OK and back are enabled at once.
            if (_selectSupportUser != 0 && catNum > 0)
            {
                compoSupportFriendInfo.SHOW = true;
                foreach (object data in LoadDataBase<StoryData>.Instance.dbDataFriend)
                {
                    USER_FRIEND userFriend = new USER_FRIEND(data);
                    if (userFriend.user_id == _selectSupportUser)
                    {
                        // These assignments overwrite the enclosing method's captured startPos and
                        // goalPos. Vector3 is a struct, so the table tween already received its
                        // own copies.
                        startPos = new Vector3(2500f, -437.5f, 0);
                        goalPos = new Vector3(-158, -437.5f, 0);
                        int friendLv = userFriend.cat_lv;
                        // The friend cat's level is capped at the integer average of the player's
                        // cats. Example: levels 10, 11 and 13 sum to 34, and 34 / 3 = 11 by
                        // integer division, so a level-20 friend cat is shown as 11 with over set.
                        // The catNum > 0 test always holds here because the enclosing if required
                        // it.
                        int averageLv = catNum > 0 ? Mathf.FloorToInt(lvSum / catNum) : 1;
                        bool over = false;

                        if (averageLv < friendLv)
                        {
                            over = true;
                            friendLv = averageLv;
                        }

                        DeckEditDB.DATA_CAT_LEADER_SKILL friendReaderSkillData = this.GetDataCatLeaderSkill(userFriend.cat_leader_skill_id, true);

                        // A missing friend skill row shows a fixed placeholder name and comment
                        // instead of leaving the panel blank.
                        string skill_name = friendReaderSkillData == null ? "なし" : friendReaderSkillData.cat_leader_skill_name;
                        string skill_comment = friendReaderSkillData == null ? "フレンドの場合のみ発動します" : friendReaderSkillData.cat_leader_skill_comment;

                        compoSupportFriendInfo.setParam(userFriend.user_id, userFriend.friend_name, userFriend.friend_player_lv, userFriend.cat_id, userFriend.cat_rarity, userFriend.cat_element, friendLv, userFriend.status, skill_name, skill_comment, over);
                        compoSupportFriendInfo.SetTweenAnim(startPos, goalPos, tweenTime, 0, delegate
                        {
                            // OK only becomes visible after the friend panel lands, and never
                            // while all slots are empty.
                            compoOkButton.SHOW = !noCatFlg;
                            compoBackButton.TOUCH_ENABLE = true;
                        });

                    }
                }
            }
            else
            {
                compoSupportFriendInfo.SHOW = false;
                compoOkButton.SHOW = !noCatFlg;
                compoBackButton.TOUCH_ENABLE = true;
            }
        });
    }

    /// <summary>
    /// Locks back, the stage window and its arrows, slides the window off to the right, and moves
    /// to friend selection when the slide ends. _selectStage is taken from the button's STAGE_ID.
    /// </summary>
    private void CallBackSelectStage(GameObject obj)
    {
        compoBackButton.TOUCH_ENABLE = false;
        compoSelectStageWindow.TOUCH_ENABLE = false;
        compoSelectStageScrollControlUp.SHOW = false;
        compoSelectStageScrollControlDown.SHOW = false;

        float windowRelocateY = compoSelectStageWindow.transform.localPosition.y;
        Vector3 startPos = new Vector3(0, windowRelocateY, 0);
        Vector3 goalPos = new Vector3(1500, windowRelocateY, 0);
        compoSelectStageWindow.SetTweenAnim(startPos, goalPos, tweenTime, 0, delegate
        {
            gotoSelectFriendSequence();
        });

        SelectStageButton compo = obj.GetComponent<SelectStageButton>();
        _selectStage = compo.STAGE_ID;
    }

    /// <summary>
    /// Opens a reward window under Panel for the held stage, copying its local position and scale
    /// from the prefab after reparenting, as for the map. While the window is open it locks back,
    /// home and the stage window and hides the arrows; closing it restores all of them and shows
    /// both arrows again.
    /// </summary>
    private void CallBackHoldStage(GameObject obj)
    {
		GameObject prefab = Instantiate(stageClearRewardWindowPrefab) as GameObject;
		prefab.transform.parent = GameObject.Find("Panel").transform;
		prefab.transform.localPosition = stageClearRewardWindowPrefab.transform.localPosition;
		prefab.transform.localScale = stageClearRewardWindowPrefab.transform.localScale;

		StageClearRewardWindow confirmWindow = prefab.GetComponent<StageClearRewardWindow>();
		confirmWindow.OnOpen = delegate ()
		{
			compoBackButton.TOUCH_ENABLE = false;
			compoHomeButton.TOUCH_ENABLE = false;
			compoSelectStageWindow.TOUCH_ENABLE = false;
			compoSelectStageScrollControlUp.SHOW = false;
			compoSelectStageScrollControlDown.SHOW = false;
		};
		confirmWindow.OnClose = delegate ()
		{
			compoBackButton.TOUCH_ENABLE = true;
			compoHomeButton.TOUCH_ENABLE = true;
			compoSelectStageWindow.TOUCH_ENABLE = true;
			compoSelectStageScrollControlUp.SHOW = true;
			compoSelectStageScrollControlDown.SHOW = true;
		};
		SelectStageButton compo = obj.GetComponent<SelectStageButton>();
		// Finds the held stage's row to fetch its user record and all its reward rows. The user
		// record is null for a stage never recorded, and only the first matching row is used.
		foreach (object data in LoadDataBase<StoryData>.Instance.dbDataStage)
		{
			DATA_STAGE dataStage = new DATA_STAGE(data);
			if (dataStage.stage_id == compo.STAGE_ID)
			{
				USER_STAGE userStage = findUserStage(dataStage.stage_id);
				DATA_STAGE_REWARD[] dataStageReward = FindDataStageReward(dataStage.stage_id);
				confirmWindow.Open(userStage, dataStageReward);
				break;
			}
		}
	}

    /// <summary>
    /// A null obj means there are no friends, so confirmation starts at once. Given a button, its
    /// USER_ID becomes _selectSupportUser, the friend window is locked and slid out, and
    /// confirmation starts when the slide ends. In both cases the area info panel slides from its
    /// resting point (-572.5, -145) off to x -2050.
    /// </summary>
    private void CallBackSelectFriend(GameObject obj)
    {
        if (obj != null)
        {
            SelectFriendButton SFcompo = obj.GetComponent<SelectFriendButton>();
            _selectSupportUser = SFcompo.USER_ID;
            compoBackButton.TOUCH_ENABLE = false;
            compoSelectFriendWindow.TOUCH_ENABLE = false;
            compoSelectFriendScrollControlUp.SHOW = false;
            compoSelectFriendScrollControlDown.SHOW = false;

            float relocateY = compoSelectFriendWindow.transform.localPosition.y;
            Vector3 window_startPos = new Vector3(0, relocateY, 0);
            Vector3 window_goalPos = new Vector3(1500, relocateY, 0);
            compoSelectFriendWindow.SetTweenAnim(window_startPos, window_goalPos, tweenTime, 0, delegate
            {
                gotoConfirmeTeamMember();
            });
        }
        else
        {
            gotoConfirmeTeamMember();
        }

        Vector3 startPos = new Vector3(-572.5f, -145, 0);
        Vector3 goalPos = new Vector3(-2050, -145, 0);
        compoAreaInfo.SetTweenAnim(startPos, goalPos, 1, 1, tweenTime, null);
    }

    /// <summary>
    /// Area-step state: back is hidden and the map paging buttons are on. gotoSelectStageSequence
    /// turns the paging off again.
    /// </summary>
    private void SetBackButtonMode_SelectArea()
    {
        compoBackButton.SHOW = false;
        compoStoryMap.EnableNextStoryMapButton = true;
        compoStoryMap.EnablePreviousStoryMapButton = true;
    }

    /// <summary>
    /// Installs the stage-step back action. It slides the area info 1500 left from wherever it sits
    /// and the stage window 1500 right, and shows the map-only buttons again. Once the info panel
    /// has left, it restores the map's colour, area buttons, title and area-step state. The stage
    /// window is not destroyed; the next stage step replaces it.
    /// </summary>
    private void SetBackButtonMode_SelectStage()
    {
        compoBackButton.CB_ACTION = delegate
        {
            compoBackButton.TOUCH_ENABLE = false;

            Vector3 startPos = compoAreaInfo.transform.localPosition;
            Vector3 goalPos = compoAreaInfo.transform.localPosition + new Vector3(-1500, 0, 0);
            // Uses a fixed duration of 0.5 rather than tweenTime.
            compoAreaInfo.SetTweenAnim(startPos, goalPos, 1, 1, 0.5f, delegate
            {
                compoStoryMap.SetTweenColor(Color.white, 0.5f);
                compoStoryMap.SetAreaPointButtonEnable(true);
                compoSequenceTitle.SetTitle(SequenceTitle.SEQUENCE_TITLE.SEL_QUEST);
                SetBackButtonMode_SelectArea();
            });

            compoSelectStageWindow.TOUCH_ENABLE = false;
            compoSelectStageScrollControlUp.SHOW = false;
            compoSelectStageScrollControlDown.SHOW = false;
            float windowRelocateY = compoSelectStageWindow.transform.localPosition.y;
            startPos = new Vector3(0, windowRelocateY, 0);
            goalPos = new Vector3(1500, windowRelocateY, 0);
            compoSelectStageWindow.SetTweenAnim(startPos, goalPos, tweenTime, 0, null);

            setActiveTopOnlyButton(true);
        };
    }

    /// <summary>
    /// Besides installing the back action, it resets what the confirm step shows: area name on,
    /// skill panel and deck switcher off. This matters because the confirm back action also calls
    /// it. The back action slides the friend window out and then the kept stage window back in, and
    /// only after that enables touch and reinstalls the stage-step back action.
    /// </summary>
    private void SetBackButtonMode_SelectFriend()
    {
        compoAreaName.SHOW = true;
        compoSkillInfo.SHOW = false;
        compoDeckSelectInterface.SHOW = false;

        compoBackButton.CB_ACTION = delegate
        {
            compoBackButton.TOUCH_ENABLE = false;
            compoSelectFriendWindow.TOUCH_ENABLE = false;
            compoSelectFriendScrollControlUp.SHOW = false;
            compoSelectFriendScrollControlDown.SHOW = false;

            float relocateY = compoSelectFriendWindow.transform.localPosition.y;
            Vector3 window_startPos = new Vector3(0, relocateY, 0);
            Vector3 window_goalPos = new Vector3(1500, relocateY, 0);
            compoSelectFriendWindow.SetTweenAnim(window_startPos, window_goalPos, tweenTime, 0, delegate
            {
                float windowRelocateY = compoSelectStageWindow.transform.localPosition.y;
                window_startPos = new Vector3(1500, windowRelocateY, 0);
                window_goalPos = new Vector3(0, windowRelocateY, 0);
                compoSelectStageWindow.SetTweenAnim(window_startPos, window_goalPos, tweenTime, 0, delegate
                {
                    compoBackButton.TOUCH_ENABLE = true;
                    compoSelectStageWindow.TOUCH_ENABLE = true;
                    compoSelectStageScrollControlUp.SHOW = true;
                    compoSelectStageScrollControlDown.SHOW = true;

                    SetBackButtonMode_SelectStage();
                });

                compoSequenceTitle.SetTitle(SequenceTitle.SEQUENCE_TITLE.SEL_STAGE);
                // Sets the stage window's UIPanel clip offset to minus its local y, the same
                // adjustment the confirm back action makes for the friend window.
                compoSelectStageWindow.GetComponent<UIPanel>().clipOffset = new Vector2(0, -compoSelectStageWindow.transform.localPosition.y);
            });
        };
    }

    /// <summary>
    /// Installs the confirm-step back action; the team table always slides out to the right. What
    /// slides back in depends on the path. If a friend was chosen and the support panel is showing,
    /// the friend window returns after that panel leaves. If a friend was chosen but no panel
    /// shows, the friend window returns at once. With no friend chosen, the stage window returns.
    /// Every path moves the area info back to (-572.5, -145) and ends by reinstalling the earlier
    /// step's back action.
    /// </summary>
    private void SetBackButtonMode_Confirme()
    {
        compoBackButton.CB_ACTION = delegate
        {
            compoOkButton.SHOW = false;
            compoBackButton.TOUCH_ENABLE = false;

            Vector3 startPos = Vector3.zero;
            Vector3 goalPos = new Vector3(2500, 0, 0);
            compoTeamMemberTable.SetTweenAnim(startPos, goalPos, tweenTime, 0, delegate
            {
                // The friend window is null when there were no friends, so the clip reset is
                // guarded.
                if (compoSelectFriendWindow != null)
                {
                    compoSelectFriendWindow.GetComponent<UIPanel>().clipOffset = new Vector2(0, -compoSelectFriendWindow.transform.localPosition.y);
                }
            });

            if (_selectSupportUser != 0)
            {
                // The panel is hidden when the deck had no cats or before the table slide
                // finished, and then there is nothing to slide out.
                if (compoSupportFriendInfo.SHOW == true)
                {
                    startPos = new Vector3(-158, -437.5f, 0);
                    goalPos = new Vector3(2500, -437.5f, 0);

                    // The area info and the friend window only start moving once the support panel
                    // has left.
                    compoSupportFriendInfo.SetTweenAnim(startPos, goalPos, tweenTime, 0, delegate
                    {
                        startPos = new Vector3(-2050, -145, 0);
                        goalPos = new Vector3(-572.5f, -145, 0);
                        compoAreaInfo.SetTweenAnim(startPos, goalPos, 1, 1, tweenTime, null);

                        float windowRelocateY = compoSelectFriendWindow.transform.localPosition.y;
                        startPos = new Vector3(1500, windowRelocateY, 0);
                        goalPos = new Vector3(0, windowRelocateY, 0);
                        compoSelectFriendWindow.SetTweenAnim(startPos, goalPos, tweenTime, 0, delegate
                        {
                            compoBackButton.TOUCH_ENABLE = true;
                            compoSelectFriendWindow.TOUCH_ENABLE = true;
                            compoSelectFriendScrollControlUp.SHOW = true;
                            compoSelectFriendScrollControlDown.SHOW = true;

                            SetBackButtonMode_SelectFriend();
                        });

                        compoSequenceTitle.SetTitle(SequenceTitle.SEQUENCE_TITLE.SEL_FRIEND);
                    });
                }
                else
                {
                    startPos = new Vector3(-2050, -145, 0);
                    goalPos = new Vector3(-572.5f, -145, 0);
                    compoAreaInfo.SetTweenAnim(startPos, goalPos, 1, 1, tweenTime, null);

                    float windowRelocateY = compoSelectFriendWindow.transform.localPosition.y;
                    startPos = new Vector3(1500, windowRelocateY, 0);
                    goalPos = new Vector3(0, windowRelocateY, 0);
                    compoSelectFriendWindow.SetTweenAnim(startPos, goalPos, tweenTime, 0, delegate
                    {
                        compoBackButton.TOUCH_ENABLE = true;
                        compoSelectFriendWindow.TOUCH_ENABLE = true;
                        compoSelectFriendScrollControlUp.SHOW = true;
                        compoSelectFriendScrollControlDown.SHOW = true;

                        SetBackButtonMode_SelectFriend();
                    });

                    compoSequenceTitle.SetTitle(SequenceTitle.SEQUENCE_TITLE.SEL_FRIEND);
                }
            }
            else
            {
                startPos = new Vector3(-2050, -145, 0);
                goalPos = new Vector3(-572.5f, -145, 0);
                compoAreaInfo.SetTweenAnim(startPos, goalPos, 1, 1, tweenTime, null);

                float windowRelocateY = compoSelectStageWindow.transform.localPosition.y;
                startPos = new Vector3(1500, windowRelocateY, 0);
                goalPos = new Vector3(0, windowRelocateY, 0);
                compoSelectStageWindow.SetTweenAnim(startPos, goalPos, tweenTime, 0, delegate
                {
                    compoBackButton.TOUCH_ENABLE = true;
                    compoSelectStageWindow.TOUCH_ENABLE = true;
                    compoSelectStageScrollControlUp.SHOW = true;
                    compoSelectStageScrollControlDown.SHOW = true;

                    SetBackButtonMode_SelectStage();
                });

                compoSequenceTitle.SetTitle(SequenceTitle.SEQUENCE_TITLE.SEL_STAGE);
            }
        };
    }

    /// <summary>
    /// Parses stage rows from shared story data on every call and returns the first match, or null
    /// when the table is null or has no match.
    /// </summary>
    private DATA_STAGE FindDataStage(int stageID)
    {
        if (LoadDataBase<StoryData>.Instance.dbDataStage != null)
        {
            foreach (object data in LoadDataBase<StoryData>.Instance.dbDataStage)
            {
                DATA_STAGE data_Stage = new DATA_STAGE(data);
                if (data_Stage.stage_id == stageID)
                {
                    return data_Stage;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// First area row with the given id, or null. findCurrentArea calls this once for each of the
    /// player's area rows.
    /// </summary>
    private DATA_AREA FindDataArea(int areaID)
    {
        if (LoadDataBase<StoryData>.Instance.dbDataArea != null)
        {
            foreach (object data in LoadDataBase<StoryData>.Instance.dbDataArea)
            {
                DATA_AREA data_area = new DATA_AREA(data);
                if (data_area.area_id == areaID)
                {
                    return data_area;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Collects every reward row for the stage, in table order. It returns an empty array, never
    /// null, when the table is missing or has no match.
    /// </summary>
    private DATA_STAGE_REWARD[] FindDataStageReward(int stageID)
    {
        List<DATA_STAGE_REWARD> data_Stage_Rewards = new List<DATA_STAGE_REWARD>();
        if (LoadDataBase<StoryData>.Instance.dbDataStageReward != null)
        {
            foreach (object data in LoadDataBase<StoryData>.Instance.dbDataStageReward)
            {
                DATA_STAGE_REWARD data_Stage_Reward = new DATA_STAGE_REWARD(data);
                if (data_Stage_Reward.stage_id == stageID)
                {
                    data_Stage_Rewards.Add(data_Stage_Reward);
                }
            }
        }
        return data_Stage_Rewards.ToArray();
    }

    /// <summary>
    /// Same search as for rewards, over enemy rows; the result is an empty array when none match.
    /// </summary>
    private DATA_STAGE_ENEMY[] FindDataStageEnemy(int stageID)
    {
        List<DATA_STAGE_ENEMY> data_Stage_Enemys = new List<DATA_STAGE_ENEMY>();
        if (LoadDataBase<StoryData>.Instance.dbDataStageEnemy != null)
        {
            foreach (object data in LoadDataBase<StoryData>.Instance.dbDataStageEnemy)
            {
                DATA_STAGE_ENEMY data_Stage_Enemy = new DATA_STAGE_ENEMY(data);
                if (data_Stage_Enemy.stage_id == stageID)
                {
                    data_Stage_Enemys.Add(data_Stage_Enemy);
                }
            }
        }
        return data_Stage_Enemys.ToArray();
    }

    /// <summary>
    /// The player's row for an area, or null. gotoSelectAreaSequence uses null to choose the second
    /// id it passes to the map.
    /// </summary>
    private USER_AREA findUserArea(int areaID)
    {
        if (LoadDataBase<StoryData>.Instance.dbUserArea != null)
        {
            foreach (object data in LoadDataBase<StoryData>.Instance.dbUserArea)
            {
                USER_AREA userArea = new USER_AREA(data);
                if (userArea.area_id == areaID)
                {
                    return userArea;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The player's record for a stage, or null when none exists. Callers treat null as a stage
    /// never played.
    /// </summary>
    private USER_STAGE findUserStage(int stageID)
    {
        if (LoadDataBase<StoryData>.Instance.dbUserStage != null)
        {
            foreach (object data in LoadDataBase<StoryData>.Instance.dbUserStage)
            {
                USER_STAGE userStage = new USER_STAGE(data);
                if (userStage.stage_id == stageID)
                {
                    return userStage;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Starts from the first area row's id. For each cleared player area whose area row has
    /// event_status 0, it sets the result to that id plus 1. The last qualifying row in table order
    /// wins, not the largest id: cleared rows for areas 1 then 2 give 3, but the same rows in the
    /// order 2 then 1 give 2. Player rows with no area row are skipped. It reads dbDataArea[0], so
    /// the area table needs at least one row.
    /// </summary>
    private int findCurrentArea()
    {
        DATA_AREA dataArea = new DATA_AREA(LoadDataBase<StoryData>.Instance.dbDataArea[0]);
        int currentArea = dataArea.area_id;

        if (LoadDataBase<StoryData>.Instance.dbUserArea != null)
        {
            foreach (object data in LoadDataBase<StoryData>.Instance.dbUserArea)
            {
                USER_AREA userArea = new USER_AREA(data);
                DATA_AREA fdArea = FindDataArea(userArea.area_id);
                if(fdArea != null)
                {
                    if (true == userArea.area_is_clear && 0 == fdArea.event_status)
                    {
                        currentArea = userArea.area_id + 1;
                    }
                }
            }
        }
        return currentArea;
    }

    /// <summary>
    /// Starts from the first stage row's id. Each player stage with at least one clear and a row in
    /// the stage table sets the result to its id plus 1, and the last such row wins. Example:
    /// clears on 101 then 102 give 103, so stages up to 103 are listed. It reads dbDataStage[0], so
    /// the stage table needs at least one row.
    /// </summary>
    private int findCurrentStage()
    {
        DATA_STAGE dataStage = new DATA_STAGE(LoadDataBase<StoryData>.Instance.dbDataStage[0]);
        int currentStage = dataStage.stage_id;

        if (LoadDataBase<StoryData>.Instance.dbUserStage != null)
        {
            foreach (object data in LoadDataBase<StoryData>.Instance.dbUserStage)
            {
                USER_STAGE userStage = new USER_STAGE(data);
                if (0 < userStage.stage_clear_times && isFindStage(userStage.stage_id))
                {
                    currentStage = userStage.stage_id + 1;
                }
            }
        }
        return currentStage;
    }

    /// <summary>
    /// True when the loaded stage table has a row with the id. This keeps findCurrentStage from
    /// advancing on clears of stages outside that table.
    /// </summary>
    private bool isFindStage(int stageId)
    {
        foreach (object data in LoadDataBase<StoryData>.Instance.dbDataStage)
        {
            DATA_STAGE dataStage = new DATA_STAGE(data);
            if (dataStage.stage_id == stageId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same search as getDeckCatForCatColor, but it returns the DeckEditDB.USER_CAT type that
    /// ConfirmTeamMemberPanel.SetParam takes. A slot matches on both deck_order and the selected
    /// deck number.
    /// </summary>
    private DeckEditDB.USER_CAT getDeckCat(int order)
    {
        // 編成データ
        foreach (object obj in LoadDataBase<StoryData>.Instance.dbUserCatDeck)
        {
            DeckEditDB.USER_CAT data = new DeckEditDB.USER_CAT(obj);
            if (data.deck_order == order && data.deck_no == LoadDataBase<StoryData>.Instance.userSelectDeckID)
            {
                DeckEditDB.USER_CAT userCat = data;
                return userCat;
            }
        }
        return null;
    }

    /// <summary>
    /// Collects the event point reward rows for the area. An empty result is turned into null, so
    /// AreaInfo.Init receives null rather than an empty list when the area has no rewards.
    /// </summary>
    private List<EVENT_POINT_REWARD> getEventPointRewardList(int areaId)
    {
        List<EVENT_POINT_REWARD> rewardList = new List<EVENT_POINT_REWARD>();
        foreach (object obj in LoadDataBase<StoryData>.Instance.dbDataEventPointReward)
        {
            EVENT_POINT_REWARD reward = new EVENT_POINT_REWARD(obj);
            if (reward.area_id == areaId)
            {
                rewardList.Add(reward);
            }
        }
        if (rewardList.Count == 0)
        {
            rewardList.Clear();
            rewardList = null;
        }
        return rewardList;
    }

    /// <summary>
    /// Whenever the stored event point entry exists, it builds the record from that single entry
    /// without checking its area id. Otherwise it returns a zero record: user 0, this area and 0
    /// points.
    /// </summary>
    private USER_EVENT_POINT getUserEventPoint(int areaId)
    {
        if (LoadDataBase<StoryData>.Instance.dbDataUserEventPoint != null)
        {
            return new USER_EVENT_POINT(LoadDataBase<StoryData>.Instance.dbDataUserEventPoint);
        }
        return new USER_EVENT_POINT(0, areaId, 0);
    }
    
    /// <summary>
    /// The ranking button is only created when a current or past ranking exists, while the
    /// grow-resource button is created every time. Both appear only on the area map.
    /// </summary>
    private void createTopOnlyButton()
    {
        if (LoadDataBase<StoryData>.Instance.existNowRanking ||
            LoadDataBase<StoryData>.Instance.existOldRanking)
        {
            gameObjRankingButton = Instantiate(rankingButtonPrefab) as GameObject;
        }
        gameObjGrowResourceButton = Instantiate(growResourceButtonPrefab) as GameObject;
    }
    
    /// <summary>
    /// The null checks cover the ranking button, which createTopOnlyButton may skip.
    /// </summary>
    private void setActiveTopOnlyButton(bool active)
    {
        if (gameObjRankingButton != null)
        {
            gameObjRankingButton.SetActive(active);
        }
        if (gameObjGrowResourceButton != null)
        {
            gameObjGrowResourceButton.SetActive(active);
        }
    }

    /// <summary>
    /// Base class for the row wrappers, with helpers that turn raw values, through ToString, into
    /// typed values. Parsing uses int.Parse and float.Parse, so a null value or non-numeric text
    /// throws rather than falling back to a default. toString is the only helper that maps null to
    /// an empty result.
    /// </summary>
    public class DATABASE
    {
        /// <summary>
        /// Any non-zero integer text counts as true: 1 and 2 give true, and 0 gives false.
        /// </summary>
        public bool toBool(object obj)
        {
            return toInt(obj) != 0;
        }
        public int toInt(object obj)
        {
            return int.Parse(obj.ToString());
        }
        public float toFloat(object obj)
        {
            return float.Parse(obj.ToString());
        }
        public string toString(object obj)
        {
            return obj == null ? string.Empty : obj.ToString();
        }
        /// <summary>
        /// Splits on commas only. Example: a,b gives two strings.
        /// </summary>
        public string[] toStringArray(object obj)
        {
            return obj.ToString().Split(',');
        }
        /// <summary>
        /// Parses each comma-separated part with int.Parse. Example: 3,0,12 gives [3, 0, 12].
        /// Spaces around a number are accepted, but any non-numeric part throws.
        /// </summary>
        public int[] toIntArray(object obj)
        {
            string[] strArray = obj.ToString().Split(',');
            List<int> intList = new List<int>();

            foreach (string str in strArray)
            {
                intList.Add(int.Parse(str));
            }
            return intList.ToArray();
        }
        /// <summary>
        /// Float version of toIntArray. float.Parse uses the current culture, so the decimal
        /// separator it expects follows the device setting.
        /// </summary>
        public float[] toFloatArray(object obj)
        {
            string[] strArray = obj.ToString().Split(',');
            List<float> floatList = new List<float>();

            foreach (string str in strArray)
            {
                floatList.Add(float.Parse(str));
            }
            return floatList.ToArray();
        }
    }

    /// <summary>
    /// Wraps one area row. Every key except icon_type must be present, or the dictionary indexer
    /// throws; icon_type defaults to 0 when absent.
    /// </summary>
    public class DATA_AREA : DATABASE
    {
        public DATA_AREA(object obj)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)obj;

            object tmp;
            area_id = toInt(data["area_id"]);
            area_name = toString(data["area_name"]);
            area_comment = toString(data["area_comment"]);
            bg_id = toInt(data["bg_id"]);
            area_x = toFloat(data["area_x"]);
            area_y = toFloat(data["area_y"]);
            area_start_time = toString(data["area_start_time"]);
            area_end_time = toString(data["area_end_time"]);
            event_status = toInt(data["event_status"]);
            event_name = toString(data["event_name"]);
            icon_type = data.TryGetValue("icon_type", out tmp) ? toInt(tmp) : 0;
        }
        public int area_id { get; private set; }
        public string area_name { get; private set; }
        public string area_comment { get; private set; }
        public int bg_id { get; private set; }
        public float area_x { get; private set; }
        public float area_y { get; private set; }
        public string area_start_time { get; private set; }
        public string area_end_time { get; private set; }
        public int event_status { get; private set; }
        public string event_name { get; private set; }
        public int icon_type { get; private set; }
    }

    /// <summary>
    /// Wraps one stage row. stage_type and stage_type_value default to 0 when missing, and all
    /// other keys are required. stage_type picks the rule in CheckStageType, and stage_type_value
    /// is the value each deck cat must match.
    /// </summary>
    public class DATA_STAGE : DATABASE
    {
        public DATA_STAGE(object obj)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)obj;

            stage_id = toInt(data["stage_id"]);
            area_id = toInt(data["area_id"]);
            stage_name = toString(data["stage_name"]);
            battle_num = toInt(data["battle_num"]);
            stage_lv = toInt(data["stage_lv"]);
            stage_get_bell = toInt(data["stage_get_bell"]);
            stage_is_proroge = toBool(data["stage_is_proroge"]);
            stage_is_epilogue = toBool(data["stage_is_epilogue"]);
            stage_is_boss = toBool(data["stage_is_boss"]);
            stage_start_time = toString(data["stage_start_time"]);
            stage_end_time = toString(data["stage_end_time"]);
            event_status = toInt(data["event_status"]);
            stage_type = data.ContainsKey("stage_type") ? toInt(data["stage_type"]) : 0;
            stage_type_value = data.ContainsKey("stage_type_value") ? toInt(data["stage_type_value"]) : 0;
            no_continue = toInt(data["no_continue"]);
        }
        public int stage_id { get; private set; }
        public int area_id { get; private set; }
        public string stage_name { get; private set; }
        public int battle_num { get; private set; }
        public int stage_lv { get; private set; }
        public int stage_get_bell { get; private set; }
        public bool stage_is_proroge { get; private set; }
        public bool stage_is_epilogue { get; private set; }
        public bool stage_is_boss { get; private set; }
        public string stage_start_time { get; private set; }
        public string stage_end_time { get; private set; }
        public int event_status { get; private set; }
        public int stage_type { get; private set; }
        public int stage_type_value { get; private set; }
        public int no_continue { get; private set; }
    }

    /// <summary>
    /// reward_name is optional here and becomes empty when absent.
    /// </summary>
    public class DATA_STAGE_REWARD : DATABASE
    {
        public DATA_STAGE_REWARD(object obj)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)obj;

            stage_id = toInt(data["stage_id"]);
            clear_times = toInt(data["clear_times"]);
            reward_type = toInt(data["reward_type"]);
            reward_id = toInt(data["reward_id"]);
            reward_num = toInt(data["reward_num"]);
            reward_name = data.ContainsKey("reward_name") ? toString(data["reward_name"]) : string.Empty;
        }
        public int stage_id { get; private set; }
        public int clear_times { get; private set; }
        public int reward_type { get; private set; }
        public int reward_id { get; private set; }
        public int reward_num { get; private set; }
        public string reward_name { get; private set; }
    }

    /// <summary>
    /// The three table properties are comma-separated integer lists parsed with toIntArray.
    /// </summary>
    public class DATA_STAGE_ENEMY : DATABASE
    {
        public DATA_STAGE_ENEMY(object obj)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)obj;

            stage_id = toInt(data["stage_id"]);
            battle_id = toInt(data["battle_id"]);
            enemy_no = toInt(data["enemy_no"]);
            enemy_id = toInt(data["enemy_id"]);
            enemy_element = toInt(data["enemy_element"]);
            enemy_weapon = toInt(data["enemy_weapon"]);
            enemy_hp = toInt(data["enemy_hp"]);
            enemy_atk = toInt(data["enemy_atk"]);
            enemy_get_exp = toInt(data["enemy_get_exp"]);
            enemy_wait_table = toIntArray(data["enemy_wait_table"]);
            enemy_skill_table = toIntArray(data["enemy_skill_table"]);
            drop_cat_table = toIntArray(data["drop_cat_table"]);
        }
        public int stage_id { get; private set; }
        public int battle_id { get; private set; }
        public int enemy_no { get; private set; }
        public int enemy_id { get; private set; }
        public int enemy_element { get; private set; }
        public int enemy_weapon { get; private set; }
        public int enemy_hp { get; private set; }
        public int enemy_atk { get; private set; }
        public int enemy_get_exp { get; private set; }
        public int[] enemy_wait_table { get; private set; }
        public int[] enemy_skill_table { get; private set; }
        public int[] drop_cat_table { get; private set; }
    }

    /// <summary>
    /// Values are turned into strings before the helpers parse them. reward_name is required here,
    /// unlike in DATA_STAGE_REWARD.
    /// </summary>
    public class EVENT_POINT_REWARD : DATABASE
    {
        public EVENT_POINT_REWARD(object obj)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)obj;

            area_id = toInt(data["area_id"].ToString());
            event_point = toInt(data["event_point"].ToString());
            reward_type = toInt(data["reward_type"].ToString());
            reward_id = toInt(data["reward_id"].ToString());
            reward_num = toInt(data["reward_num"].ToString());
            is_max = toBool(data["is_max"].ToString());
            repeat_reward_point = toInt(data["repeat_reward_point"].ToString());
            reward_name = data["reward_name"].ToString();
        }
        public int area_id { get; private set; }
        public int event_point { get; private set; }
        public int reward_type { get; private set; }
        public int reward_id { get; private set; }
        public int reward_num { get; private set; }
        public bool is_max { get; private set; }
        public int repeat_reward_point { get; private set; }
        public string reward_name { get; private set; }
    }

    /// <summary>
    /// Two constructors: the int one builds the fallback record in getUserEventPoint, and the
    /// object one parses the stored entry.
    /// </summary>
    public class USER_EVENT_POINT : DATABASE
    {
        public USER_EVENT_POINT(int user_id, int area_id, int event_point)
        {
            this.user_id = user_id;
            this.area_id = area_id;
            this.event_point = event_point;
        }
        public USER_EVENT_POINT(object obj)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)obj;

            user_id = toInt(data["user_id"].ToString());
            area_id = toInt(data["area_id"].ToString());
            event_point = toInt(data["event_point"].ToString());
        }
        public int user_id { get; private set; }
        public int area_id { get; private set; }
        public int event_point { get; private set; }
    }

    /// <summary>
    /// Player progress row for an area. area_is_clear drives findCurrentArea.
    /// </summary>
    public class USER_AREA : DATABASE
    {
        public USER_AREA(object obj)
        {
            Dictionary<string, object> user_area = (Dictionary<string, object>)obj;

            user_id = toInt(user_area["user_id"]);
            area_id = toInt(user_area["area_id"]);
            area_is_clear = toBool(user_area["area_is_clear"]);
            create_time = toString(user_area["create_time"]);
            last_update_time = toString(user_area["last_update_time"]);
        }
        public int user_id { get; private set; }
        public int area_id { get; private set; }
        public bool area_is_clear { get; private set; }
        public string create_time { get; private set; }
        public string last_update_time { get; private set; }
    }

    /// <summary>
    /// A stage_clear_times above 0 counts as cleared in findCurrentStage, and the value is also
    /// shown on the stage button.
    /// </summary>
    public class USER_STAGE : DATABASE
    {
        public USER_STAGE(object obj)
        {
            Dictionary<string, object> user_stage = (Dictionary<string, object>)obj;

            user_id = toInt(user_stage["user_id"]);
            stage_id = toInt(user_stage["stage_id"]);
            stage_clear_times = toInt(user_stage["stage_clear_times"]);
            create_time = toString(user_stage["create_time"]);
            last_update_time = toString(user_stage["last_update_time"]);
        }
        public int user_id { get; private set; }
        public int stage_id { get; private set; }
        public int stage_clear_times { get; private set; }
        public string create_time { get; private set; }
        public string last_update_time { get; private set; }
    }

    /// <summary>
    /// Deck cat row whose properties, unlike the other wrappers, have public setters. deck_no and
    /// deck_order place the cat in a deck, and element, weapon_type and cat_color are what the
    /// stage-type checks compare. user_cat_name is read from the cat_name key.
    /// </summary>
    public class USER_CAT : DATABASE
    {
        public USER_CAT(object obj)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)obj;

            user_cat_id = toInt(data["user_cat_id"]);
            user_id = toInt(data["user_id"]);
            cat_id = toInt(data["cat_id"]);
            user_cat_name = toString(data["cat_name"]);
            deck_no = toInt(data["deck_no"]);
            deck_order = toInt(data["deck_order"]);
            cat_love = toInt(data["cat_love"]);
            cat_lv = toInt(data["cat_lv"]);
            cat_lv_cap = toInt(data["cat_lv_cap"]);
            cat_max_lv = toInt(data["cat_max_lv"]);
            cat_exp = toInt(data["cat_exp"]);
            cat_max_hp = toInt(data["cat_max_hp"]);
            cat_max_hp_camera_plus = toInt(data["cat_max_hp_camera_plus"]);
            cat_love_max_hp = toInt(data["cat_love_max_hp"]);
            cat_hp = toInt(data["cat_hp"]);
            cat_hp_recover_time = toString(data["cat_hp_recover_time"]);
            cat_atk = toInt(data["cat_atk"]);
            cat_atk_camera_plus = toInt(data["cat_atk_camera_plus"]);
            cat_love_atk = toInt(data["cat_love_atk"]);
            cat_speed = toInt(data["cat_speed"]);
            cat_speed_camera_plus = toInt(data["cat_speed_camera_plus"]);
            element = toInt(data["element"]);
            cat_rarity = toInt(data["cat_rarity"]);
            weapon_type = toInt(data["weapon_type"]);
            mood = toInt(data["mood"]);
            mood_recover_time = toString(data["mood_recover_time"]);
            next_nade_time = toString(data["next_nade_time"]);
            cat_leader_skill_id = toInt(data["cat_leader_skill_id"]);
            cat_skill_id = toInt(data["cat_skill_id"]);
            feature_id1 = toInt(data["feature_id1"]);
            feature_id2 = toInt(data["feature_id2"]);
            feature_id3 = toInt(data["feature_id3"]);
            create_time = toString(data["create_time"]);
            last_update_time = toString(data["last_update_time"]);
            cat_start_exp = toInt(data["cat_start_exp"]);
            cat_next_exp = toInt(data["cat_next_exp"]);
            cat_chara_id = toInt(data["cat_chara_id"]);
            limit_break_need_num = toInt(data["limit_break_need_num"]);
            cat_color = toInt(data["cat_color"]);
        }
        public int user_cat_id { get; set; }
        public int user_id { get; set; }
        public int cat_id { get; set; }
        public string user_cat_name { get; set; }
        public int deck_no { get; set; }
        public int deck_order { get; set; }
        public int cat_love { get; set; }
        public int cat_lv { get; set; }
        public int cat_lv_cap { get; set; }
        public int cat_max_lv { get; set; }
        public int cat_exp { get; set; }
        public int cat_max_hp { get; set; }
        public int cat_max_hp_camera_plus { get; set; }
        public int cat_love_max_hp { get; set; }
        public int cat_hp { get; set; }
        public string cat_hp_recover_time { get; set; }
        public int cat_atk { get; set; }
        public int cat_atk_camera_plus { get; set; }
        public int cat_love_atk { get; set; }
        public int cat_speed { get; set; }
        public int cat_speed_camera_plus { get; set; }
        public int element { get; set; }
        public int cat_rarity { get; set; }
        public int weapon_type { get; set; }
        public int mood { get; set; }
        public string mood_recover_time { get; set; }
        public string next_nade_time { get; set; }
        public int cat_leader_skill_id { get; set; }
        public int cat_skill_id { get; set; }
        public int feature_id1 { get; set; }
        public int feature_id2 { get; set; }
        public int feature_id3 { get; set; }
        public string create_time { get; set; }
        public string last_update_time { get; set; }
        public int cat_start_exp { get; set; }
        public int cat_next_exp { get; set; }
        public int cat_chara_id { get; set; }
        public int limit_break_need_num { get; set; }
        public int cat_color { get; set; }
    }

    /// <summary>
    /// Friend row: user_id comes from the friend_id key, and status is true only when the raw value
    /// is 2. Rarity and element are cast straight to their enums with no range check.
    /// </summary>
    public class USER_FRIEND : DATABASE
    {
        public USER_FRIEND(object obj)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)obj;

            user_id = toInt(data["friend_id"]);
            status = toInt(data["status"]) == 2;
            friend_name = toString(data["friend_name"]);
            friend_player_lv = toInt(data["friend_player_lv"]);
            cat_id = toInt(data["cat_id"]);
            cat_rarity = (RarityConst)toInt(data["cat_rarity"]);
            cat_element = (ElementConst)toInt(data["cat_element"]);
            cat_lv = toInt(data["cat_lv"]);
            cat_leader_skill_id = toInt(data["cat_leader_skill_id"]);
        }
        public int user_id { get; set; }
        public bool status { get; set; }
        public string friend_name { get; set; }
        public int friend_player_lv { get; set; }
        public int cat_id { get; set; }
        public RarityConst cat_rarity { get; set; }
        public ElementConst cat_element { get; set; }
        public int cat_lv { get; set; }
        public int cat_leader_skill_id { get; set; }
    }
}
