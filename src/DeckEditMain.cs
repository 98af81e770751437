/*
 * Runs the party-editing screen. It copies loaded user cat data into local lists and builds a
 * reserve zone, a deck zone and buttons that all work on that same user cat list, plus a card
 * detail view for one cat. Deck changes edit the shared list entries first, redraw both zones,
 * then send the changed entries to the server, with dbFlg blocking further edits until the reply
 * arrives. Strengthening, evolution, accessory and cafe flows reload the deck data, rebuild the
 * scene through initScene and reopen the detail view for the cat remembered in powerUpUserCatId
 * and powerUpCatId.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeckEditMain : SceneBase
{
	/// <summary>
	/// Local copies of the player's cats, built by ConvertData and passed by ref to both zones, so
	/// deck_no and deck_order edits made here are seen by them.
	/// </summary>
	private List<DeckEditDB.USER_CAT> dbUserCat;
	/// <summary>
	/// Cache of per-cat master data, emptied by ConvertData and filled or updated one entry at a
	/// time by SetDataCat when a cat's detail is requested; GetDataCat reads from it.
	/// </summary>
	private List<DeckEditDB.DATA_CAT> dbDataCat;
	/// <summary>
	/// Skill cache kept the same way: emptied by ConvertData, filled by SetDataCatSkill, read by
	/// GetDataCatSkill.
	/// </summary>
	private List<DeckEditDB.DATA_CAT_SKILL> dbDataCatSkill;
	/// <summary>
	/// Leader skill data, copied in full from the loaded deck data by ConvertData and updated by
	/// SetDataCatLeaderSkill; the deck zone receives it by ref.
	/// </summary>
	private List<DeckEditDB.DATA_CAT_LEADER_SKILL> dbDataCatLeaderSkill;

	public GameObject reserveZonePrefab;
	public GameObject deckZonePrefab;
	public GameObject SortMenuPrefab;
	public GameObject buttonHomePrefab;
	public GameObject buttonReturnPrefab;
	public GameObject buttonOpenSortMenuPrefab;
	public GameObject CardDetailPrefab;
	public GameObject itemUseWindow;
	public GameObject limitBreakItemUseWindow;
	public GameObject evoItemUseWindow;
	public GameObject evolutionPrefab;
	public GameObject tutorialPrefab;
	public GameObject titleDeck;
	public GameObject titleDetail;
	public GameObject spreadPrefab;

	public GameObject accessorySlotPrefab;
	public GameObject accessoryMainPrefab;
	public GameObject cafeButtonPrefab;
	public GameObject editAutoButtonPrefab;

	private ReserveZone compoReserveZone = null;
	private DeckZone compoDeckZone = null;
	private DeckEditSortMenu compoSortMenu = null;
	private DeckEditButton compoHomeBtn = null;
	private DeckEditButton compoReturnBtn = null;
	private DeckEditOpenSortMenuButton compoOpenSortMenuBtn = null;
	private DeckEditButtonAuto compoEditAutoButton = null;
	private CardDetailPrefab compoCardDetailPrefab = null;
	private GameObject objTitleDeck = null;
	private GameObject objEvolutionItemWindow = null;
	/// <summary>
	/// User cat id and master cat id of the cat last shown in the detail view; every reload path
	/// uses them to reopen that view, and evolution replaces powerUpCatId with the evolved id.
	/// </summary>
	private int powerUpUserCatId = 0;
	private int powerUpCatId = 0;
	private GameObject spread = null;
	private GameObject _cafeButton = null;
	private ButtonSpread buttonSpread = null;
	private AccessorySlot accessorySlot = null;
	private AccessoryMain accessoryMain = null;
	private GameObject cafeButtonObj = null;
	private ButtonCafe buttonCafe = null;
	protected override void Awake()
	{
		base.Awake();
		// With no user deck data loaded yet, only deckEditInit is started here, with no callback;
		// initScene runs right away only when the data is already there.
		if (LoadDataBase<UserCatDeckData>.Instance.dbUserData == null) 
		{
			LoadDataBase<UserCatDeckData>.Instance.deckEditInit(null, 0);
		}
		else 
		{
			initScene();
		}
		// Tutorial flags in PlayerPrefs decide which tutorial runs: PARTY_EDIT_2 leads into
		// PARTY_EDIT_3 when that one is still enabled, and CAT_MOOD shows only after PARTY_EDIT_3
		// has been reached.
		if (Tutorial.getEnable(TutorialState.PARTY_EDIT_2))
		{
			Tutorial.Instantiate(tutorialPrefab,TutorialState.PARTY_EDIT_2,delegate{
				PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.PARTY_EDIT_2),1);
				if(Tutorial.getEnable(TutorialState.PARTY_EDIT_3))
				{
					// The PARTY_EDIT_3 flag is written before its tutorial is shown, and
					// PlayerPrefs.Save runs only when that tutorial ends.
					PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.PARTY_EDIT_3),1);
					Tutorial.Instantiate(tutorialPrefab,TutorialState.PARTY_EDIT_3,delegate{
						PlayerPrefs.Save();
					},TutorialCtrlState.TUTORIAL_SHOT);
				}
			},TutorialCtrlState.TUTORIAL_SHOT);
		}
		else if (Tutorial.getState(TutorialState.PARTY_EDIT_3) && Tutorial.getEnable(TutorialState.CAT_MOOD))
		{
			Tutorial.Instantiate(tutorialPrefab,TutorialState.CAT_MOOD,delegate{
				PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.CAT_MOOD),1);
				PlayerPrefs.Save();
			},TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);
		}
	}

	//猫カフェボタンON・OFF
	void cafeButtonActive(bool flg){
		// Toggles only the ButtonCafe component, not its GameObject, and does nothing when the
		// detail prefab came without a cafe button.
		if (buttonCafe == null) return;
		buttonCafe.enabled = flg;
	}
	/// <summary>
	/// Rebuilds the screen from freshly converted data and runs again after every full reload. The
	/// detail panel, accessory slot, cafe hooks, home and return buttons and spread button are made
	/// once and kept; the reserve zone, deck zone, auto button and sort menu button are destroyed
	/// and made anew on each call so they bind to the new dbUserCat list.
	/// </summary>
	void initScene()
	{
		ConvertData();

		GameObject panel = GameObject.Find("Panel").gameObject;

		// The null check keeps one detail panel across rebuilds; once the limit break or evolution
		// paths have destroyed the panel, Unity's null comparison lets it be created again here.
		if (compoCardDetailPrefab == null) {
			GameObject instCardDetail = Instantiate(CardDetailPrefab) as GameObject;
			instCardDetail.transform.parent = panel.transform;
			instCardDetail.transform.localPosition = Vector3.zero;
			instCardDetail.transform.localScale = Vector3.one;
			instCardDetail.SetActive(false);
			compoCardDetailPrefab = instCardDetail.GetComponent<CardDetailPrefab>();
			// Renaming a cat inside the detail view triggers UpdateCatPowerUpData, the full reload
			// path.
			compoCardDetailPrefab.info.renameEndFunc = UpdateCatPowerUpData;

			GameObject instAccessorySlot = Instantiate (accessorySlotPrefab) as GameObject;
			instAccessorySlot.transform.parent = compoCardDetailPrefab.gameObject.transform;
			instAccessorySlot.transform.localPosition = new Vector3 (-500f, 550f, 0f);
			instAccessorySlot.transform.localScale = accessorySlotPrefab.transform.localScale;
			accessorySlot = instAccessorySlot.GetComponent<AccessorySlot> ();

			if (compoCardDetailPrefab.catCafeButton != null) {
				cafeButtonObj = compoCardDetailPrefab.catCafeButton;
				buttonCafe = cafeButtonObj.transform.FindChild ("root/button").GetComponent<ButtonCafe> ();
				buttonCafe.startCallBackFunc = () => {
					compoCardDetailPrefab.gameObject.SetActive (false);
				};
				buttonCafe.endCallBackFunc = () => {
					compoCardDetailPrefab.gameObject.SetActive (true);
				};

				// The cafe effect hides the detail view with its surrounding buttons and titles;
				// endEffectFunc then reloads everything and reopens the detail view.
				buttonCafe.startEffectFunc = () => {
					compoCardDetailPrefab.gameObject.SetActive (false);
					compoReturnBtn.gameObject.SetActive (false);
                    spread.SetActive(false);
					cafeButtonActive (false);
					objTitleDeck.SetActive (false);
					titleDetail.SetActive (false);
				};
                // Same reload-and-reopen chain as UpdateCatPowerUpData, with the cafe menu opened
                // only after the detail view has been rebuilt.
                buttonCafe.endEffectFunc = () => {
                    NowLoading.setVisible(true, false);
                    LoadDataBase<UserCatDeckData>.Instance.deckEditInit (() => {
                        initScene();
                        NowLoading.setVisible(true, false);
                        LoadDataBase<EvolutionData>.Instance.GetCatEvolutionCondition(powerUpUserCatId, (object cat_data, object cat_data_skill, object cat_data_leader_skill) =>
                        {
                            SetDataCat(cat_data);
                            SetDataCatSkill(cat_data_skill);
                            SetDataCatLeaderSkill(cat_data_leader_skill);
                            SetDataAccessory(powerUpUserCatId);
                            NowLoading.setVisible(true, false);
                            cbGetCatEvolutionCondition(powerUpUserCatId, powerUpCatId);
                            NowLoading.setVisible(false, false);
                            buttonCafe.openCafeMenu();
                        });
                    });
                };
                // Starts disabled; cbGetCatEvolutionCondition enables it when a cat is shown.
                cafeButtonActive (false);
			}
		}

		// The reserve zone owns a separate window object, so both are destroyed before the new
		// zone is made.
		if (compoReserveZone != null)
		{
			Destroy(compoReserveZone.gameObjectWindow);
			Destroy(compoReserveZone.gameObject);
		}
		// dbUserCat goes in by ref so the zone works on the same list this class edits.
		GameObject instReserveZone = ReserveZone.Instantiate(reserveZonePrefab, ref dbUserCat);
		compoReserveZone = instReserveZone.transform.GetComponent<ReserveZone>();
		compoReserveZone.editMode = ReserveZone.EDIT_MODE.DECK;
		compoReserveZone.CB_SELECT = SelectReserveCat;
		compoReserveZone.CB_INFO = DispCatInfo;
        compoReserveZone.OnSortEnd = delegate (ReserveZone.SORT_KEY key)
        {
            Debug.Log("SORT_KEY");
            compoOpenSortMenuBtn.ChangeSortText(key);
        };
        // Lock changes reload data without a full rebuild; see UpdateLockStatus.
        compoReserveZone.OnLockEnd = UpdateLockStatus;

		if (compoDeckZone != null)
		{
			Destroy(compoDeckZone.gameObject);
		}
		GameObject instDeckZone = DeckZone.Instantiate(deckZonePrefab, ref dbUserCat, ref dbDataCatLeaderSkill);
		compoDeckZone = instDeckZone.transform.GetComponent<DeckZone>();
		compoDeckZone.CB_CHANGE_DECK = ChangeDeck;
		compoDeckZone.CB_SWAP_CAT = SwapCat;
		compoDeckZone.CB_REMOVE_CAT = RemoveCat;
		compoDeckZone.CB_INFO = DispCatInfoForDeckZone;

        if (compoHomeBtn == null)
        {
            GameObject instHomeBtn = Instantiate(buttonHomePrefab) as GameObject;
            compoHomeBtn = instHomeBtn.GetComponent<DeckEditButton>();
        }
        if (compoReturnBtn == null)
        {
            GameObject instReturnBtn = Instantiate(buttonReturnPrefab) as GameObject;
            compoReturnBtn = instReturnBtn.GetComponent<DeckEditButton>();
        }
        // CB_ACTION is reset to CloseCatInfo on each rebuild because pressing an accessory slot
        // switches it to CloseAccessory.
        compoReturnBtn.gameObject.SetActive(false);
		compoReturnBtn.CB_ACTION = CloseCatInfo;

		objTitleDeck = objTitleDeck ?? GameObject.Find("titleDeck");
		objTitleDeck.SetActive (true);

        if (compoEditAutoButton != null)
        {
            Destroy(compoEditAutoButton.gameObject);
        }
        GameObject instanceEditAutoBtn = Instantiate(editAutoButtonPrefab) as GameObject;
        compoEditAutoButton = instanceEditAutoBtn.GetComponent<DeckEditButtonAuto>();
        
        // Auto edit works on the reserve zone's currently displayed list, so the active sort order
        // decides which cats are picked first.
        compoEditAutoButton.CB_ACTION = (objButtonAutoDeckBtn) =>
        {
            List<DeckEditDB.USER_CAT> list = compoReserveZone.dispCatList;
            if (list != null)
                AutoDeckEdit(list);
        };

        if (compoOpenSortMenuBtn != null)
        {
            Destroy(compoOpenSortMenuBtn.gameObject);
        }
        GameObject instOpenSortMenuBtn = Instantiate(buttonOpenSortMenuPrefab) as GameObject;
		compoOpenSortMenuBtn = instOpenSortMenuBtn.GetComponent<DeckEditOpenSortMenuButton>();
        compoOpenSortMenuBtn.ChangeSortText(ReserveZone.SORT_KEY.ID_DESC);
        // While the sort menu is open, both zones, the reserve window and this button stop taking
        // touches; the menu callback turns them all back on and destroys the menu.
        compoOpenSortMenuBtn.CB_ACTION = (objOpenSortMenuBtn) =>
        {
            SetLowerLayerTouchDisable();
			compoReserveZone.SetWindowTouch (false);
            compoOpenSortMenuBtn.TOUCH_ENABLE = false;

            GameObject instSortMenu = Instantiate(SortMenuPrefab) as GameObject;
            compoSortMenu = instSortMenu.GetComponent<DeckEditSortMenu>();
            compoSortMenu.CB_ACTION = (objSortBtn) =>
            {
                SetLowerLayerTouchEnable();
                DeckEditSortButton compoSortBtn = objSortBtn.GetComponent<DeckEditSortButton>();
                // IGNORE skips the resort, so pressing that button only closes the menu.
                if (compoSortBtn.sort != ReserveZone.SORT_KEY.IGNORE)
                {
                    compoReserveZone.DispReserveUpdate(ref dbUserCat, compoSortBtn.sort);
                    compoOpenSortMenuBtn.ChangeSortText(compoSortBtn.sort);
                }
				compoReserveZone.SetWindowTouch (true);
                compoOpenSortMenuBtn.TOUCH_ENABLE = true;
                Destroy(compoSortMenu.gameObject);
            };
        };

		// Made once; while the spread action runs the detail panel's buttons are turned off, and
		// the finish callback turns them back on.
		if (spread == null) {
			spread = Instantiate (spreadPrefab, new Vector3(1.6f,1.65f), Quaternion.identity) as GameObject;
			spread.SetActive (false);
			buttonSpread = spread.transform.FindChild("root/button").GetComponent<ButtonSpread>();
			buttonSpread.setPushCallback (delegate{ 
				compoCardDetailPrefab.buttunEnabled = false;
			});
			buttonSpread.setFinishCallback (delegate() {
				compoCardDetailPrefab.buttunEnabled = true;
			});

		}
        // Hides the loading indicator that the reload paths show before calling initScene.
        NowLoading.setVisible(false, false);
	}

	/// <summary>
	/// obj is a child of the reserve cat item, so ReserveCat is read from its parent. The cat's
	/// evolution condition and master data are fetched and merged into the caches before the detail
	/// view opens.
	/// </summary>
	void DispCatInfo(GameObject obj)
	{
		ReserveCat compoReserveCat = obj.transform.parent.GetComponent<ReserveCat>();
		LoadDataBase<EvolutionData>.Instance.GetCatEvolutionCondition(compoReserveCat.USER_CAT_ID, (object cat_data, object cat_data_skill, object cat_data_leader_skill) =>
		{
			SetDataCat(cat_data);
			SetDataCatSkill(cat_data_skill);
			SetDataCatLeaderSkill(cat_data_leader_skill);
			SetDataAccessory(compoReserveCat.USER_CAT_ID);
			cbGetCatEvolutionCondition(compoReserveCat);
		});
	}

	/// <summary>
	/// Looks the cat up in dbUserCat by user cat id; if none matches, nothing is fetched or shown.
	/// </summary>
	void DispCatInfoForDeckZone(int userCatId)
	{
		foreach (var data in dbUserCat)
		{
			if(data.user_cat_id == userCatId)
			{
				LoadDataBase<EvolutionData>.Instance.GetCatEvolutionCondition(data.user_cat_id, (object cat_data, object cat_data_skill, object cat_data_leader_skill) =>
				{
					SetDataCat(cat_data);
					SetDataCatSkill(cat_data_skill);
					SetDataCatLeaderSkill(cat_data_leader_skill);
					SetDataAccessory(data.user_cat_id);
					cbGetCatEvolutionCondition(data.user_cat_id, data.cat_id);
				});
				break;
			}
		}
	}
		
	void cbGetCatEvolutionCondition(ReserveCat compoReserveCat)
	{
		cbGetCatEvolutionCondition(compoReserveCat.USER_CAT_ID, compoReserveCat.CAT_ID);
	}

	/// <summary>
	/// Remembers the ids for later reloads, builds the CardDetailData and button info for the
	/// detail panel, then swaps the deck screen for the detail screen. Both lookups must succeed,
	/// which is why callers store the fetched master data with SetDataCat first.
	/// </summary>
	void cbGetCatEvolutionCondition(int userCatId, int catId)
	{
		powerUpUserCatId = userCatId;
		powerUpCatId = catId;
		DeckEditDB.USER_CAT user_cat_info = GetUserCat(userCatId);
		DeckEditDB.DATA_CAT data_cat_info = GetDataCat(catId);

		CardDetailData data = new CardDetailData();

		data.user_cat_id = user_cat_info.user_cat_id;
		data.cat_id = user_cat_info.cat_id;
		data.chara_id = user_cat_info.cat_chara_id;
		data.element = (ElementConst)user_cat_info.element;
		data.cat_rarity = (RarityConst)user_cat_info.cat_rarity;
		data.cat_name = user_cat_info.user_cat_name;
		// weapon_type is 1-based while the name table is 0-based: weapon_type 1 reads
		// catWeaponName[0].
		data.weapon_type = CatWeaponNameConst.catWeaponName[(data_cat_info.weapon_type - 1)];
		data.cat_love = user_cat_info.cat_love.ToString();
		data.cat_lv = user_cat_info.cat_lv.ToString();
		data.cat_max_lv = user_cat_info.cat_max_lv.ToString();
		data.cat_exp = user_cat_info.cat_exp.ToString();
		data.cat_next_exp = user_cat_info.cat_next_exp.ToString();
		data.cat_start_exp = user_cat_info.cat_start_exp.ToString();
		data.cat_max_hp = user_cat_info.cat_max_hp.ToString();
		data.cat_love_max_hp = user_cat_info.cat_love_max_hp.ToString();
		data.cat_love_atk = user_cat_info.cat_love_atk.ToString();
		data.cat_hp = user_cat_info.cat_hp.ToString();
		data.cat_atk = user_cat_info.cat_atk.ToString();
		data.cat_speed = user_cat_info.cat_speed.ToString();
		data.cat_camera_bonus_hp = user_cat_info.cat_max_hp_camera_plus.ToString();
		data.cat_camera_bonus_atk = user_cat_info.cat_atk_camera_plus.ToString();
		data.cat_combo_max = user_cat_info.cat_combo_max.ToString();
		data.cat_combo_damage = user_cat_info.cat_combo_damage.ToString();
		data.cat_awake_lv = user_cat_info.cat_awake_lv.ToString();
		data.cat_grow_lv = user_cat_info.cat_grow_lv.ToString();
		data.cat_grow_max_lv = user_cat_info.cat_grow_max_lv.ToString();
		data.cat_def = user_cat_info.cat_def.ToString();

		DeckEditDB.DATA_CAT_SKILL data_cat_skill = GetDataCatSkill(user_cat_info.cat_skill_id);
		// A skill id with no cached entry gives an empty name and comment instead of failing.
		data.cat_skill_name = data_cat_skill == null ? string.Empty : data_cat_skill.cat_skill_name;
		data.cat_skill_comment = data_cat_skill == null ? string.Empty : data_cat_skill.cat_skill_comment;

		DeckEditDB.DATA_CAT_LEADER_SKILL data_cat_leader_skill = GetDataCatLeaderSkill(user_cat_info.cat_leader_skill_id);
		data.cat_leader_skill_name = data_cat_leader_skill == null ? string.Empty : data_cat_leader_skill.cat_leader_skill_name;
		data.cat_leader_skill_comment = data_cat_leader_skill == null ? string.Empty : data_cat_leader_skill.cat_leader_skill_comment;

		data.cat_age = data_cat_info.cat_age.ToString();
		data.cat_birthday = data_cat_info.cat_birthday;
		data.cat_hobby = data_cat_info.cat_hobby;
		data.cat_talent = data_cat_info.cat_talent;
		data.cat_like = data_cat_info.cat_like;
		data.cat_hate = data_cat_info.cat_hate;
		data.cat_detail = data_cat_info.cat_detail;
		data.cast_name = data_cat_info.cast_name;
		data.illustrator_name = data_cat_info.illustrator_name;
		data.cat_comment = data_cat_info.cat_comment;
        data.evo_step_num = data_cat_info.evo_step_num;
		data.featureID_1 = data_cat_info.feature_id1;
		data.featureID_2 = data_cat_info.feature_id2;
		data.featureID_3 = data_cat_info.feature_id3;

		KyoukaSinnkaButtonsInfo info = new KyoukaSinnkaButtonsInfo ();
		info.kyoukaDisp = true;
		// The evolve button is shown only when the master data names an evolved form (evo_after_id
		// above zero).
		info.sinnkaDisp = data_cat_info.evo_after_id > 0;
		info.kyoukaEnable = true;
		// The evolve button stays pressable for the gold shortage and not-enough-love conditions
		// too, so those cases still open the evolution window; any other condition disables it.
		info.sinnkaEnable = LoadDataBase<EvolutionData>.Instance.condition == EvolutionData.Condition.OK
			|| LoadDataBase<EvolutionData>.Instance.condition == EvolutionData.Condition.NG_GOLD_BELL_SHORTAGE
			|| LoadDataBase<EvolutionData>.Instance.condition == EvolutionData.Condition.NG_NOT_ENOUGH_LOVE;
		// Strengthen hides the detail controls, then opens the level-up item window while the cat
		// is below max level, otherwise the limit break window. Levels are compared as ints parsed
		// back from the strings set above: cat_lv "30" with cat_max_lv "30" goes to limit break.
		info.kyoukaCallback = delegate(CardDetailData updateData) {
			UtilSound.playVolumeSE(SEConst.SE_OPEN_WINDOW);
			compoCardDetailPrefab.isEnabled = false;
			compoReturnBtn.gameObject.SetActive (false);
			spread.SetActive (false);
			cafeButtonActive (false);
			if(int.Parse (updateData.cat_lv) < int.Parse (updateData.cat_max_lv)){
				// The first callback restores the detail controls and may chain the
				// CAT_DETAIL_BACK and PARTY_EDIT_HOME tutorials; the second hides the panel and
				// title; the third shows them again and reloads through UpdateCatPowerUpData.
				ItemUseWindow.Instantiate(itemUseWindow, updateData.cat_id, user_cat_info.user_cat_id, updateData, delegate {
					compoCardDetailPrefab.isEnabled = true;
					compoReturnBtn.gameObject.SetActive (true);
					spread.SetActive (true);
					cafeButtonActive (true);
					if (Tutorial.getState(TutorialState.CAT_DETAIL) && Tutorial.getEnable(TutorialState.CAT_DETAIL_BACK))
					{
						Tutorial.Instantiate (tutorialPrefab, TutorialState.CAT_DETAIL_BACK, delegate {
							if (Tutorial.getEnable (TutorialState.PARTY_EDIT_HOME)) {
								Tutorial.Instantiate (tutorialPrefab, TutorialState.PARTY_EDIT_HOME, delegate {
									// Both flags are written only after the PARTY_EDIT_HOME
									// tutorial finishes.
									PlayerPrefs.SetInt (Tutorial.getPlayerPrefsString (TutorialState.CAT_DETAIL_BACK), 1);
									PlayerPrefs.SetInt (Tutorial.getPlayerPrefsString (TutorialState.PARTY_EDIT_HOME), 1);
									PlayerPrefs.Save ();
								}, TutorialCtrlState.TUTORIAL_SHOT);
							}
						}, TutorialCtrlState.TUTORIAL_SHOT);
					}
				}, delegate {
					compoCardDetailPrefab.gameObject.SetActive (false);
					titleDetail.SetActive (false);
				}, delegate {
					compoCardDetailPrefab.gameObject.SetActive (true);
					compoCardDetailPrefab.isEnabled = true;
					UpdateCatPowerUpData();
					compoReturnBtn.gameObject.SetActive (true);
					spread.SetActive (true);
					cafeButtonActive (true);
					titleDetail.SetActive (true);
				});
			} else {
				// On a result the panel is updated, hidden and destroyed, and the reload builds a
				// new one; the other callback only restores the panel and controls.
				LimitBreakItemUseWindow.Instantiate(limitBreakItemUseWindow, updateData.cat_id, user_cat_info.user_cat_id, user_cat_info.limit_break_need_num, updateData, (System.Action<CardDetailData>)delegate(CardDetailData newData)
				{
					compoCardDetailPrefab.setData (newData, true, null);
					compoCardDetailPrefab.gameObject.SetActive (false);
					Destroy (compoCardDetailPrefab.gameObject);
					UpdateCatPowerUpData();
				}, delegate
				{
					compoCardDetailPrefab.gameObject.SetActive (true);
					compoCardDetailPrefab.isEnabled = true;
					compoReturnBtn.gameObject.SetActive (true);
					spread.SetActive (true);
					cafeButtonActive (true);
				});
            }
		};
		// Evolve opens a confirmation window; confirming sends the evolution request, while
		// cancelling only re-enables the panel.
		info.sinnkaCallback = delegate(CardDetailData updateData) {
			UtilSound.playVolumeSE(SEConst.SE_OPEN_WINDOW);
			compoCardDetailPrefab.isEnabled = false;
			objEvolutionItemWindow = EvoItemUseWindow.Instantiate(evoItemUseWindow, delegate {
				LoadDataBase<EvolutionData>.Instance.Evolution(userCatId, delegate{
					Destroy(compoCardDetailPrefab.gameObject);
					Destroy(objEvolutionItemWindow);

					compoReturnBtn.gameObject.SetActive (false);
					spread.SetActive (false);
					cafeButtonActive (false);
					objTitleDeck.SetActive (false);
					titleDetail.SetActive (false);
					// powerUpCatId takes the evolved id so the reload after the effect shows the
					// new form; the before id goes to the effect.
					int catIDBefore = LoadDataBase<EvolutionData>.Instance.evolutionCatIDBefore;
					int catIDAfter = LoadDataBase<EvolutionData>.Instance.evolutionCatIDAfter;
					powerUpCatId = catIDAfter;
					DBResult dbResult = LoadDataBase<EvolutionData>.Instance.dbDropCat;
					// Integer fields missing from the drop result fall back to 0.
					DropStatus param_drop = new DropStatus(
						dbResult.getValue<int>("drop_cat_id", 0),
						dbResult.getValue<int>("drop_cat_chara_id", 0),
						(CatColorConst)dbResult.getValue<int>("drop_cat_color", 0),
						(RarityConst)dbResult.getValue<int>("drop_cat_rarity", 0),
						dbResult.getValue<string>("drop_cat_name"),
						dbResult.getValue<string>("drop_cat_words"),
						dbResult.getValue<int>("love", 0),
						dbResult.getValue<int>("add_love", 0),
						dbResult.getValue<int>("drop_cat_feature_id1", 0));
					// UpdateCatPowerUpData runs when the effect finishes, rebuilding the screen
					// and reopening the detail view.
					EvolutionEffect.Instantiate(
						evolutionPrefab,
						catIDBefore,
						param_drop,
						UpdateCatPowerUpData
					);
				});
			}, delegate {
				compoCardDetailPrefab.isEnabled = true;
			});
		};
		// Shows the detail screen and hides every deck editing element; CloseCatInfo reverses the
		// same set.
		compoCardDetailPrefab.setData(data, true, info);
		compoCardDetailPrefab.gameObject.SetActive(true);
		compoReturnBtn.gameObject.SetActive (true);
		spread.SetActive (true);
		titleDetail.SetActive (true);
		titleDeck.SetActive (false);
		compoHomeBtn.gameObject.SetActive (false);
		compoReserveZone.gameObject.SetActive (false);
		compoReserveZone.gameObjectWindow.SetActive (false);
		compoDeckZone.gameObject.SetActive (false);
		compoOpenSortMenuBtn.gameObject.SetActive (false);
		LoadDataBase<AccessoryData>.Instance.setAccessorySlot (accessorySlot);
		if (buttonCafe != null) {
			buttonCafe.userCatData = user_cat_info;
			buttonCafe.catData = data_cat_info;
		}
		cafeButtonActive (true);
	}

	/// <summary>
	/// Return button handler that hides the detail view and brings back the deck screen; the cafe
	/// button stays disabled until another cat is shown.
	/// </summary>
	void CloseCatInfo(GameObject obj)
	{
		compoCardDetailPrefab.gameObject.SetActive(false);
		compoReturnBtn.gameObject.SetActive (false);
        spread.SetActive(false);
		titleDetail.SetActive (false);
		titleDeck.SetActive (true);
		compoHomeBtn.gameObject.SetActive (true);
		compoReserveZone.gameObject.SetActive (true);
		compoReserveZone.gameObjectWindow.SetActive (true);
		compoDeckZone.gameObject.SetActive (true);
		compoOpenSortMenuBtn.gameObject.SetActive (true);
		cafeButtonActive (false);
	}

	/// <summary>
	/// Leaves the accessory screen: moves the spread button back from x 450 to x 574, destroys the
	/// accessory view, clears its data, then reloads and reopens the same cat's detail view. The
	/// cafe button is enabled at once, before the reload finishes, and the rebuild puts
	/// CloseCatInfo back on the return button.
	/// </summary>
	void CloseAccessory(GameObject obj)
	{
		spread.transform.localPosition = new Vector3 (574f, 594f, 1f);
        Destroy (LoadDataBase<AccessoryData>.Instance.accessoryMain.gameObject);
        LoadDataBase<AccessoryData>.Instance.deleteData ();
        NowLoading.setVisible(true, false);
        LoadDataBase<UserCatDeckData>.Instance.deckEditInit(() =>
        {
            initScene();
            NowLoading.setVisible(true, false);
            LoadDataBase<EvolutionData>.Instance.GetCatEvolutionCondition(powerUpUserCatId, (object cat_data, object cat_data_skill, object cat_data_leader_skill) =>
            {
                SetDataCat(cat_data);
                SetDataCatSkill(cat_data_skill);
                SetDataCatLeaderSkill(cat_data_leader_skill);
                SetDataAccessory(powerUpUserCatId);
                NowLoading.setVisible(true, false);
                cbGetCatEvolutionCondition(powerUpUserCatId, powerUpCatId);
                NowLoading.setVisible(false, false);
            });
        });
        cafeButtonActive (true);
	}

	/// <summary>
	/// Full reload path: refetches the deck data, rebuilds the scene, refetches the remembered
	/// cat's data and reopens its detail view. Each stage shows the loading indicator again until
	/// the last step hides it.
	/// </summary>
	void UpdateCatPowerUpData()
	{
        NowLoading.setVisible(true, false);
        LoadDataBase<UserCatDeckData>.Instance.deckEditInit(() =>
        {
            initScene();
            NowLoading.setVisible(true, false);
            LoadDataBase<EvolutionData>.Instance.GetCatEvolutionCondition(powerUpUserCatId, (object cat_data, object cat_data_skill, object cat_data_leader_skill) =>
            {
                SetDataCat(cat_data);
                SetDataCatSkill(cat_data_skill);
                SetDataCatLeaderSkill(cat_data_leader_skill);
                SetDataAccessory(powerUpUserCatId);
                NowLoading.setVisible(true, false);
                cbGetCatEvolutionCondition(powerUpUserCatId, powerUpCatId);
                NowLoading.setVisible(false, false);
            });
        });
    }

    /// <summary>
    /// Lighter reload after lock changes: rebuilds the local lists and hands the new list to both
    /// zones without recreating them or touching the detail view.
    /// </summary>
    void UpdateLockStatus()
    {
        NowLoading.setVisible(true, false);
        LoadDataBase<UserCatDeckData>.Instance.deckEditInit(()=>
        {
            ConvertData();
            compoDeckZone.UpdateDBUserCat(ref dbUserCat);
            compoReserveZone.UpdateDBUserCat(ref dbUserCat);
            NowLoading.setVisible(false, false);
        });
    }

    #region ReserveZone ===========================================================================

    /// <summary>
    /// Puts the tapped reserve cat into the selected deck slot. CURRENT_ORDER 0 means no slot is
    /// selected, so the tap is ignored, as is a cat already in the current deck.
    /// </summary>
    void SelectReserveCat(GameObject obj)
	{
		if (compoDeckZone.CURRENT_ORDER == 0)
		{
			return;
		}

		ReserveCat compoReserveCat = obj.GetComponent<ReserveCat>();
		if (compoReserveCat.DECK_NO == compoDeckZone.CURRENT_DECK)
		{
			return;
		}
		ReserveCat reserve = obj.GetComponent<ReserveCat>();
		DeckEditDB.USER_CAT resCat = GetUserCat(reserve.USER_CAT_ID);
		DeckEditDB.USER_CAT deckCat = GetUserCatInDeck(compoDeckZone.CURRENT_DECK, compoDeckZone.CURRENT_ORDER);
		// An empty slot gets the cat through InsertCat and a filled slot is swapped; if the same
		// cat id sits in another slot of this deck, a popup saying the same cat already exists is
		// shown instead.
		if (IsCatInsertDeckPossible(compoDeckZone.CURRENT_DECK, compoDeckZone.CURRENT_ORDER, reserve.CAT_ID))
		{
			if (deckCat == null)
			{
				InsertCat(ref resCat);
			}
			else
			{
				SwapCat(ref resCat, ref deckCat);
			}
		}
		else
		{
			SetLowerLayerTouchDisable();
			DialogPopup.popup(confirmPopupPrefab, "おなじにゃんこが存在します", "パーティー", SetLowerLayerTouchEnable, null, DialogPopup.Type.OK);
		}
	}
    #endregion ReserveZone

    #region DeckZone ===========================================================================

    void SetLowerLayerTouchEnable()
	{
		compoDeckZone.TOUCH_ENABLE = true;
		compoReserveZone.TOUCH_ENABLE = true;
	}

	void SetLowerLayerTouchDisable()
	{
		compoDeckZone.TOUCH_ENABLE = false;
		compoReserveZone.TOUCH_ENABLE = false;
	}

	/// <summary>
	/// Tells the reserve zone which deck the deck zone now has selected.
	/// </summary>
	void ChangeDeck(GameObject obj)
	{
		DeckZone compoDeckZone = obj.GetComponent<DeckZone>();
		compoReserveZone.ChangeSelectDeck(compoDeckZone.CURRENT_DECK);
	}

	void SwapCat(int catID1, int catID2)
	{
		DeckEditDB.USER_CAT cat1 = GetUserCat(catID1);
		DeckEditDB.USER_CAT cat2 = GetUserCat(catID2);
		SwapCat(ref cat1, ref cat2);
	}

	/// <summary>
	/// Swaps the deck positions of two cats in place and is ignored while a server update is
	/// pending. A cat moving to a deck_no of 0 or less gets order 0: cat1 in deck 0 order 0 and
	/// cat2 in deck 2 order 3 become cat1 deck 2 order 3 and cat2 deck 0 order 0.
	/// </summary>
	void SwapCat(ref DeckEditDB.USER_CAT cat1, ref DeckEditDB.USER_CAT cat2)
	{
		if (dbFlg)
		{
			return;
		}

		bool reserveUpdate = cat1.deck_no != cat2.deck_no;
		int cat1_deck = cat1.deck_no;
		int cat1_order = cat1.deck_order;
		// データ入れ替え
		cat1.deck_no = cat2.deck_no;
		cat1.deck_order = (cat2.deck_no <= 0 ? 0 : cat2.deck_order);
		cat2.deck_no = cat1_deck;
		cat2.deck_order = (cat1_deck <= 0 ? 0 : cat1_order);

		// サーバ送信
		DeckEditDB.USER_CAT[] cats = new DeckEditDB.USER_CAT[] { cat1, cat2 };
		// Sends both cats and sets dbFlg; the local entries are already changed, so the deck view
		// is redrawn without waiting for the reply.
		UpdateCatDeckParam(cats, dbFinish);
		// デッキ表示更新
		compoDeckZone.DispDeckUpdate(compoDeckZone.CURRENT_DECK);
		// 保持データ更新
		if (reserveUpdate)
		{
			// The reserve list is redrawn, without resorting, only when a cat crossed between
			// decks or into the reserve.
			compoReserveZone.DispReserveUpdate(ref dbUserCat, ReserveZone.SORT_KEY.IGNORE);
		}
	}

	/// <summary>
	/// Scans orders 1 to 4 of the current deck and takes the first one no cat holds, not the
	/// selected slot. Orders 1, 2 and 4 taken gives order 3; with all four taken the loop leaves
	/// order at 5.
	/// </summary>
	void InsertCat(ref DeckEditDB.USER_CAT cat)
	{
		if (dbFlg)
		{
			return;
		}

		int order;
		for (order = 1; order <= 4; order++)
		{
			bool check = false;
			foreach (var dbCat in dbUserCat)
			{
				if (dbCat.deck_no == compoDeckZone.CURRENT_DECK && dbCat.deck_order == order)
				{
					check = true;
					break;
				}
			}
			if (!check)
			{
				break;
			}
		}

		cat.deck_no = compoDeckZone.CURRENT_DECK;
		cat.deck_order = order;

		// デッキ表示更新
		compoDeckZone.DispDeckUpdate(compoDeckZone.CURRENT_DECK);
		// 保持表示更新
		compoReserveZone.DispReserveUpdate(ref dbUserCat, ReserveZone.SORT_KEY.IGNORE);

		// The server update comes after both redraws, which read the already changed entry.
		UpdateCatDeckParam(cat, dbFinish);
	}

    // 自動編成
    void AutoDeckEdit(List<DeckEditDB.USER_CAT> catList)
    {
        // Picks up to four cats from the given list in its order, taking only cats in the reserve
        // (deck_no 0) or already in the current deck and skipping a cat id already picked, then
        // empties the current deck and places the picks at orders 1 upward.
        if (dbFlg)
        {
            return;
        }

        // An empty list shows a popup that there are no sort results and changes nothing.
        if (catList.Count == 0)
        {
            SetLowerLayerTouchDisable();
            DialogPopup.popup(confirmPopupPrefab, "ソート結果がありません", "パーティー", SetLowerLayerTouchEnable, null, DialogPopup.Type.OK);
            return;
        }

        // cLst is the same list object as catList, so cats appended further down also end up in
        // the list the caller passed.
        List<DeckEditDB.USER_CAT> cLst = catList;
        List<int> catNoLst = new List<int>();
        int cLstCnt = cLst.Count;
        int nextOrderNo = 1;
        // With current deck 1 and the list A(cat 10, reserve), B(cat 10, reserve), C(cat 11, deck
        // 2), D(cat 12, deck 1), the picks are A and D: B repeats cat 10 and C belongs to another
        // deck. nextOrderNo is picks plus one, so the loop stops after the fourth pick.
        for (int i = 0; i < cLst.Count; i++)
        {
            if ((cLst[i].deck_no == 0 || cLst[i].deck_no == compoDeckZone.CURRENT_DECK)
                && !catNoLst.Exists(n => cLst[n].cat_id == cLst[i].cat_id))
            {
                catNoLst.Add(i);
                nextOrderNo++;
            }
            if (nextOrderNo >= 5) break;
        }

        // Every cat in the current deck goes to the reserve before the picks are placed.
        foreach (var dbCat in dbUserCat)
        {
            if (dbCat.deck_no == compoDeckZone.CURRENT_DECK)
            {
                dbCat.deck_no = 0;
                dbCat.deck_order = 0;
            }
        }

        nextOrderNo = 1;
        for (int i = 0; i < catNoLst.Count; i++)
        {
            int catNo = catNoLst[i];
            cLst[catNo].deck_order = nextOrderNo;
            cLst[catNo].deck_no = compoDeckZone.CURRENT_DECK;
            nextOrderNo++;
        }

        // Adds each dbUserCat entry whose user cat id is not among the original list entries, so
        // the upload also covers cats cleared from the deck that were not displayed.
        foreach (var dbCat in dbUserCat)
        {
            bool flg = false;
            for (int i = 0; i < cLstCnt; i++)
            {
                if (dbCat.user_cat_id == cLst[i].user_cat_id)
                {
                    flg = true;
                }
            }
            if (!flg)
            {
                cLst.Add(dbCat);
            }
        }

        compoReserveZone.DispReserveUpdate();
        compoDeckZone.DispDeckUpdate(compoDeckZone.CURRENT_DECK);
        UpdateCatDeckParam(cLst.ToArray(), dbFinish);
    }

    /// <summary>
    /// Moves a cat from its deck to the reserve and closes the gap behind it: removing order 2 from
    /// a deck holding orders 1 to 4 turns orders 3 and 4 into 2 and 3. The shifted cats and the
    /// removed cat are sent in one update.
    /// </summary>
    void RemoveCat(int catID)
	{
		if (dbFlg)
		{
			return;
		}

		List<DeckEditDB.USER_CAT> updateCat = new List<DeckEditDB.USER_CAT>();
		DeckEditDB.USER_CAT cat = GetUserCat(catID);

		foreach (var dbCat in dbUserCat)
		{
			// 同一デッキかつcatより後のorderのにゃんこの順番を一つ詰める
			if (dbCat.deck_no == cat.deck_no && dbCat.deck_order > cat.deck_order)
			{
				dbCat.deck_order--;
				updateCat.Add(dbCat);
			}
		}
		cat.deck_no = 0;
		cat.deck_order = 0;

		// デッキ表示更新
		compoDeckZone.DispDeckUpdate(compoDeckZone.CURRENT_DECK);
		// 保持表示更新
		compoReserveZone.DispReserveUpdate(ref dbUserCat, ReserveZone.SORT_KEY.IGNORE);

		updateCat.Add(cat);
		UpdateCatDeckParam(updateCat.ToArray(), dbFinish);
		// 通知データの削除
		FelloPushMain push = FelloPushMain.Instance();
		// Cancels the local notification keyed by this cat's user cat id.
		push.CancelLocalNotification(cat.user_cat_id.ToString());
	}

	/// <summary>
	/// Refuses a cat id already present in another slot of the target deck; the target slot itself
	/// is skipped, so replacing a cat with another copy of the same cat id is allowed.
	/// </summary>
	bool IsCatInsertDeckPossible(int deck, int order, int catID)
	{
		foreach (var dbCat in dbUserCat)
		{
			if (dbCat.deck_no == deck && dbCat.deck_order != order && dbCat.cat_id == catID) // 挿入デッキの別の枠に同一にゃんこが存在する
			{
				return false; // うまく入らないので入れない
			}
		}
		return true;
	}
    #endregion DeckZone

    #region DeckEdit get/set ===========================================================================

    /// <summary>
    /// Returns the cat at a deck slot, or null when the slot is empty.
    /// </summary>
    public DeckEditDB.USER_CAT GetUserCatInDeck(int deck, int order)
	{
		foreach (var dbCat in dbUserCat)
		{
			if (dbCat.deck_no == deck && dbCat.deck_order == order)
			{
				return dbCat;
			}
		}
		return null;
	}

	/// <summary>
	/// Linear search by user cat id; null when the id is not in the current list.
	/// </summary>
	DeckEditDB.USER_CAT GetUserCat(int userCatID)
	{
		foreach (var dbCat in dbUserCat)
		{
			if (dbCat.user_cat_id == userCatID)
			{
				return dbCat;
			}
		}
		return null;
	}

	DeckEditDB.DATA_CAT GetDataCat(int catID)
	{
		foreach (var dbCat in dbDataCat)
		{
			if (dbCat.cat_id == catID)
			{
				return dbCat;
			}
		}
		return null;
	}

	/// <summary>
	/// Upsert by cat id: the fetched entry replaces a cached one with the same id, otherwise it is
	/// appended.
	/// </summary>
	void SetDataCat(object catData)
	{
		DeckEditDB.DATA_CAT dbCat = new DeckEditDB.DATA_CAT(catData);

		// 同一にゃんこが存在した場合はこの情報で更新
		for (int i = 0; i < dbDataCat.Count; i++)
		{
			if (dbDataCat[i].cat_id == dbCat.cat_id)
			{
				dbDataCat[i] = dbCat;
				return;
			}
		}
		dbDataCat.Add(dbCat);
	}

	DeckEditDB.DATA_CAT_SKILL GetDataCatSkill(int skillID)
	{
		foreach (var dbSkill in dbDataCatSkill)
		{
			if (dbSkill.cat_skill_id == skillID)
			{
				return dbSkill;
			}
		}
		return null;
	}

	/// <summary>
	/// Same upsert as SetDataCat, keyed by cat_skill_id.
	/// </summary>
	void SetDataCatSkill(object catDataSkill)
	{
		DeckEditDB.DATA_CAT_SKILL dbSkill = new DeckEditDB.DATA_CAT_SKILL(catDataSkill);

		// 同一のスキルが存在した場合はこの情報で更新
		for (int i = 0; i < dbDataCatSkill.Count; i++)
		{
			if (dbDataCatSkill[i].cat_skill_id == dbSkill.cat_skill_id)
			{
				dbDataCatSkill[i] = dbSkill;
				return;
			}
		}
		dbDataCatSkill.Add(dbSkill);
	}

	DeckEditDB.DATA_CAT_LEADER_SKILL GetDataCatLeaderSkill(int leaderSkillID)
	{
		foreach (var dbLeaderSkill in dbDataCatLeaderSkill)
		{
			if (dbLeaderSkill.cat_leader_skill_id == leaderSkillID)
			{
				return dbLeaderSkill;
			}
		}

		return null;
	}

	/// <summary>
	/// Same upsert, keyed by cat_leader_skill_id.
	/// </summary>
	void SetDataCatLeaderSkill(object catDataLeaderSkill)
	{
		DeckEditDB.DATA_CAT_LEADER_SKILL dbLeaderSkill = new DeckEditDB.DATA_CAT_LEADER_SKILL(catDataLeaderSkill);
		
		// 同一のリーダースキルが存在した場合はこの情報で更新
		for (int i = 0; i < dbDataCatLeaderSkill.Count; i++)
		{
			if (dbDataCatLeaderSkill[i].cat_leader_skill_id == dbLeaderSkill.cat_leader_skill_id)
			{
				dbDataCatLeaderSkill[i] = dbLeaderSkill;
				return;
			}
		}
		dbDataCatLeaderSkill.Add(dbLeaderSkill);
	}
		
	/// <summary>
	/// Hooks all three accessory slots (0 to 2) to open the accessory screen for this user cat.
	/// Pressing one also redirects the return button to CloseAccessory, shifts the spread button to
	/// x 450 and hides the detail panel.
	/// </summary>
	void SetDataAccessory(int userCatID)
	{
		for (int i = 0; i < 3 ; i++) 
		{
			accessorySlot.SetSlotOderNo (i);
			accessorySlot.SetPushAccessorySlotAction (i, delegate(int orderNo) {
				LoadDataBase<AccessoryData>.Instance.accessoryInit (userCatID, accessoryMainPrefab);
				compoReturnBtn.CB_ACTION = CloseAccessory;
				spread.transform.localPosition = new Vector3 (450f, 594f, 1f);
				compoCardDetailPrefab.gameObject.SetActive(false);
				titleDetail.SetActive (false);
				cafeButtonActive (false);
			});
		}
	}

    #endregion DeckEdit get/set

    #region DB ===========================================================================

    /// <summary>
    /// True from sending a deck update until dbFinish runs; edit methods return early while it is
    /// set, because UpdateCatDeckParam would drop the upload and leave local edits unsent.
    /// </summary>
    private bool dbFlg = false;
	/// <summary>
	/// Replaces all local lists: user cats are copied from the loaded deck data, cat and skill
	/// caches start empty and fill per cat, and leader skills are copied in full.
	/// </summary>
	void ConvertData()
	{
		dbUserCat = new List<DeckEditDB.USER_CAT>();
		foreach (var cat in LoadDataBase<UserCatDeckData>.Instance.dbUserData)
		{
			dbUserCat.Add(new DeckEditDB.USER_CAT(cat));
		}

		dbDataCat = new List<DeckEditDB.DATA_CAT>();
		dbDataCatSkill = new List<DeckEditDB.DATA_CAT_SKILL>();
		dbDataCatLeaderSkill = new List<DeckEditDB.DATA_CAT_LEADER_SKILL>();
		foreach (var leaderSkill in LoadDataBase<UserCatDeckData>.Instance.dbDataCatLeaderSkill)
		{
			dbDataCatLeaderSkill.Add(new DeckEditDB.DATA_CAT_LEADER_SKILL(leaderSkill));
		}
	}

	/// <summary>
	/// Wraps one cat in an array for the array overload.
	/// </summary>
	void UpdateCatDeckParam(DeckEditDB.USER_CAT cat, DBAccessor.OnComplete cb = null)
	{
		DeckEditDB.USER_CAT[] cats = new DeckEditDB.USER_CAT[] { cat };
		UpdateCatDeckParam(cats, cb);
	}

	/// <summary>
	/// Sends each cat's deck_no and deck_order under numbered keys: two cats give catNum 3 and keys
	/// userCatID0, deckNo0, deckOrder0, userCatID1 and so on. The request is dropped silently while
	/// another is pending; otherwise dbFlg is set and the loading indicator shows until the
	/// callback.
	/// </summary>
	void UpdateCatDeckParam(DeckEditDB.USER_CAT[] cat, DBAccessor.OnComplete cb = null)
	{
		if (dbFlg)
		{
			return;
		}

		Hashtable ht = new Hashtable();
		ht.Add("uniqueID", UUID);
		ht.Add("catNum", cat.Length + 1);
		for (int i = 0; i < cat.Length; i++)
		{
			ht.Add("userCatID" + i, cat[i].user_cat_id);
			ht.Add("deckNo" + i, cat[i].deck_no);
			ht.Add("deckOrder" + i, cat[i].deck_order);
		}

		dbFlg = true;
        NowLoading.setVisible(true, false);
        dbAccesser.loadStart("setPlayerCatDeckParam", "DeckEdit", ht, cb, true, false);
	}

	/// <summary>
	/// Completion callback for every deck update; clears the pending flag and hides loading without
	/// looking at the result.
	/// </summary>
	private void dbFinish(DBResult result)
	{
		dbFlg = false;
        NowLoading.setVisible(false, false);
	}

    #endregion DB
}
