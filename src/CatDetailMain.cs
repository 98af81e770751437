/*
 * Shows the detail screen for one user cat once the EvolutionData loader holds both its user-cat
 * row and its cat row. Start copies those rows into DeckEditDB records, builds or reuses the card
 * panel, return button, release button, accessory slots and optional cafe button, then fills the
 * card and wires its power-up and evolution buttons. Paths that change the cat (rename, power-up
 * result, limit break, end of the evolution effect, leaving the accessory screen) call
 * EvolutionData.initCatDetail again with the stored user cat id instead of patching the card here.
 * The static _gotoCatCafe flag carries the request to reopen the cafe menu across that reload.
 */
using UnityEngine;

public class CatDetailMain : SceneBase {

	// 押しっぱなし計測時間: １秒
	private const float HOLD_TIME = 1.0f;

	public GameObject				CardDetailPrefab;
	public GameObject				buttonReturnPrefab;
	public GameObject				itemUseWindow;
	public GameObject				limitBreakItemUseWindow;
	public GameObject				evoItemUseWindow;
	public GameObject				evolutionPrefab;
	public GameObject				spreadPrefab;
	public GameObject 				titleDetail;
	/// <summary>
	/// Static, so one value is shared by every instance; CloseCatInfo calls it when set and
	/// otherwise returns to the home screen.
	/// </summary>
	public static VoidCallback		callbackClose = null;
	public GameObject 				accessorySlotPrefab;
	public GameObject 				accessoryMainPrefab;

	// 押し継続時間
	private float holdTime;
	private bool _holdCounting;
	CardDetailPrefab				compoCardDetailPrefab;
	DeckEditButton					compoReturnBtn;
	GameObject						objEvolutionItemWindow;
	/// <summary>
	/// Copied from userCat in Start and captured by every reload call, including those made from
	/// the cafe and power-up callbacks.
	/// </summary>
	int 							targetUserCatId;

	GameObject						cafeButtonObj;
	ButtonCafe						buttonCafe;
	GameObject						spread;
	ButtonSpread					buttonSpread;
	AccessorySlot					accessorySlot;

	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	void Start() {
		// When either row is missing nothing is built and the loading indicator is not hidden
		// here.
		if(LoadDataBase<EvolutionData>.Instance.dbUserCatData != null && LoadDataBase<EvolutionData>.Instance.dbDataCat != null)
		{
			// Runs before the records are built because it only creates and wires UI objects; the
			// data is read later in makeCatDetailWindow.
			initCatDatail();
			userCat = new DeckEditDB.USER_CAT(LoadDataBase<EvolutionData>.Instance.dbUserCatData);
			dataCat = new DeckEditDB.DATA_CAT(LoadDataBase<EvolutionData>.Instance.dbDataCat);
			LoadDataBase<PowerUpCatData>.Instance.initPowerupCatData();
			catSkill = null;
			if(LoadDataBase<EvolutionData>.Instance.dbDataCatSkill != null)
			{
				catSkill = new DeckEditDB.DATA_CAT_SKILL(LoadDataBase<EvolutionData>.Instance.dbDataCatSkill);
			}
			catLeaderSkill = null;
			if(LoadDataBase<EvolutionData>.Instance.dbDataCatLeaderSkill != null)
			{
				catLeaderSkill = new DeckEditDB.DATA_CAT_LEADER_SKILL(LoadDataBase<EvolutionData>.Instance.dbDataCatLeaderSkill);
			}
			targetUserCatId = userCat.user_cat_id;
			NowLoading.setVisible(false);
			// Hiding the loader and clearing SceneBase.moving come before openCatDetail, so the
			// card is populated with the screen already marked as settled.
			SceneBase.moving = false;
			openCatDetail();
		}
	}

	//static図鑑ページからの遷移か否か
	static bool _gotoCatCafe = false;

	/// <summary>
	/// Each piece is created only while its field is null, so a repeat call on the same instance
	/// reuses it. The return button is reactivated and its action reset to CloseCatInfo on every
	/// call, which undoes the CloseAccessory swap made by the accessory slot handler.
	/// </summary>
	public void initCatDatail()
	{
		if (compoCardDetailPrefab == null) {
			// カードパネル
			GameObject				mainPanel = GameObject.Find("Panel").gameObject;
			GameObject				newGameObj = Instantiate(this.CardDetailPrefab) as GameObject;

			newGameObj.transform.parent = mainPanel.transform;
			newGameObj.transform.localPosition = Vector3.zero;
			newGameObj.transform.localScale = Vector3.one;
			newGameObj.SetActive(true);
			
			compoCardDetailPrefab = newGameObj.GetComponent<CardDetailPrefab>();
			// A rename reloads the whole detail through the same path as a power-up result.
			compoCardDetailPrefab.info.renameEndFunc = () =>
			{
			            UpdateCatPowerUpData();
			};

			// The slot is parented to the card panel, so every SetActive(false) on the card also
			// hides the accessory slots.
			GameObject accessory = Instantiate(accessorySlotPrefab) as GameObject;
			accessory.transform.parent = compoCardDetailPrefab.gameObject.transform;
			accessory.transform.localPosition = new Vector3(-500, 550, 0);
			accessory.transform.localScale = accessorySlotPrefab.transform.localScale;
			accessorySlot = accessory.GetComponent<AccessorySlot>();

			//このCardDatailPrefabにキャットカフェボタンがついている場合にボタンを初期化
			if(compoCardDetailPrefab.catCafeButton != null)
			{
				cafeButtonObj = compoCardDetailPrefab.catCafeButton;
				buttonCafe = cafeButtonObj.transform.FindChild ("root/button").GetComponent<ButtonCafe>();

				//メニュー画面展開中は他の操作はさせない
				buttonCafe.startCallBackFunc = () =>{

					compoCardDetailPrefab.gameObject.SetActive(false);
				};
				
				buttonCafe.endCallBackFunc = () =>{
					
					compoCardDetailPrefab.gameObject.SetActive(true);
				};

				//エフェクト開始時にcardDetailを非表示
				buttonCafe.startEffectFunc = () => {
					compoCardDetailPrefab.gameObject.SetActive(false);
					compoReturnBtn.gameObject.SetActive(false);
					spread.SetActive (false);
					cafeButtonActive(false);
					titleDetail.SetActive(false);
				};

				//エフェクト終了後に図鑑ページに遷移
				buttonCafe.endEffectFunc = () =>
				{
					// The flag is set before the reload so that the following openCatDetail opens
					// the cafe menu and clears it.
					_gotoCatCafe = true;
					LoadDataBase<EvolutionData>.Instance.initCatDetail(targetUserCatId, callbackClose);
				};

				//デフォルトでは非表示
				cafeButtonActive(false);
			}
		}

		// 戻るボタン
		if (compoReturnBtn == null) {
			GameObject				returnObj = Instantiate(buttonReturnPrefab) as GameObject;
			compoReturnBtn = returnObj.GetComponent<DeckEditButton>();
		}
		compoReturnBtn.gameObject.SetActive(true);
		compoReturnBtn.CB_ACTION = CloseCatInfo;

		// 解放ボタン
		if (spread == null) {
			// Created at a fixed world position and left inactive until makeCatDetailWindow shows
			// it.
			spread = (GameObject)Instantiate (spreadPrefab, new Vector3(1.6f, 1.65f), Quaternion.identity);
			spread.SetActive (false);

			buttonSpread = spread.transform.FindChild("root/button").GetComponent<ButtonSpread> ();
			// While a release runs, the card's buttons are disabled; the finish callback turns
			// them back on.
			buttonSpread.setPushCallback (delegate {
				compoCardDetailPrefab.buttunEnabled = false;
			});
			buttonSpread.setFinishCallback (delegate {
				compoCardDetailPrefab.buttunEnabled = true;
			});
		}
	}

	/// <summary>
	/// The obj argument is ignored.
	/// </summary>
	private void CloseCatInfo(GameObject obj) 
	{
		if(callbackClose != null){
			callbackClose();
		}else{
		   LoadDataBase<HomeData>.Instance.homeInit();
		}
	}

	private void UpdateCatPowerUpData()
	{
		LoadDataBase<EvolutionData>.Instance.initCatDetail(targetUserCatId, callbackClose);
	}

	/// <summary>
	/// Installed as the return action while the accessory screen is open, so returning reloads the
	/// detail instead of leaving.
	/// </summary>
	private void CloseAccessory(GameObject obj)
	{
		LoadDataBase<EvolutionData>.Instance.initCatDetail(targetUserCatId, callbackClose);
	}

	// 猫のデータ
	DeckEditDB.USER_CAT			userCat;
	DeckEditDB.USER_CAT			catStatusData;
	DeckEditDB.DATA_CAT			dataCat;
	DeckEditDB.DATA_CAT_SKILL	catSkill;
	DeckEditDB.DATA_CAT_LEADER_SKILL	catLeaderSkill;
	
	private void openCatDetail(){
		// Accessory handlers are bound before the window is built; accessorySlot must already
		// exist from initCatDatail.
		SetDataAccessory(userCat.user_cat_id );
		makeCatDetailWindow();

		//キャットカフェへの遷移フラグが立っていたら展開して消す
		if(_gotoCatCafe)
		{
			_gotoCatCafe = false;
			buttonCafe.openCafeMenu();
		}
	}

	private void makeCatDetailWindow()
	{
		//ウィンドウ作成
		CardDetailData	status = new CardDetailData();
		status.user_cat_id = userCat.user_cat_id;
		status.cat_id = userCat.cat_id;
		status.chara_id = userCat.cat_chara_id;
		status.cat_color = (CatColorConst)dataCat.cat_color;
		status.element = (ElementConst)userCat.element;
		status.cat_rarity = (RarityConst)userCat.cat_rarity;
		status.cat_name = userCat.user_cat_name;
		// weapon_type is treated as 1-based: weapon_type 1 reads catWeaponName[0].
		status.weapon_type = CatWeaponNameConst.catWeaponName[dataCat.weapon_type - 1];
		status.cat_love = userCat.cat_love.ToString();
		status.cat_lv = userCat.cat_lv.ToString();
		status.cat_max_lv = userCat.cat_max_lv.ToString();
		status.cat_exp = userCat.cat_exp.ToString();
		status.cat_next_exp = userCat.cat_next_exp.ToString();
		status.cat_start_exp = userCat.cat_start_exp.ToString();

		// ステータス
		status.cat_max_hp = userCat.cat_max_hp.ToString();
        status.cat_love_max_hp = userCat.cat_love_max_hp.ToString();
        status.cat_love_atk = userCat.cat_love_atk.ToString();
		status.cat_hp = userCat.cat_hp.ToString();
		status.cat_atk = userCat.cat_atk.ToString();
		status.cat_speed = userCat.cat_speed.ToString();
		status.cat_camera_bonus_hp = userCat.cat_max_hp_camera_plus.ToString();
		status.cat_camera_bonus_atk = userCat.cat_atk_camera_plus.ToString();
		status.cat_combo_max = userCat.cat_combo_max.ToString();
		status.cat_combo_damage = userCat.cat_combo_damage.ToString();
		status.cat_awake_lv = userCat.cat_awake_lv.ToString();
		status.cat_grow_lv = userCat.cat_grow_lv.ToString();
		status.cat_grow_max_lv = userCat.cat_grow_max_lv.ToString ();
		status.cat_def = userCat.cat_def.ToString();
		// A missing skill or leader skill row shows as empty name and comment strings.
		status.cat_skill_name = catSkill == null ? "" : catSkill.cat_skill_name;
		status.cat_skill_comment = catSkill == null ? "" : catSkill.cat_skill_comment; 
		status.cat_leader_skill_name = catLeaderSkill == null ? "" : catLeaderSkill.cat_leader_skill_name;
		status.cat_leader_skill_comment = catLeaderSkill == null ? "" : catLeaderSkill.cat_leader_skill_comment; 
		// 紹介
		status.cat_age = dataCat.cat_age.ToString();
		status.cat_birthday = dataCat.cat_birthday;
		status.cat_hobby = dataCat.cat_hobby;
		status.cat_talent = dataCat.cat_talent;
		status.cat_like = dataCat.cat_like;
		status.cat_hate = dataCat.cat_hate;
		status.cat_detail = dataCat.cat_detail;
		status.cast_name = dataCat.cast_name;
		status.illustrator_name = dataCat.illustrator_name;
		status.cat_comment = dataCat.cat_comment;
		// 進化可能かどうか
		status.evo_step_num = dataCat.evo_step_num;
        //特徴ID
        status.featureID_1 = dataCat.feature_id1;
        status.featureID_2 = dataCat.feature_id2;
        status.featureID_3 = dataCat.feature_id3;

		KyoukaSinnkaButtonsInfo		kyoukaSinnkaButtons = null;
		kyoukaSinnkaButtons = new KyoukaSinnkaButtonsInfo();
		kyoukaSinnkaButtons.kyoukaDisp = true;
		// The evolve button is shown only when the cat has an evolution target. It is enabled for
		// OK, NG_GOLD_BELL_SHORTAGE and NG_NOT_ENOUGH_LOVE, so those shortages still let the
		// window open; any other condition shows it disabled.
		kyoukaSinnkaButtons.sinnkaDisp = (dataCat.evo_after_id > 0);
		kyoukaSinnkaButtons.kyoukaEnable = true;
		kyoukaSinnkaButtons.sinnkaEnable =
			(LoadDataBase<EvolutionData>.Instance.condition == EvolutionData.Condition.OK) ||
			(LoadDataBase<EvolutionData>.Instance.condition == EvolutionData.Condition.NG_GOLD_BELL_SHORTAGE) ||
				(LoadDataBase<EvolutionData>.Instance.condition == EvolutionData.Condition.NG_NOT_ENOUGH_LOVE);
		// Chooses the window from the level strings parsed back to ints: cat_lv "29" with
		// cat_max_lv "30" opens the power-up window, while "30" and "30" opens the limit-break
		// window.
		kyoukaSinnkaButtons.kyoukaCallback = (CardDetailData data) => {

			UtilSound.playVolumeSE(SEConst.SE_OPEN_WINDOW);
			compoCardDetailPrefab.isEnabled = false;
			compoReturnBtn.gameObject.SetActive(false);
			spread.SetActive (false);
			cafeButtonActive(false);
			if (int.Parse(data.cat_lv) < int.Parse(data.cat_max_lv)) { // 強化
				// Three callbacks: cancel restores the card and buttons, start hides the card and
				// title while the effect plays, and resultEnd restores everything and reloads the
				// cat.
				ItemUseWindow.Instantiate(itemUseWindow, data.cat_id, userCat.user_cat_id, data,
				delegate {	 //cancel
					compoCardDetailPrefab.isEnabled = true;
					compoReturnBtn.gameObject.SetActive(true);
					spread.SetActive (true);
					cafeButtonActive(true);
				},
				delegate {   //start
					compoCardDetailPrefab.gameObject.SetActive(false);
					titleDetail.SetActive(false);
				},
				delegate {   //resultEnd
					compoCardDetailPrefab.gameObject.SetActive(true);
					compoCardDetailPrefab.isEnabled = true;
					UpdateCatPowerUpData();
					compoReturnBtn.gameObject.SetActive(true);
					spread.SetActive (true);
					cafeButtonActive(true);
					titleDetail.SetActive(true);
				});
			} else { // 限界突破
				LimitBreakItemUseWindow.Instantiate(limitBreakItemUseWindow, data.cat_id, userCat.user_cat_id, userCat.limit_break_need_num, data,
				            delegate(CardDetailData updateData) {
					// The updated data is shown, then the card is deactivated and destroyed before
					// the reload.
					compoCardDetailPrefab.setData(updateData, true, null);
					compoCardDetailPrefab.gameObject.SetActive(false);
					GameObject.Destroy (compoCardDetailPrefab.gameObject);
					UpdateCatPowerUpData();
				}, // 更新
				            delegate {
					compoCardDetailPrefab.gameObject.SetActive(true);
					compoCardDetailPrefab.isEnabled = true;
					compoReturnBtn.gameObject.SetActive(true);
					spread.SetActive (true);
					cafeButtonActive(true);
				}); // キャンセル
			}
		};
		kyoukaSinnkaButtons.sinnkaCallback = (CardDetailData data) => {
			UtilSound.playVolumeSE(SEConst.SE_OPEN_WINDOW);
			compoCardDetailPrefab.isEnabled = false;
			// OK asks the loader to evolve the cat; on success the card and this window are
			// destroyed, the other controls hidden, the dropped-cat row read (missing keys become
			// 0 or null) and the evolution effect played, which reloads the cat when it ends.
			objEvolutionItemWindow = EvoItemUseWindow.Instantiate(evoItemUseWindow,
				                                                  // OKコールバック
			            delegate {
				LoadDataBase<EvolutionData>.Instance.Evolution(
					userCat.user_cat_id,
					delegate {
						Destroy(compoCardDetailPrefab.gameObject);
						Destroy(objEvolutionItemWindow);
						compoReturnBtn.gameObject.SetActive(false);
						spread.SetActive (false);
						cafeButtonActive(false);
						titleDetail.SetActive(false);
						int cidb = LoadDataBase<EvolutionData>.Instance.evolutionCatIDBefore;
						int cida = LoadDataBase<EvolutionData>.Instance.evolutionCatIDAfter;
						DBResult dbrDC = LoadDataBase<EvolutionData>.Instance.dbDropCat;
						DropStatus	dropstatus = new DropStatus(
							dbrDC.getValue<int>("drop_cat_id", 0),
							dbrDC.getValue<int>("drop_cat_chara_id", 0),
							(CatColorConst)dbrDC.getValue<int>("drop_cat_color", 0),
							(RarityConst)dbrDC.getValue<int>("drop_cat_rarity", 0),
							dbrDC.getValue<string>("drop_cat_name", null),
							dbrDC.getValue<string>("drop_cat_words", null),
							dbrDC.getValue<int>("love", 0),
							dbrDC.getValue<int>("add_love", 0),
							dbrDC.getValue<int>("drop_cat_feature_id1", 0));
						EvolutionEffect.Instantiate(evolutionPrefab, cidb, dropstatus, UpdateCatPowerUpData);
				});
			            }, // キャンセルコールバック
				delegate {
				compoCardDetailPrefab.isEnabled = true;
			});
		};

		// Passing the button info lets the card show the power-up and evolve buttons with the
		// callbacks above.
		compoCardDetailPrefab.setData(status, true, kyoukaSinnkaButtons);
		compoCardDetailPrefab.gameObject.SetActive(true);
		compoReturnBtn.gameObject.SetActive(true);
		spread.SetActive (true);
		titleDetail.SetActive (true);
		// アクセサリー情報
		LoadDataBase<AccessoryData>.Instance.setAccessorySlot(accessorySlot);

		if(buttonCafe != null)
		{
			buttonCafe.userCatData = userCat;
			buttonCafe.catData = dataCat;
		}

		// Enabled only after the cafe button has received the current cat records.
		cafeButtonActive(true);
	}

	/// <summary>
	/// Binds slots 0 to 2; each handler ignores the pressed order number and opens the accessory
	/// screen for the captured user cat id, swaps the return action to CloseAccessory, hides the
	/// card, title and cafe button, and moves the release button to a fixed local position.
	/// </summary>
	void SetDataAccessory(int userCatID)
	{
		for(int i = 0; i < 3; i++)
		{
			accessorySlot.SetSlotOderNo(i);
				accessorySlot.SetPushAccessorySlotAction(i, (orderNo)=> {
					// アクセサリー装備画面(スロット指定可能)
					LoadDataBase<AccessoryData>.Instance.accessoryInit(userCatID, accessoryMainPrefab);
					compoReturnBtn.CB_ACTION = CloseAccessory;
					compoCardDetailPrefab.gameObject.SetActive(false);
					spread.transform.localPosition = new Vector3(450, 594, 1);
					titleDetail.SetActive(false);
					cafeButtonActive(false);
				});
		}
	}

	/// <summary>
	/// Null-safe toggle of the ButtonCafe script's enabled flag.
	/// </summary>
	private void cafeButtonActive(bool flg){
		if(buttonCafe != null)
		{
			buttonCafe.enabled = flg;
		}
	}
}
