/*
 * Runs the cat list screen: it shows the player's reserve cats, opens a detail view for one cat,
 * and lets the player pick up to REMOVE_CAT_NUM_MAX cats to exchange for bells. Awake converts the
 * loaded user data into the dbUserCat, dbDataCat, skill and bell-exchange caches through initScene
 * and ConvertData, then builds the reserve zone, buttons and summary zone and wires their
 * callbacks back into this class. Opening a cat fetches its master data, upserts it into the
 * caches, and builds a CardDetailData for the shared detail prefab. Any change made from the
 * detail view runs the same reload chain: re-init the deck data, destroy the return button, rerun
 * initScene, and reopen the detail view for the cat held in powerUpCat.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DeckEditDB;



public class CatListMain : SceneBase
{
    /// <summary>
    /// Prefabs and scene objects assigned in the inspector; initScene and the detail callbacks
    /// instantiate or toggle them.
    /// </summary>
    public GameObject reserveZonePrefab;
    public GameObject SortMenuPrefab;
    public GameObject buttonHomePrefab;
    public GameObject buttonReturnPrefab;
    public GameObject buttonOpenSortMenuPrefab;
    public GameObject CardDetailPrefab;
    public GameObject CatSummaryZonePrefab;
    public GameObject itemUseWindow;
    public GameObject limitBreakItemUseWindow;
    public GameObject evoItemUseWindow;
    public GameObject evolutionPrefab;
    public GameObject tutorialPrefab;
    public GameObject titleCatList;
    public GameObject titleDetail;
    public GameObject spreadPrefab;
    public GameObject accessorySlotPrefab;
    public GameObject accessoryMainPrefab;
    public GameObject cafeButtonPrefab;
    /// <summary>
    /// The spread button object is created once in initScene and then reused; the detail view shows
    /// it and the list view hides it.
    /// </summary>
    GameObject spread;
    private ButtonSpread buttonSpread;
    private AccessorySlot accessorySlot;
    private AccessoryMain accessoryMain;
    private GameObject cafeButtonObj;
    private ButtonCafe buttonCafe;
    // Deckで消費される除去できる猫の最大数
    public const int REMOVE_CAT_NUM_MAX = 10;
    /// <summary>
    /// Caches rebuilt by ConvertData; dbUserCat is also replaced after a removal and passed by ref
    /// to the reserve zone so it can re-sort it.
    /// </summary>
    private List<USER_CAT> dbUserCat;
    private List<DATA_CAT> dbDataCat;
    private List<DATA_CAT_SKILL> dbDataCatSkill;
    private List<DATA_CAT_LEADER_SKILL> dbDataCatLeaderSkill;
    /// <summary>
    /// Per-rarity bell rates used by UpdateCatSummaryZone; ConvertData fills only the N, R and SR
    /// entries.
    /// </summary>
    private Dictionary<RarityConst, CAT_BELL_EXCHANGE> dictCatBellExchange;
    private ReserveZone compoReserveZone;
    private DeckEditSortMenu compoSortMenu;
    private DeckEditButton compoHomeBtn;
    private DeckEditButton compoReturnBtn;
    private DeckEditButton compoOkButton;
    private DeckEditOpenSortMenuButton compoOpenSortMenuBtn;
    private CardDetailPrefab compoCardDetailPrefab;
    private CatSummaryZone compoCatSummaryZone;
    private GameObject objTitleCatList;
    private GameObject objEvolutionItemWindow;
    /// <summary>
    /// Last cat opened in the detail view; every reload chain reopens this cat by its USER_CAT_ID,
    /// so it must be set before any of those chains runs.
    /// </summary>
    private ReserveCat powerUpCat;
    private List<int> listSelectUserCatID;       // 猫除去タブで選択している猫のuserCatID

    /// <summary>
    /// Builds the screen straight away only when user data is already loaded; otherwise it requests
    /// catListInit with no completion callback. Afterwards it shows at most one tutorial: CAT_LIST
    /// is checked first, CAT_BYE only when CAT_LIST is not enabled.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // A null dbUserData means the data has not been fetched yet, and ConvertData would have
        // nothing to iterate.
        if (LoadDataBase<UserCatDeckData>.Instance.dbUserData == null)
        {
            LoadDataBase<UserCatDeckData>.Instance.catListInit(null);
          
        }
        else
        {
            initScene();
       
        }
        //TUTORIAL ONCE
        if(Tutorial.getEnable(TutorialState.CAT_LIST))
        {
            Tutorial.Instantiate(tutorialPrefab, TutorialState.CAT_LIST, () =>
                {
                    PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.CAT_LIST),1);
                    PlayerPrefs.Save();
                }, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);
        }
        else if(Tutorial.getEnable(TutorialState.CAT_BYE))
        {
            Tutorial.Instantiate(tutorialPrefab, TutorialState.CAT_BYE, () =>
                {
                    PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.CAT_BYE),1);
                    PlayerPrefs.Save();
                }, TutorialCtrlState.TUTORIAL_SHOT );
        }
    }

    /// <summary>
    /// A no-op when the cat cafe button was never wired up because the detail prefab had no cafe
    /// button.
    /// </summary>
    private void cafeButtonActive(bool flg)
    {
        if (buttonCafe == null) return;
        buttonCafe.enabled = flg;
    }

    /// <summary>
    /// Runs on the first build and again on every reload, so each block either reuses an object it
    /// built once (card detail, spread) or destroys the old instance before making a new one. The
    /// return button is the exception: it is always instantiated fresh, and callers must destroy
    /// the previous one before calling this.
    /// </summary>
    private void initScene()
    {
        
        listSelectUserCatID = new List<int>();

        // ネイティブから送信されたJSONデータを変換
        ConvertData();

        // Reads the "Panel" object in the scene, which becomes the parent of the card detail
        // prefab.
        GameObject referenceObj = GameObject.Find("Panel").gameObject;

        // A destroyed Unity object compares equal to null, so after the limit-break or evolution
        // path destroys the card detail, the next initScene builds a new detail with a new
        // accessory slot.
        if (compoCardDetailPrefab == null)
        {
            GameObject CardPrefabObject = Instantiate(this.CardDetailPrefab) as GameObject;
            CardPrefabObject.transform.parent = referenceObj.transform;
            CardPrefabObject.transform.localPosition = Vector3.zero;
            CardPrefabObject.transform.localScale = Vector3.one;
            CardPrefabObject.SetActive(false);
            compoCardDetailPrefab = CardPrefabObject.GetComponent<CardDetailPrefab>();
            // After a rename in the detail view, the whole screen reloads so the new name reaches
            // both dbUserCat and the list.
            compoCardDetailPrefab.info.renameEndFunc = UpdateCatPowerUpData;
            //Accessory
            GameObject objslotPrefab = (GameObject)Instantiate(accessorySlotPrefab);
            // The accessory slot is a child of the detail, so it shows and hides with it; it sits
            // at local (-500, 550, 0) and keeps the prefab's own scale.
            objslotPrefab.transform.parent = compoCardDetailPrefab.gameObject.transform;
            objslotPrefab.transform.localPosition = new Vector3(-500, 550, 0);
            objslotPrefab.transform.localScale = accessorySlotPrefab.transform.localScale;

            accessorySlot = objslotPrefab.GetComponent<AccessorySlot>();

            // CatCafeボタンが表示されているときだけ機能する
            if (compoCardDetailPrefab.catCafeButton != null)
            {
                // The cafe button is found at "root/button" under the detail's cafe object. Its
                // start and end callbacks hide the detail while the cafe runs and show it again
                // afterwards.
                cafeButtonObj = compoCardDetailPrefab.catCafeButton;
                buttonCafe = cafeButtonObj.transform.FindChild("root/button").GetComponent<ButtonCafe>();
                buttonCafe.startCallBackFunc = () =>
                {
                    compoCardDetailPrefab.gameObject.SetActive(false);
                };
                buttonCafe.endCallBackFunc = () =>
                {
                    compoCardDetailPrefab.gameObject.SetActive(true);
                };
                // When the cafe effect starts, the detail, return button, spread, both titles and
                // the cafe button itself are hidden.
                buttonCafe.startEffectFunc = () =>
                {
                    compoCardDetailPrefab.gameObject.SetActive(false);
                    compoReturnBtn.gameObject.SetActive(false);
                    spread.SetActive(false);
                    objTitleCatList.SetActive(false);
                    titleDetail.SetActive(false);
                    cafeButtonActive(false);
                };
                // When the effect ends, the screen runs the usual reload chain for powerUpCat and
                // then opens the cafe menu on the rebuilt detail view.
                buttonCafe.endEffectFunc = () =>
                {
                    NowLoading.setVisible(true, true);
                    LoadDataBase<UserCatDeckData>.Instance.deckEditInit(() =>
                        {
                            GameObject.Destroy(compoReturnBtn.gameObject);
                            compoReturnBtn = null;
                            initScene();
                            NowLoading.setVisible(true, false);
                            // ConvertData inside initScene has just emptied the master caches, so
                            // the SetData calls must run before cbGetCatEvolutionCondition or
                            // GetDataCat would find nothing.
                            LoadDataBase<EvolutionData>.Instance.GetCatEvolutionCondition(powerUpCat.USER_CAT_ID,
                                (cat_data, cat_data_skill, cat_data_leader_skill) =>
                                {
                                    // ネイティブから送信されたJSONデータを変換
                                    SetDataCat(cat_data);
                                    SetDataCatSkill(cat_data_skill);
                                    SetDataCatLeaderSkill(cat_data_leader_skill);
                                    SetDataAccessory(powerUpCat.USER_CAT_ID);
                                    NowLoading.setVisible(true, false);
                                    cbGetCatEvolutionCondition(powerUpCat);
                                    NowLoading.setVisible(false, false);
                                    buttonCafe.openCafeMenu();
                                }
                            );
                        }, 0);
                };
                // The cafe button stays disabled in list view and is enabled by
                // cbGetCatEvolutionCondition when a cat is opened.
                cafeButtonActive(false);
            }
        }

        // リザーブ猫ゾーンの生成
        if (compoReserveZone != null)
        {
            // The reserve zone owns a separate window object that is not its child, so that window
            // has to be destroyed as well.
            if (compoReserveZone.gameObjectWindow != null) Destroy(compoReserveZone.gameObjectWindow);
            Destroy(compoReserveZone.gameObject);
        }
        // dbUserCat is passed by ref so the zone works on the same list this class holds.
        GameObject reserveZoneObj = ReserveZone.Instantiate(reserveZonePrefab, ref dbUserCat);
        compoReserveZone = reserveZoneObj.transform.GetComponent<ReserveZone>();
        compoReserveZone.editMode = ReserveZone.EDIT_MODE.LIST;
        compoReserveZone.CB_SELECT = SelectReserveCat;
        compoReserveZone.CB_INFO = DispCatInfo;
        // After a sort, the label on the sort button is updated to the chosen key.
        compoReserveZone.OnSortEnd = (ReserveZone.SORT_KEY key) => { compoOpenSortMenuBtn.ChangeSortText(key); };
        // Toggling a lock refetches the cat list through UpdateLockStatus so the lock flags in
        // dbUserCat stay current.
        compoReserveZone.OnLockEnd = UpdateLockStatus;


        // ホームボタンの生成
        if (compoHomeBtn != null) Destroy(compoHomeBtn.gameObject);
        GameObject buttonHomeObj = (GameObject)Instantiate(buttonHomePrefab);
        compoHomeBtn = buttonHomeObj.GetComponent<DeckEditButton>();


        // 戻るボタンの生成
        GameObject buttonReturnObj = (GameObject)Instantiate(buttonReturnPrefab);
        compoReturnBtn = buttonReturnObj.GetComponent<DeckEditButton>();
        compoReturnBtn.gameObject.SetActive(false);
        compoReturnBtn.CB_ACTION = CloseCatInfo;


        // 猫ステータスゾーンの生成
        if (compoCatSummaryZone != null) Destroy(compoCatSummaryZone.gameObject);
        GameObject objCatSummaryZone = (GameObject)Instantiate(CatSummaryZonePrefab);
        compoCatSummaryZone = objCatSummaryZone.GetComponent<CatSummaryZone>();
        // The summary zone's OK button starts the removal confirmation, and switching tabs clears
        // the current removal picks.
        compoCatSummaryZone.CB_OK_BUTTON = RemoveCatConfirme;
        compoCatSummaryZone.CB_TAB_BUTTON = UpdateCheckMark;


        // The title is looked up by name only the first time and the cached reference is used on
        // later reloads.
        objTitleCatList = objTitleCatList ?? GameObject.Find("titleCatList");
        objTitleCatList.SetActive(true);
        // ソートゾーンの生成
        if (compoOpenSortMenuBtn != null) Destroy(compoOpenSortMenuBtn.gameObject);
        GameObject objOpenSortMenuBtn = (GameObject)Instantiate(buttonOpenSortMenuPrefab);
        compoOpenSortMenuBtn = objOpenSortMenuBtn.GetComponent<DeckEditOpenSortMenuButton>();
        // The sort label starts at ID_DESC after every rebuild.
        compoOpenSortMenuBtn.ChangeSortText(ReserveZone.SORT_KEY.ID_DESC);
        // ソートボタンが押されたときのコールバック関数
        compoOpenSortMenuBtn.CB_ACTION =
            delegate(GameObject objOpenSortMenuBtn_)
            {
                // While the sort menu is open, the reserve zone, its window, the summary zone and
                // the sort button stop taking touches; the menu's callback turns all of them back
                // on.
                compoReserveZone.TOUCH_ENABLE = false;
                compoCatSummaryZone.TOUCH_ENABLE = false;
                compoReserveZone.SetWindowTouch(false);
                compoOpenSortMenuBtn.TOUCH_ENABLE = false;

                GameObject objSortMenu = (GameObject)Instantiate(SortMenuPrefab);
                compoSortMenu = objSortMenu.GetComponent<DeckEditSortMenu>();
                compoSortMenu.CB_ACTION =
                delegate(GameObject objSortBtn)
                {
                    compoReserveZone.TOUCH_ENABLE = true;
                    compoCatSummaryZone.TOUCH_ENABLE = true;
                    DeckEditSortButton compoSortBtn = objSortBtn.GetComponent<DeckEditSortButton>();
                    // IGNORE leaves the order and the label as they are but still closes the menu
                    // and restores touch.
                    if (compoSortBtn.sort != ReserveZone.SORT_KEY.IGNORE)
                    {
                        compoReserveZone.DispReserveUpdate(ref dbUserCat, compoSortBtn.sort);
                        compoOpenSortMenuBtn.ChangeSortText(compoSortBtn.sort);
                    }
                    compoReserveZone.SetWindowTouch(true);
                    compoOpenSortMenuBtn.TOUCH_ENABLE = true;
                    Destroy(compoSortMenu.gameObject);
                };
        };

        //spread生成
        if (spread == null)
        {
            // Created at world position (1.6, 1.65). While the spread button runs, the detail
            // buttons are disabled and are re-enabled when it finishes.
            spread = (GameObject)Instantiate(spreadPrefab, new Vector3(1.6f, 1.65f), Quaternion.identity);
            spread.SetActive(false);
            buttonSpread = spread.transform.FindChild("root/button").GetComponent<ButtonSpread>();
            buttonSpread.setPushCallback(() =>
                {
                    compoCardDetailPrefab.buttunEnabled = false;
                });
            buttonSpread.setFinishCallback(() =>
                {
                    compoCardDetailPrefab.buttunEnabled = true;
                });
        }
        


        // With an empty selection this shows only the reserve count and capacity, with zero
        // removals and zero bells.
        UpdateCatSummaryZone();
    }

    /// <summary>
    /// 除去猫選択状況リストクリア、チェックマーク消去
    /// </summary>
    /// <param name="tab"></param>
    private void UpdateCheckMark(CatSummaryZone.Tab tab)
    {
        // Clears every check mark and the pick list whenever the summary tab changes, so picks
        // never carry over into another tab.
        foreach (int userCatId in listSelectUserCatID)
        {
            compoReserveZone.SetCheckMark(userCatId, false);
        }
        listSelectUserCatID.Clear();
        UpdateCatSummaryZone();
    }

    /// <summary>
    /// 猫管理情報UI再表示
    /// </summary>
    private void UpdateCatSummaryZone()
    {
        // Adds up the bells the current removal picks would give and sends the totals to the
        // summary zone together with reserve and removal counts and their limits.
        int reserveCnt = dbUserCat.Count;
        int reserveMax = LoadDataBase<UserCatDeckData>.Instance.catMax;
        int removeCnt = listSelectUserCatID.Count;
        int removeCntMax = REMOVE_CAT_NUM_MAX;
        int bell = 0;
        int goldBell = 0;
        foreach (int userCatId in listSelectUserCatID)
        {
            USER_CAT userCat = GetUserCat(userCatId);
            CAT_BELL_EXCHANGE belExchangeRate;
            // A rarity with no entry in dictCatBellExchange adds no base bells, but it still adds
            // the camera bonus to the gold bells below.
            if (dictCatBellExchange.TryGetValue((RarityConst)userCat.cat_rarity, out belExchangeRate))
            {
                // Level 1 earns only the base amount. For example, bell_base 100, bell_lv_coef 5
                // and cat_lv 11 give 100 + 5 × 10 = 150 bells.
                bell += belExchangeRate.bell_base + (belExchangeRate.bell_lv_coef * (userCat.cat_lv - 1));
                goldBell += belExchangeRate.bellgold_base + (belExchangeRate.bellgold_lv_coef * (userCat.cat_lv - 1));
            }
            // Each cat adds a tenth of its camera HP and ATK bonuses, truncated; bonuses of 18 and
            // 7 give (int)(25 / 10f) = 2 gold bells.
            goldBell += (int)((userCat.cat_max_hp_camera_plus + userCat.cat_atk_camera_plus) / 10f);
        }
        compoCatSummaryZone.SetInfomation(reserveCnt, reserveMax, removeCnt, removeCntMax, bell, goldBell);
    }

    /// <summary>
    /// 猫ロック情報更新中処理表示
    /// </summary>
    private void UpdateLockStatus()
    {
        // Refetches the cat list, rebuilds the caches and hands the new list to the reserve zone,
        // with the loading indicator shown while the request runs.
        NowLoading.setVisible(true,false);
        LoadDataBase<UserCatDeckData>.Instance.catListInit(() =>
            {
                ConvertData();
                // ConvertData has created a new list instance, so the zone must be given the new
                // reference.
                compoReserveZone.UpdateDBUserCat(ref dbUserCat);
                NowLoading.setVisible(false, false);
            });        
    }


    /// <summary>
    /// リザーブ猫選択時
    /// </summary>
    /// <param name="obj">選択した猫</param>
    private void SelectReserveCat(GameObject obj)
    {
        // 除去した猫が選択された場合
        if (compoCatSummaryZone.mode == CatSummaryZone.Tab.Remove)
        {
            ReserveCat compoSelectReserveCat = obj.GetComponent<ReserveCat>();

            // 猫ロック処理
            if (compoSelectReserveCat.IsLock)
            {
                // Locked cats cannot be picked for removal, so the tap is ignored and the summary
                // is not redrawn.
                return;
            }

            // 選択した猫ならば外す
            if (listSelectUserCatID.Contains(compoSelectReserveCat.USER_CAT_ID))
            {
                // Tapping a picked cat again unpicks it; the toggle means a cat can never be in
                // the list twice.
                listSelectUserCatID.Remove(compoSelectReserveCat.USER_CAT_ID);
                compoSelectReserveCat.Check = false;
            }
            // 選択してない猫ならば追加
            else
            {
                // 除去マックスならば
                if (listSelectUserCatID.Count >= REMOVE_CAT_NUM_MAX)
                {
                    // メッセージ
                    string popupMessage = "これ以上選べないにゃ！";
                    string popupButtonTextOk = "お別れ";
                    // When REMOVE_CAT_NUM_MAX cats are already picked, a new pick is refused and
                    // only an OK dialog is shown.
                    DialogPopup.popup(confirmPopupPrefab, popupMessage, popupButtonTextOk, null, null,
                        DialogPopup.Type.OK);
                }
                else
                {
                    listSelectUserCatID.Add(compoSelectReserveCat.USER_CAT_ID);

                    // The zone gets the whole pick list after each addition so it can keep its own
                    // view of the selection in step.
                    compoReserveZone.SetListSelect(listSelectUserCatID);

                    compoSelectReserveCat.Check = true;
                }
            }
            UpdateCatSummaryZone();
        }
    }


    /// <summary>
    /// 猫データ表示（SetData）
    /// </summary>
    /// <param name="obj">猫データ表示ボタン</param>
    private void DispCatInfo(GameObject obj)
    {
        // The info button is a child of the ReserveCat, so the cat is read from its parent
        // transform.
        ReserveCat compoReserveCat = obj.transform.parent.GetComponent<ReserveCat>();
        // Fetches evolution conditions and master data for the cat, upserts them into the caches,
        // fills the accessory slots, and then opens the detail view.
        LoadDataBase<EvolutionData>.Instance.GetCatEvolutionCondition(compoReserveCat.USER_CAT_ID,
            (cat_data, cat_data_skill, cat_data_leader_skill) =>
            {
                // ネイティブから送信されたJSONデータを変換
                SetDataCat(cat_data);
                SetDataCatSkill(cat_data_skill);
                SetDataCatLeaderSkill(cat_data_leader_skill);
                SetDataAccessory(compoReserveCat.USER_CAT_ID);
                cbGetCatEvolutionCondition(compoReserveCat);
            }
                          );


    }

    /// <summary>
    /// Builds the detail view for one cat. It looks the cat up in dbUserCat and dbDataCat, so the
    /// matching SetDataCat must already have run, and it records the cat in powerUpCat for later
    /// reloads. It then hides the list UI and shows the detail UI.
    /// </summary>
    private void cbGetCatEvolutionCondition(ReserveCat compoReserveCat)
    {

        powerUpCat = compoReserveCat;
        USER_CAT userCat = GetUserCat(compoReserveCat.USER_CAT_ID);
        DATA_CAT dataCat = GetDataCat(compoReserveCat.CAT_ID);


        // Numbers are passed to the detail as strings. weapon_type is 1-based: a weapon_type of 1
        // reads entry 0 of catWeaponName.
        CardDetailData info = new CardDetailData
        {
            user_cat_id = userCat.user_cat_id,
            cat_id = userCat.cat_id,
            chara_id = userCat.cat_chara_id,
            element = (ElementConst)userCat.element,
            cat_rarity = (RarityConst)userCat.cat_rarity,
            cat_color = (CatColorConst)dataCat.cat_color,
            cat_name = userCat.user_cat_name,
            weapon_type = CatWeaponNameConst.catWeaponName[dataCat.weapon_type-1],
            cat_love = userCat.cat_love.ToString(),
            cat_lv = userCat.cat_lv.ToString(),
            cat_max_lv = userCat.cat_max_lv.ToString(),
            cat_exp = userCat.cat_exp.ToString(),
            cat_next_exp = userCat.cat_next_exp.ToString(),
            cat_start_exp = userCat.cat_start_exp.ToString(),
            cat_max_hp = userCat.cat_max_hp.ToString(),
            cat_love_max_hp = userCat.cat_love_max_hp.ToString(),
            cat_love_atk = userCat.cat_love_atk.ToString(),
            cat_hp = userCat.cat_hp.ToString(),
            cat_atk = userCat.cat_atk.ToString(),
            cat_speed = userCat.cat_speed.ToString(),
            cat_camera_bonus_hp = userCat.cat_max_hp_camera_plus.ToString(),
            cat_camera_bonus_atk = userCat.cat_atk_camera_plus.ToString(),
            cat_combo_max = userCat.cat_combo_max.ToString(),
            cat_combo_damage = userCat.cat_combo_damage.ToString(),
            cat_awake_lv = userCat.cat_awake_lv.ToString(),
            cat_grow_lv = userCat.cat_grow_lv.ToString(),
            cat_grow_max_lv = userCat.cat_grow_max_lv.ToString(),
            cat_def = userCat.cat_def.ToString()
        };

        // スキルは所持している猫だけなので
        DATA_CAT_SKILL datacatskill = GetDataCatSkill(userCat.cat_skill_id);
        // A missing skill or leader skill shows empty text in the detail instead of failing.
        info.cat_skill_name = datacatskill == null ? string.Empty : datacatskill.cat_skill_name;
        info.cat_skill_comment = datacatskill == null ? string.Empty : datacatskill.cat_skill_comment;
        DATA_CAT_LEADER_SKILL dataleaderskill = GetDataCatLeaderSkill(userCat.cat_leader_skill_id);
        info.cat_leader_skill_name = dataleaderskill == null ? string.Empty : dataleaderskill.cat_leader_skill_name;
        info.cat_leader_skill_comment = dataleaderskill == null ? string.Empty : dataleaderskill.cat_leader_skill_comment;

        info.cat_age = dataCat.cat_age.ToString();
        info.cat_birthday = dataCat.cat_birthday;
        info.cat_hobby = dataCat.cat_hobby;
        info.cat_talent = dataCat.cat_talent;
        info.cat_like = dataCat.cat_like;
        info.cat_hate = dataCat.cat_hate;
        info.cat_detail = dataCat.cat_detail;
        info.cast_name = dataCat.cast_name;
        info.illustrator_name = dataCat.illustrator_name;
        info.cat_comment = dataCat.cat_comment;

        info.evo_step_num = dataCat.evo_step_num;
        info.featureID_1 = dataCat.feature_id1;
        info.featureID_2 = dataCat.feature_id2;
        info.featureID_3 = dataCat.feature_id3;

        // Power-up is always shown and enabled. Evolution is shown only when the cat has an
        // evolved form (evo_after_id > 0) and is enabled for the OK, NG_GOLD_BELL_SHORTAGE and
        // NG_NOT_ENOUGH_LOVE conditions.
        KyoukaSinnkaButtonsInfo kyousinkaBtnInfo = new KyoukaSinnkaButtonsInfo
        {
            kyoukaDisp = true,
            sinnkaDisp = dataCat.evo_after_id > 0,
            kyoukaEnable = true,
            sinnkaEnable = (LoadDataBase<EvolutionData>.Instance.condition == EvolutionData.Condition.OK
            || LoadDataBase<EvolutionData>.Instance.condition == EvolutionData.Condition.NG_GOLD_BELL_SHORTAGE
            || LoadDataBase<EvolutionData>.Instance.condition == EvolutionData.Condition.NG_NOT_ENOUGH_LOVE),
            kyoukaCallback = (CardDetailData data) =>
            {
                UtilSound.playVolumeSE(SEConst.SE_OPEN_WINDOW);
                compoCardDetailPrefab.isEnabled = false;
                compoReturnBtn.gameObject.SetActive(false);
                spread.SetActive(false);
                cafeButtonActive(false);
                // Levels are compared as parsed strings: below max level the item use window
                // opens, and at max level (for example "50" of "50") the limit-break window opens
                // instead.
                if (int.Parse(data.cat_lv) < int.Parse(data.cat_max_lv))
                {
                    // Callbacks, in order: re-enable the detail when closed without a change, hide
                    // the detail, and show the detail again with a full reload.
                    ItemUseWindow.Instantiate(itemUseWindow, data.cat_id, userCat.user_cat_id,
                                              data,
                                              () => {
                                                  compoCardDetailPrefab.isEnabled = true;
                                                  compoReturnBtn.gameObject.SetActive(true);
                                                  spread.SetActive(true);
                                                  cafeButtonActive(true);
                                              },
                                              () =>
                                              {
                                                  compoCardDetailPrefab.gameObject.SetActive(false);
                                                  titleDetail.SetActive(false);
                                              }, //hide Card Detail
                                              ()=>
                                              {
                                                  compoCardDetailPrefab.gameObject.SetActive(true);
                                                  compoCardDetailPrefab.isEnabled = true;
                                                  UpdateCatPowerUpData();
                                                  compoReturnBtn.gameObject.SetActive(true);
                                                  spread.SetActive(true);
                                                  cafeButtonActive(true);
                                                  titleDetail.SetActive(true);
                                              });   //show Card Detail & update data
                }
                else
                {
                    // On success the detail gets the updated data and is then destroyed; the
                    // reload rebuilds it through initScene. The second callback restores the
                    // detail when the window closes.
                    LimitBreakItemUseWindow.Instantiate(limitBreakItemUseWindow, data.cat_id, userCat.user_cat_id, userCat.limit_break_need_num, data,
                                                        (updateData) =>
                                                        {
                                                            compoCardDetailPrefab.setData(updateData, true);
                                                            compoCardDetailPrefab.gameObject.SetActive(false);
                                                            GameObject.Destroy(compoCardDetailPrefab.gameObject);
                                                            //Update Data
                                                            UpdateCatPowerUpData();
                                                        },
                                                        () =>
                                                        {
                                                            compoCardDetailPrefab.gameObject.SetActive(true);
                                                            compoCardDetailPrefab.isEnabled = true;
                                                            compoReturnBtn.gameObject.SetActive(true);
                                                            spread.SetActive(true);
                                                            cafeButtonActive(true);
                                                        } );
                }

            },
            sinnkaCallback = (CardDetailData data) =>
            {
                compoCardDetailPrefab.isEnabled = false;
                objEvolutionItemWindow = EvoItemUseWindow.Instantiate(evoItemUseWindow,
                    () =>
                    {
                        // The evolution request runs only after the evolution item window
                        // confirms; the cancel callback just re-enables the detail.
                        LoadDataBase<EvolutionData>.Instance.Evolution(compoReserveCat.USER_CAT_ID,
                            () =>
                            {
                                GameObject.Destroy(compoCardDetailPrefab.gameObject);
                                GameObject.Destroy(objEvolutionItemWindow);
                                compoReturnBtn.gameObject.SetActive(false);
                                spread.SetActive(false);
                                cafeButtonActive(false);
                                objTitleCatList.SetActive(false);
                                titleDetail.SetActive(false);
                                int catIDBeforeEvo = LoadDataBase<EvolutionData>.Instance.evolutionCatIDBefore;
                                int catIDAfterevo = LoadDataBase<EvolutionData>.Instance.evolutionCatIDAfter;
                                // powerUpCat now carries the evolved cat ID, while the effect is
                                // shown with the ID from before evolution.
                                powerUpCat.CAT_ID = catIDAfterevo;
                                DBResult dbDropCat = LoadDataBase<EvolutionData>.Instance.dbDropCat;
                                // Each field of the drop record falls back to 0 or null when
                                // missing, and the record is passed to the evolution effect.
                                DropStatus dropStatus = new DropStatus(
                                    dbDropCat.getValue<int>("drop_cat_id", 0),
                                    dbDropCat.getValue<int>("drop_cat_chara_id", 0),
                                    (CatColorConst)dbDropCat.getValue<int>("drop_cat_color", 0),
                                    (RarityConst)dbDropCat.getValue<int>("drop_cat_rarity", 0),
                                    dbDropCat.getValue<string>("drop_cat_name", null),
                                    dbDropCat.getValue<string>("drop_cat_words", null),
                                    dbDropCat.getValue<int>("love", 0),
                                    dbDropCat.getValue<int>("add_love", 0),
                                    dbDropCat.getValue<int>("drop_cat_feature_id1", 0));

                                // When the effect finishes, the reload chain rebuilds the screen
                                // and reopens the evolved cat.
                                EvolutionEffect.Instantiate(evolutionPrefab, catIDBeforeEvo, dropStatus,
                                                            () =>
                                                            {
                                                                //猫詳細情報の更新
                                                                UpdateCatPowerUpData(); 
                                                            });
                            });
                    },
                    () =>
                    {
                        compoCardDetailPrefab.isEnabled = true;
                    }
                    );
            }  // EvolutionItemUseWindowへ
        };

        // Shows the detail, then hides the home button, reserve zone and its window, summary zone,
        // sort button and list title; CloseCatInfo reverses exactly these changes.
        compoCardDetailPrefab.setData(info, true, kyousinkaBtnInfo);
        compoCardDetailPrefab.gameObject.SetActive(true);
        compoReturnBtn.gameObject.SetActive(true);
        spread.SetActive(true);
        compoHomeBtn.gameObject.SetActive(false);
        compoReserveZone.gameObject.SetActive(false);
        compoReserveZone.gameObjectWindow.SetActive(false);
        compoCatSummaryZone.gameObject.SetActive(false);
        compoOpenSortMenuBtn.gameObject.SetActive(false);
        titleCatList.SetActive(false);//タイトルの消去
        titleDetail.SetActive(true);

        //Accessory
        LoadDataBase<AccessoryData>.Instance.setAccessorySlot(accessorySlot);

        // The cafe button is handed the same user and master records the detail shows.
        if (buttonCafe != null)
        {
            buttonCafe.userCatData = userCat;
            buttonCafe.catData = dataCat;
        }
        cafeButtonActive(true);
    }


    /// <summary>
    /// 猫データ表示（close）
    /// </summary>
    /// <param name="obj">CloseCard</param>
    private void CloseCatInfo(GameObject obj)
    {
        // Returns from the detail view to the list view by reversing the visibility changes made
        // in cbGetCatEvolutionCondition, and disables the cafe button.
        compoCardDetailPrefab.gameObject.SetActive(false);
        compoReturnBtn.gameObject.SetActive(false);
        spread.SetActive(false);
        compoHomeBtn.gameObject.SetActive(true);
        compoReserveZone.gameObject.SetActive(true);
        compoReserveZone.gameObjectWindow.SetActive(true);
        compoCatSummaryZone.gameObject.SetActive(true);
        compoOpenSortMenuBtn.gameObject.SetActive(true);
        titleCatList.SetActive(true);//タイトルの復活
        titleDetail.SetActive(false);
        cafeButtonActive(false);
    }

    private void CloseAccessory(GameObject obj)
    {
        // Puts the spread button back at (574, 594, 1), where SetDataAccessory had moved it to
        // (450, 594, 1).
        spread.transform.localPosition = new Vector3(574, 594, 1);

        // The accessory screen and its loaded data are released before the reload so the next open
        // starts empty.
        Destroy(LoadDataBase<AccessoryData>.Instance.accessoryMain.gameObject);
        LoadDataBase<AccessoryData>.Instance.deleteData();

        NowLoading.setVisible(true, false);
        // Runs the same reload chain as UpdateCatPowerUpData. initScene creates a new return
        // button whose action is again CloseCatInfo.
        LoadDataBase<UserCatDeckData>.Instance.deckEditInit(() =>
            {
                GameObject.Destroy(compoReturnBtn.gameObject);
                compoReturnBtn = null;
                initScene();
                NowLoading.setVisible(true, false);
                LoadDataBase<EvolutionData>.Instance.GetCatEvolutionCondition(powerUpCat.USER_CAT_ID,
                    (cat_data, cat_data_skill, cat_data_leader_skill) =>
                    {
                        // ネイティブから送信されたJSONデータを変換
                        SetDataCat(cat_data);
                        SetDataCatSkill(cat_data_skill);
                        SetDataCatLeaderSkill(cat_data_leader_skill);
                        SetDataAccessory(powerUpCat.USER_CAT_ID);
                        NowLoading.setVisible(true, false);
                        cbGetCatEvolutionCondition(powerUpCat);
                        NowLoading.setVisible(false, false);
                    }
                );
            },0);
        cafeButtonActive(true);
    }

    /// <summary>
    /// 画面更新
    /// </summary>
    private void UpdateCatPowerUpData()
    {
        // Reloads deck data from the source and rebuilds the whole screen, then reopens the detail
        // for powerUpCat so it shows current stats.
        NowLoading.setVisible(true, true);
        // The old return button is destroyed and cleared first because initScene always creates a
        // new one.
        LoadDataBase<UserCatDeckData>.Instance.deckEditInit(() =>
            {
                GameObject.Destroy(compoReturnBtn.gameObject);
                compoReturnBtn = null;
                initScene();
                NowLoading.setVisible(true, false);
                // initScene has reset the master caches, so the cat's data is fetched and upserted
                // again before the detail is rebuilt.
                LoadDataBase<EvolutionData>.Instance.GetCatEvolutionCondition(powerUpCat.USER_CAT_ID,
                    (cat_data, cat_data_skill, cat_data_leader_skill) =>
                    {
                        // ネイティブから送信されたJSONデータを変換
                        SetDataCat(cat_data);
                        SetDataCatSkill(cat_data_skill);
                        SetDataCatLeaderSkill(cat_data_leader_skill);
                        SetDataAccessory(powerUpCat.USER_CAT_ID);
                        NowLoading.setVisible(true, false);
                        cbGetCatEvolutionCondition(powerUpCat);
                        NowLoading.setVisible(false, false);
                    }
                );
            },0);
    }

    /// <summary>
    /// 除去選択の猫に間違いがないみょん？
    /// </summary>
    /// <param name="obj">まとめてボタン</param>
    private void RemoveCatConfirme(GameObject obj)
    {
        // タッチを禁止しておく
        compoReserveZone.TOUCH_ENABLE = false;

        // Touch on the reserve zone stays off until a dialog callback runs RemoveCatConfirmeEnd.
        int all = listSelectUserCatID.Count;

        // With nothing picked, no dialog is shown.
        if (all > 0)
        {
            string message = all.ToString() + "人とお別れしていいのにゃ？";

            int uCnt = 0;
            int sCnt = 0;
            int rCnt = 0;

            // Counts picks by rarity; only R, SR and UR are counted, so N cats add no warning
            // line.
            foreach (int userCatID in listSelectUserCatID)
            {
                USER_CAT userCat = GetUserCat(userCatID);
                switch ((RarityConst)userCat.cat_rarity)
                {
                    case RarityConst.RARITY_R:
                        rCnt += 1;
                        break;
                    case RarityConst.RARITY_SR:
                        sCnt += 1;
                        break;
                    case RarityConst.RARITY_UR:
                        uCnt += 1;
                        break;
                }
            }

            // When rare cats are picked, a second line lists a label for each rarity group
            // present, each label followed by a one-character separator.
            if (uCnt > 0 || sCnt > 0 || rCnt > 0)
            {
                message += "\n";
                if (uCnt > 0)
                {
                    message += "Uレア・";
                }
                if (sCnt > 0)
                {
                    message += "Sレア・";
                }
                if (rCnt > 0)
                {
                    message += "レア・";
                }
                // Removes the separator after the last label before the closing phrase is added;
                // with UR and R picked, the line reads the UR label, a separator, then the R
                // label.
                message = message.Remove(message.Length - 1);
                message += "が含まれています";
            }

            // A two-button dialog that gets RemoveCatOk and RemoveCatConfirmeEnd as its callbacks.
            DialogPopup.popup(confirmPopupPrefab, message, null, RemoveCatOk, RemoveCatConfirmeEnd, DialogPopup.Type.IIE_HAI);
        }
    }


    // 猫の除去をサーバへ反映みょん？
    private void RemoveCatOk()
    {
        NowLoading.setVisible(true, false);
        // Sends the picked IDs to be exchanged for bells. When the request returns, the list and
        // the totals are refreshed from the response.
        LoadDataBase<UserCatDeckData>.Instance.exchangeCatAndBell(listSelectUserCatID, (() =>
            {
                // Each local notification was keyed by its user cat ID as a string, so
                // notifications for the removed cats are cancelled.
                FelloPushMain felloPushMain = FelloPushMain.Instance();
                foreach (int userCatId in listSelectUserCatID)
                {
                    felloPushMain.CancelLocalNotification(userCatId.ToString());
                }
                // 再度取得した値から最新情報を更新
                dbUserCat = new List<USER_CAT>();
                // The list is rebuilt from the refreshed dbUserData; the master caches are left as
                // they are.
                foreach (object userdata in LoadDataBase<UserCatDeckData>.Instance.dbUserData)
                {
                    dbUserCat.Add(new USER_CAT(userdata));

                }

            

                // IGNORE refreshes the zone with the new list without changing its current sort.
                compoReserveZone.DispReserveUpdate(ref dbUserCat, ReserveZone.SORT_KEY.IGNORE);
                NowLoading.setVisible(false, false);
                listSelectUserCatID.Clear();

                int bell = LoadDataBase<UserCatDeckData>.Instance.getBell;
                int goldBell = LoadDataBase<UserCatDeckData>.Instance.getBellGold;
                int cnt = LoadDataBase<UserCatDeckData>.Instance.cntExchange;
                // The result dialog appears only when at least one cat was exchanged, and its OK
                // button re-enables touch on the reserve zone.
                if (cnt > 0)
                {
                    string messageKeep = cnt.ToString() + "人のにゃんことお別れして\n";

                    // The gold bell part of the message is added only for a positive count.
                    if (goldBell > 0)
                    {
                        messageKeep += "金の鈴" + goldBell.ToString() + "個と、";
                    }

                    messageKeep += "鈴" + bell.ToString() + "個を手に入れました";

                    // メッセージ
                    DialogPopup.popup(confirmPopupPrefab, messageKeep, null, RemoveCatConfirmeEnd, null, DialogPopup.Type.OK);
                }
                UpdateCatSummaryZone();
            }));
    }

    /// <summary>
    /// 猫除去確認を終わらせる
    /// </summary>
    private void RemoveCatConfirmeEnd()
    {
        // Re-enables touch on the reserve zone that RemoveCatConfirme disabled.
        compoReserveZone.TOUCH_ENABLE = true;
    }


    /// <summary>
    /// 指定されたデッキ番号、デッキ内イレギュラー№の猫データを返す
    /// </summary>
    /// <param name="deck">デッキ番号</param>
    /// <param name="order">デッキ内イレギュラー№</param>
    /// <returns>猫データ</returns>
    public USER_CAT GetUserCatInDeck(int deck, int order)
    {
        // Scans linearly and returns the first cat with both the matching deck number and the
        // matching order, or null if none matches.
        foreach (USER_CAT userCat in dbUserCat)
        {
            if (userCat.deck_no == deck && userCat.deck_order == order) { return userCat; }
        }
        return null;
    }
    /// <summary>
    /// Linear lookups that return the first match by ID, or null. GetDataCat, GetDataCatSkill and
    /// GetDataCatLeaderSkill read only caches that the SetData methods filled after the last
    /// ConvertData.
    /// </summary>
    private USER_CAT GetUserCat(int userCatID)
    {
        foreach (USER_CAT userCat in dbUserCat)
        {
            if (userCat.user_cat_id == userCatID) { return userCat; }
        }
        return null;
    }
    private DATA_CAT GetDataCat(int catID)
    {
        foreach (DATA_CAT dataCat in dbDataCat)
        {
            if (dataCat.cat_id == catID) { return dataCat; }
        }
        return null;
    }
    /// <summary>
    /// Upsert by cat_id: an existing entry is replaced so refetched data wins, otherwise the record
    /// is appended, so each ID appears at most once.
    /// </summary>
    private void SetDataCat(object catData)
    {
        DATA_CAT dataCat = new DATA_CAT(catData);
        for (int i = 0; i < dbDataCat.Count; i++)
        {
            if (dbDataCat[i].cat_id == dataCat.cat_id)
            {
                dbDataCat[i] = dataCat;
                return;
            }
        }
        dbDataCat.Add(dataCat);
    }


    void SetDataAccessory(int userCatID)
    {
        // Sets up the detail's three accessory slots with order numbers 0 to 2; pressing any of
        // them opens the accessory screen for this user cat.
        for (int i = 0; i < 3; i++)
        {
            accessorySlot.SetSlotOderNo(i);
            accessorySlot.SetPushAccessorySlotAction(i, (orderNo) =>
                {
                    LoadDataBase<AccessoryData>.Instance.accessoryInit(userCatID,accessoryMainPrefab);
                    // While the accessory screen is open, the return button closes the accessory
                    // screen instead of the detail.
                    compoReturnBtn.CB_ACTION = CloseAccessory;
                    spread.transform.localPosition = new Vector3(450, 594, 1);
                    compoCardDetailPrefab.gameObject.SetActive(false);
                    titleDetail.SetActive(false);
                    cafeButtonActive(false);
                });
        }
    }

    private DATA_CAT_SKILL GetDataCatSkill(int skillID)
    {
        foreach (DATA_CAT_SKILL dataCatSkill in dbDataCatSkill)
        {
            if (dataCatSkill.cat_skill_id == skillID) { return dataCatSkill; }
        }
        return null;
    }
    /// <summary>
    /// Same upsert rule as SetDataCat, keyed by cat_skill_id.
    /// </summary>
    private void SetDataCatSkill(object catDataSkill)
    {
        DATA_CAT_SKILL dataCatSkill = new DATA_CAT_SKILL(catDataSkill);
        for (int i = 0; i < dbDataCatSkill.Count; i++)
        {
            if (dbDataCatSkill[i].cat_skill_id == dataCatSkill.cat_skill_id)
            {
                dbDataCatSkill[i] = dataCatSkill;
                return;
            }
        }
        dbDataCatSkill.Add(dataCatSkill);
    }

    /// <summary>
    /// Linear lookup by leader skill ID; it returns null when the cat has none, and the caller
    /// shows empty text.
    /// </summary>
    private DATA_CAT_LEADER_SKILL GetDataCatLeaderSkill(int leaderSkillID)
    {
        foreach (DATA_CAT_LEADER_SKILL dataCatLeaderSkill in dbDataCatLeaderSkill)
        {
            if (dataCatLeaderSkill.cat_leader_skill_id == leaderSkillID) { return dataCatLeaderSkill; }
        }
        return null;
    }
    /// <summary>
    /// Same upsert rule as SetDataCat, keyed by cat_leader_skill_id.
    /// </summary>
    private void SetDataCatLeaderSkill(object catDataLeaderSkill)
    {
        DATA_CAT_LEADER_SKILL dataCatLeaderSkill = new DATA_CAT_LEADER_SKILL(catDataLeaderSkill);
        for (int i = 0; i < dbDataCatLeaderSkill.Count; i++)
        {
            if (dbDataCatLeaderSkill[i].cat_leader_skill_id == dataCatLeaderSkill.cat_leader_skill_id)
            {
                dbDataCatLeaderSkill[i] = dataCatLeaderSkill;
                return;
            }
        }
        dbDataCatLeaderSkill.Add(dataCatLeaderSkill);
    }


    /// <summary>
    /// 受信したデータ(UserCatDeckData.Instance.jsonUserCatDeckData)をstructで受け取る配列dbUserCatに直して返す
    /// </summary>
   private void ConvertData()
    {
        // Makes new list instances rather than clearing the old ones, so anything holding the
        // previous reference, such as the reserve zone, must be given the new list.
        dbUserCat = new List<USER_CAT>();

        foreach (object userdata in LoadDataBase<UserCatDeckData>.Instance.dbUserData)
        {
            dbUserCat.Add(new USER_CAT(userdata));
           
        }
        //Cat_reposityを入れる
        dbDataCat = new List<DATA_CAT>();
        dbDataCatSkill = new List<DATA_CAT_SKILL>();
        dbDataCatLeaderSkill = new List<DATA_CAT_LEADER_SKILL>();
        // The bell table is rebuilt from the "N", "R" and "SR" entries of the loaded exchange
        // data; any other rarity has no entry.
        dictCatBellExchange = new Dictionary<RarityConst, CAT_BELL_EXCHANGE>();
        dictCatBellExchange.Add(RarityConst.RARITY_N, new CAT_BELL_EXCHANGE(LoadDataBase<UserCatDeckData>.Instance.CatBellExchange["N"]));
        dictCatBellExchange.Add(RarityConst.RARITY_R, new CAT_BELL_EXCHANGE(LoadDataBase<UserCatDeckData>.Instance.CatBellExchange["R"]));
        dictCatBellExchange.Add(RarityConst.RARITY_SR, new CAT_BELL_EXCHANGE(LoadDataBase<UserCatDeckData>.Instance.CatBellExchange["SR"]));
    }

}
