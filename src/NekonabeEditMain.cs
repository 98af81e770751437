/*
 * Runs the nekonabe editing screen. It rebuilds the user's cats as a list of USER_CAT records,
 * builds the reserve zone, the nekonabe zone and the sort and home buttons, and routes their
 * callbacks back into this class. Which cats sit in the two nekonabe slots is stored only as
 * nekonabe_order on those shared records: 1 or 2 for a slot, 0 for none. Inserting, swapping or
 * removing a cat edits that field, then redraws both zones and re-marks the reserve zone. Running
 * a merge or an awakening opens an item window, applies the server's reply, hides the screen
 * during the effect, shows a result dialog and finally empties both slots.
 */
using System.Collections.Generic;
using UnityEngine;
using DeckEditDB;

public class NekonabeEditMain : SceneBase {
	public GameObject	reserveZonePrefab;
	public GameObject	nekonabeZonePrefab;
	public GameObject	SortMenuPrefab;
	public GameObject	buttonHomePrefab;
	public GameObject	buttonOpenSortMenuPrefab;
	public GameObject	itemUseWindow;
	public GameObject	nekonabeResultPrefab;
	public GameObject	itemUseWindow_Kakusei;
	public GameObject	kakuseiResultPrefab;
	public GameObject	tutorialPrefab;

	
	// 全ユーザデータ
	List<USER_CAT> dbUserCat;
	
	ReserveZone compoReserveZone;
	NekonabeZone compoNekonabeZone;
	DeckEditSortMenu compoSortMenu;
	DeckEditButton compoHomeBtn;
	DeckEditOpenSortMenuButton compoOpenSortMenuBtn;

	GameObject objEvolutionItemWindow;

	// ねこ鍋強化に使用するねこ（ブロンズ強化選択時のみ）
	ReserveCat powerUpCat;
	
	public GameObject spreadPrefab;
	GameObject spread;
	ButtonSpread buttonSpread;

	
	bool dbFlg = false;

    //グラニュライズ用情報保持
	private DeckEditDB.USER_CAT _kakuseiBaseBefore;
	private DeckEditDB.USER_CAT _kakuseiBaseAfter;
	private DeckEditDB.USER_CAT _kakuseiDeleteCat;
	
	
	/// <summary>
	/// Runs when the deckEditInit started in Awake finishes loading, and moves to the "nekonabe"
	/// scene instead of calling initScene directly.
	/// </summary>
	void callbackDeckEditInit() {
		moveScene("nekonabe");
	}


	protected override void Awake() {
		base.Awake();

        // The screen is built only once user cat data is loaded; when it is missing, a load is
        // requested first and its callback takes over.
        if (LoadDataBase<UserCatDeckData>.Instance.dbUserData == null)
        {
            LoadDataBase<UserCatDeckData>.Instance.deckEditInit(
                    callbackDeckEditInit, 0);
        }
        else
        {
		    // データがあれば、初期化へ
		    initScene();
        }
	}

    /// <summary>
    /// Polled every frame for a cat handed back from a power-up merge on another screen.
    /// </summary>
    public void Update()
    {
        //ねこ鍋のパワーアップ合成からの戻り
        CatCafeResourceData _data = LoadDataBase<CatCafeResourceData>.Instance;
        if (_data.nekonabeUserCat != null)
        {
            // Looks the cat up by user_cat_id in the current list. The shared field is cleared
            // afterwards even when no record matches, so each hand-back is handled only once.
            DeckEditDB.USER_CAT fusionCat = GetUserCat(_data.nekonabeUserCat.user_cat_id);
            if (fusionCat != null)
            {
                // InsertCat still applies the PossibleToInsert rules, so the cat is placed in slot
                // 1 only if those rules allow it.
                this.InsertCat(ref fusionCat, 1);
            }
            _data.nekonabeUserCat = null;
        }
    }
	
	
	// 初期化
	void initScene() {
		// ねこのパーツ化
		ConvertData();
		
		GameObject objPanel = GameObject.Find("Panel").gameObject;

		// 預かりゾーン(Component)
        GameObject objReserveZone = ReserveZone.Instantiate(reserveZonePrefab, ref dbUserCat);
		compoReserveZone = objReserveZone.transform.GetComponent<ReserveZone>();
		compoReserveZone.editMode = ReserveZone.EDIT_MODE.NEKONABE;
		// A tapped reserve cat goes to SelectReserveCat. A finished lock change reloads all data
		// through UpdateLockStatus.
		compoReserveZone.CB_SELECT = SelectReserveCat;
		compoReserveZone.OnSortEnd = (ReserveZone.SORT_KEY key) => {
			Debug.Log("SORT_KEY");
			compoOpenSortMenuBtn.ChangeSortText(key);
		};
		compoReserveZone.OnLockEnd = UpdateLockStatus;

		// ねこ鍋ゾーン(Component)
        GameObject objNekonabeZone = NekonabeZone.Instantiate(nekonabeZonePrefab, ref dbUserCat);
		compoNekonabeZone = objNekonabeZone.transform.GetComponent<NekonabeZone>();
		// The nekonabe zone reports swaps, removals and its two execute buttons back here; each
		// callback uses the slot order.
		compoNekonabeZone.CB_SWAP_CAT = SwapCat;
		compoNekonabeZone.CB_REMOVE_CAT = RemoveCat;
		compoNekonabeZone.CB_EXECUTE_CAT = openPopupNekonabe;
		compoNekonabeZone.CB_KAKUSEI_CAT = openPopupKakusei;

		
		// ホームへ戻るボタン
		if (compoHomeBtn == null) {
			GameObject objHomeBtn = Instantiate(buttonHomePrefab) as GameObject;
			compoHomeBtn = objHomeBtn.GetComponent<DeckEditButton>();
		}
	
		// ソートメニュー開くボタン
		GameObject objOpenSortMenuBtn = Instantiate(buttonOpenSortMenuPrefab) as GameObject;
		compoOpenSortMenuBtn = objOpenSortMenuBtn.GetComponent<DeckEditOpenSortMenuButton>();
		compoOpenSortMenuBtn.ChangeSortText(ReserveZone.SORT_KEY.ID_DESC);
		// Opening the menu disables touch on both zones, on reserve-zone scrolling and on this
		// button. The menu's callback turns all three back on and destroys the menu, so each open
		// is matched by one close.
		compoOpenSortMenuBtn.CB_ACTION = delegate(GameObject objOpenSortMenuBtn_) {
			
			// 下位レイヤーのタッチを禁止
			SetLowerLayerTouchDisable();
			
			// 預かりゾーンをタッチダウン状態にして、スクロールできないようにする
			compoReserveZone.SetWindowTouch(false);
			compoOpenSortMenuBtn.TOUCH_ENABLE = false;
			
			// ソートメニューを呼び出し。
			GameObject objSortMenu = Instantiate(SortMenuPrefab)as GameObject;
			compoSortMenu = objSortMenu.GetComponent<DeckEditSortMenu>();
			compoSortMenu.CB_ACTION = delegate(GameObject objSortBtn_) {
				
				// 下位レイヤーのタッチを有効
				SetLowerLayerTouchEnable();
				
				DeckEditSortButton compoSortBtn = objSortBtn_.GetComponent<DeckEditSortButton>();
				
				// ソートをキャンセルした以外は、
				if (compoSortBtn.sort != ReserveZone.SORT_KEY.IGNORE) {
					// 並べ変え
					compoReserveZone.DispReserveUpdate(ref dbUserCat, compoSortBtn.sort);

					// ソートメニュー開くボタンのソート表示を更新
					compoOpenSortMenuBtn.ChangeSortText(compoSortBtn.sort);
				}
				// 預かりゾーンタッチを有効
				compoReserveZone.SetWindowTouch(true);
				
				// ソートボタン(Component)を破棄
				compoOpenSortMenuBtn.TOUCH_ENABLE = true;
				Destroy(compoSortMenu.gameObject);
			};	//<- compoSortMenu.CB_ACTION
		};		//<- OpenSortBtn.CB_ACTION
		
		NowLoading.setVisible(false);

		// The AWAKE_CAT tutorial is chained to close of the NEKO_NABE one. Both PlayerPrefs flags
		// are written as 1 only after AWAKE_CAT closes. If AWAKE_CAT is not enabled, nothing is
		// saved from here.
		if (Tutorial.getEnable(TutorialState.NEKO_NABE)){
			Tutorial.Instantiate(tutorialPrefab,TutorialState.NEKO_NABE,
			                     ()=>{
				//ねこ鍋が消された時(ねこ鍋が読まれた直後)に覚醒を出す
				if (Tutorial.getEnable(TutorialState.AWAKE_CAT)){
					Tutorial.Instantiate(tutorialPrefab,TutorialState.AWAKE_CAT,()=>{
						PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.NEKO_NABE),1);
						PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.AWAKE_CAT),1);
						PlayerPrefs.Save();
					},TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);//ねこ強化のみ後から入る
				}
			},TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);
		}
	}
	
	/// <summary>
	/// Reloads all user cat data from the server after a lock change. ConvertData resets every
	/// nekonabe_order to 0, so the user_cat_ids of the two slot cats are saved first and reapplied
	/// after the rebuild.
	/// </summary>
	private void UpdateLockStatus()
	{
		NowLoading.setVisible(true,false);
		LoadDataBase<UserCatDeckData>.Instance.deckEditInit(()=>{
			// -1 marks an empty slot. Example: if slot 1 held user_cat_id 57 and slot 2 was empty,
			// only the rebuilt record with id 57 gets nekonabe_order 1.
			int order1 = -1;
			int order2 = -1;
			DeckEditDB.USER_CAT cat1 = GetUserCatInNekonabe(1);
			if(cat1 != null)
			{
				order1 = cat1.user_cat_id;
			}
			DeckEditDB.USER_CAT cat2 = GetUserCatInNekonabe(2);
			if(cat2 != null)
			{
				order2 = cat2.user_cat_id;
			}
			
			ConvertData();
			foreach(DeckEditDB.USER_CAT user_cat in dbUserCat)
			{
				if( user_cat.user_cat_id == order1 )
				{
					user_cat.nekonabe_order = 1;
				}
				if( user_cat.user_cat_id == order2  )
				{
					user_cat.nekonabe_order = 2;
				}
			}
			// ConvertData made a new list object, so both zones are handed that new list.
			compoNekonabeZone.UpdateDBUserCat(ref dbUserCat);
			compoReserveZone.UpdateDBUserCat(ref dbUserCat);
			
			NowLoading.setVisible(false);
			
		},0);
	}
	
	/**
	 * 預かりねこが選択されたとき
	 * 	- ねこ鍋が選択中であれば、ねこ鍋に追加
	 */
	void SelectReserveCat(GameObject obj) {
		Debug.Log("-------------- NekonabeEditMain::SelectReserveCat() ------------ ");
		
		// CURRENT_ORDER 0 means no slot is selected, so the tap is ignored.
		if (compoNekonabeZone.CURRENT_ORDER == 0) {
			return;
			
		} 
		
		ReserveCat reserveCat = obj.GetComponent<ReserveCat>();
		USER_CAT kakuseiBase = GetUserCat(reserveCat.USER_CAT_ID);
		if (IsCatInsertNekonabePossible(compoNekonabeZone.CURRENT_ORDER, reserveCat.CAT_ID)) {

			// An empty slot gets the tapped cat. An occupied slot is swapped, which SwapCat allows
			// only when both cats share a cat_id. Example: the reserve cat's order 0 and the slot
			// cat's order 2 trade, so the tapped cat moves into slot 2 and the old one returns to
			// reserve.
			USER_CAT currentCat = GetUserCatInNekonabe(compoNekonabeZone.CURRENT_ORDER);
			if (currentCat == null) {	// ねこ鍋に未設定の場合
				InsertCat(ref kakuseiBase, compoNekonabeZone.CURRENT_ORDER);
				
			} else {	// ねこ鍋にセット済みの場合
				SwapCat(ref kakuseiBase, ref currentCat);
			}
		}
	}

	void SetLowerLayerTouchEnable() {
		compoNekonabeZone.TOUCH_ENABLE = true;
		compoReserveZone.TOUCH_ENABLE = true;
	}
	void SetLowerLayerTouchDisable() {
		compoNekonabeZone.TOUCH_ENABLE = false;
		compoReserveZone.TOUCH_ENABLE = false;
	}

	/**
	 * 預かりゾーンに、ねこ鍋にセット中ねこがあれば、タップできないようにする
	 */
	private void SetSpecificCatId() {
		// Slot 1 is checked before slot 2, and the first filled slot's cat_id is sent to the
		// reserve zone. Only cats with matching cat_ids can share the slots, so one id is enough.
		// When both slots are empty the restriction is removed.
		USER_CAT cat1 = GetUserCatInNekonabe(1);
		if (cat1 != null) {
			compoReserveZone.OnSpecificCatId(cat1.cat_id);
			return;
		}
		USER_CAT cat2 = GetUserCatInNekonabe(2);
		if (cat2 != null) {
			compoReserveZone.OnSpecificCatId(cat2.cat_id);
			return;
		}
		compoReserveZone.OffSpecificCatId();
	}
	

	/**
	 * ねこ鍋に入れれるねこかどうか確認する
	 */
	private bool PossibleToInsert(DeckEditDB.USER_CAT cat) {
		// Null input, or a cat already in a slot, is refused. A cat matching the cat_id of either
		// occupied slot is accepted, and any cat is accepted while both slots are empty. Example:
		// slot 1 holds cat_id 12, so cat_id 12 passes and cat_id 30 is refused.
		if (cat == null) return false;
		if (cat.nekonabe_order > 0) return false;		//既にねこ鍋に入れてある場合

		/// ねこ鍋にセットされているnekonabe_order=1とnekonabe_order=2のねこIDが異なっていたらだめ
		DeckEditDB.USER_CAT cat1 = GetUserCatInNekonabe(1);
		if (cat1 != null && cat.cat_id == cat1.cat_id) return true;

		DeckEditDB.USER_CAT cat2 = GetUserCatInNekonabe(2);
		if (cat2 != null && cat.cat_id == cat2.cat_id) return true;
		
		///1,2ともセットされていない場合は、どれでもOK
		if (cat1 == null && cat2 == null) return true;

		return false;
	}
	

	/**
	 * ねこ鍋の中のねこを入れ替える
	 */
	private void SwapCat(int order1, int order2) {
		// Fetches the cats in both slots and delegates the swap; if either slot is empty, the
		// overload returns without changes.
		Debug.Log("-------------- SwapCat from nekonabe ------------ ");
		DeckEditDB.USER_CAT cat1 = GetUserCatInNekonabe(order1);
		DeckEditDB.USER_CAT cat2 = GetUserCatInNekonabe(order2);
		SwapCat(ref cat1, ref cat2);
	}
	
	/**
	 * 入れ替え可能か判断して、入れ替える
	 */
	private void SwapCat(ref DeckEditDB.USER_CAT cat1, ref DeckEditDB.USER_CAT cat2) {
		Debug.Log("-------------- SwapCat() ------------ ");
		// Both cats must exist and share a cat_id; otherwise nothing changes and nothing is
		// redrawn.
		if (cat1 == null || cat2 == null) return;
		if (cat1.cat_id != cat2.cat_id) return;

		// Only the two nekonabe_order values trade places. The three refresh steps below follow
		// the same order in InsertCat, RemoveCat and the result-close handlers.
		int nekonabe_order1 = cat1.nekonabe_order;
		cat1.nekonabe_order = cat2.nekonabe_order;
		cat2.nekonabe_order = nekonabe_order1;
		
		compoNekonabeZone.DispNekonabeUpdate();		// 表示を更新
		SetSpecificCatId();	// 指定をつけ直す
		
		compoReserveZone.DispReserveUpdate(ref dbUserCat, ReserveZone.SORT_KEY.IGNORE);	// 表示を更新
		
	}
	
	/**
	 * 入れ替え可能か判断して入れる
	 */
	private void InsertCat(ref DeckEditDB.USER_CAT cat, int order) {
		Debug.Log("-------------- InsertCat() ------------ ");
		if (!PossibleToInsert(cat)) return;
		
		// An order outside 1..2 leaves nekonabe_order unchanged, but the screen is still
		// refreshed.
		if (order >= 1 && order <= 2) {
			cat.nekonabe_order = order;		
		} 
		
		compoNekonabeZone.DispNekonabeUpdate();		// 表示を更新
		SetSpecificCatId();	// 指定をつけ直す
		
		compoReserveZone.DispReserveUpdate(ref dbUserCat, ReserveZone.SORT_KEY.IGNORE);	// 表示を更新
	}
	
	
	/**
	 * ねこ鍋の中のねこを削除
	 */
	private void RemoveCat(int order) {
		Debug.Log("-------------- RemoveCat() ------------ ");
		DeckEditDB.USER_CAT cat = GetUserCatInNekonabe(order);
		// Order 0 returns the cat to the reserve zone.
		cat.nekonabe_order = 0;
		
		compoNekonabeZone.DispNekonabeUpdate();		// 表示を更新
		SetSpecificCatId();	// 指定をつけ直す
		
		compoReserveZone.DispReserveUpdate(ref dbUserCat, ReserveZone.SORT_KEY.IGNORE);	// 表示を更新
	}


	/// <summary>
	/// Shared by merge and awakening. It collects the slot cats keyed by nekonabe_order and returns
	/// silently unless slots 1 and 2 are both filled with the same cat_id.
	/// </summary>
	private void openPopupExecute(bool isNekonabe = true) {
		
		// 合成、覚醒に回されたねこを、nekonabe_orderをキーにディクショナリ化
		Dictionary<int, USER_CAT> dictUserCat = new Dictionary<int, USER_CAT>();
		foreach (USER_CAT cat in dbUserCat) {
			if (cat.nekonabe_order > 0) {
				dictUserCat.Add(cat.nekonabe_order, cat);
			}
		}
		// ベースとなるねこがnullであったら起動しない。
		if (!dictUserCat.ContainsKey(1) || !dictUserCat.ContainsKey(2)) return;
		// nekonabe_orderが1と2のねこのcat_idが異なれば起動しない。
		if (dictUserCat[1].cat_id != dictUserCat[2].cat_id) return;
		
		// The flag picks the merge window or the awakening window. Both get CloseItemWindow for
		// cancel and their own start and end handlers for the effect.
		if(isNekonabe)
		{
		    NekonabeItemUseWindow.Instantiate(itemUseWindow
                                                ,dictUserCat[1]
                                                ,dictUserCat[2]
                                                ,CloseItemWindow
                                                ,ExecuteNekonabeEffect_Start
                                                ,ExecuteNekonabeEffect_End);
		}
		else
		{
            KakuseiItemUseWindow.Instantiate(itemUseWindow_Kakusei
                                                , dictUserCat[1]
                                                , dictUserCat[2]
                                                , CloseItemWindow
                                                , ExecuteKakuseiEffect_Start
                                                , ExecuteKakuseiEffect_End);
		}
		
		// 下位レイヤーのタッチを禁止
		SetLowerLayerTouchDisable();
		// 預かりゾーンのタッチを禁止
		compoReserveZone.SetWindowTouch(false);
		compoOpenSortMenuBtn.TOUCH_ENABLE = false;
	}
	/**
	 * ねこ鍋突破
	 */
	private void openPopupNekonabe() {
		Debug.Log("-------------- openPopupNekonabe() ------------ ");
		
		openPopupExecute(true);

	}
	
	/**
	 * 覚醒
	 */
	private void openPopupKakusei() {
		Debug.Log("-------------- openPopupKakusei() ------------ ");

		// Checks run in this order, and the first failure shows a dialog and stops. The checks
		// are: no base cat, base awake level at or above dbKakuseiLevelMax, no partner, partner in
		// a deck (deck_order above 0), partner locked. Only after all of them does
		// openPopupExecute recheck the slots.
		USER_CAT base_cat = GetUserCatInNekonabe(1);
		USER_CAT parts_cat = GetUserCatInNekonabe(2);

		if (base_cat == null)
		{
			DialogPopup.popup(confirmPopupPrefab, "覚醒するにゃんこが設定されていないにゃ。", "ねこ鍋");
			return;
		}

		if (base_cat.cat_awake_lv >= LoadDataBase<UserCatDeckData>.Instance.dbKakuseiLevelMax)
		{
			DialogPopup.popup(confirmPopupPrefab, "覚醒レベルがMAXにゃ。\nこれ以上覚醒できないにゃ。", "ねこ鍋");
			return;
		}

        if (parts_cat == null)
        {
			DialogPopup.popup(confirmPopupPrefab, "相手のにゃんこが設定されていないにゃ。", "ねこ鍋");
            return;
        }

		if(parts_cat.deck_order > 0)
		{
			DialogPopup.popup(confirmPopupPrefab, "編成中のにゃんこが消えてしまうにゃ。\n覚醒できないにゃ。", "ねこ鍋");
			return;
		}

        if (parts_cat.lock_status)
        {
            DialogPopup.popup(confirmPopupPrefab, "相手のにゃんこがロックされていると覚醒できないにゃ。", "ねこ鍋");
            return;
        }

        openPopupExecute(false);
	}
	
	/**
	 * アイテム選択ダイアログを閉じる
	 */
	void CloseItemWindow () {
		// Undoes the touch locks set in openPopupExecute and redraws the slots.
		Debug.Log("-------------- CloseItemWindow() ");
		
		// 下位レイヤのタッチを有効に
		SetLowerLayerTouchEnable();
		// 預かりゾーンのタッチを有効に
		compoReserveZone.SetWindowTouch(true);

		compoOpenSortMenuBtn.TOUCH_ENABLE = true;
		
		// ねこの再表示
		compoNekonabeZone.DispNekonabeUpdate();
	}
	
	/**
	 * ねこ鍋DB問い合わせ完了、演出開始
	 */
	void ExecuteNekonabeEffect_Start(DBResult res) {
		// The server reply sits under "result". Its user data is stored both as the raw object and
		// as a nested result.
		DBResult response = res.getNestResult("result");

		// データのセット
		LoadDataBase<UserCatDeckData>.Instance.dbUserInfo = response.getValue<object>("USER_DATA");
		LoadDataBase<UserData>.Instance.userData = response.getNestResult("USER_DATA");

		// 合成後のねこに差し替え(ねこ鍋の設定は引き継ぐ)
		DeckEditDB.USER_CAT resultCat1 = new DeckEditDB.USER_CAT(response.getValue<object>("USER_CAT_DATA_1"));
		DeckEditDB.USER_CAT resultCat2 = new DeckEditDB.USER_CAT(response.getValue<object>("USER_CAT_DATA_2"));
		// Records are matched by user_cat_id, and each merged cat keeps its old nekonabe_order.
		// That lets ExecuteNekonabeEffect_End fetch the updated cats through
		// GetUserCatInNekonabe(1) and (2). Records that match neither are left unchanged.
		int count = dbUserCat.Count;
		for (int i = 0; i < count; i++) {
			if (dbUserCat[i].user_cat_id == resultCat1.user_cat_id) {
				resultCat1.nekonabe_order = dbUserCat[i].nekonabe_order;
				dbUserCat[i] = resultCat1;
			} else if (dbUserCat[i].user_cat_id == resultCat2.user_cat_id) {
				resultCat2.nekonabe_order = dbUserCat[i].nekonabe_order;
				dbUserCat[i] = resultCat2;
			}
		}
		
		// Hides the screen for the effect; ExecuteNekonabeEffect_End shows the same four parts
		// again.
		compoHomeBtn.gameObject.SetActive(false);
		compoNekonabeZone.gameObject.SetActive(false);
		compoOpenSortMenuBtn.gameObject.SetActive(false);
		compoReserveZone.DISP_ENABLE = false;
	}

	/**
	 * ねこ鍋演出終了
	 */
	void ExecuteNekonabeEffect_End () {
		compoHomeBtn.gameObject.SetActive(true);
		compoNekonabeZone.gameObject.SetActive(true);
		compoOpenSortMenuBtn.gameObject.SetActive(true);
		compoReserveZone.DISP_ENABLE = true;
		
		// The result dialog shows the updated slot cats, and closing it runs CloseResultWindow.
		NekonabeResult.Instantiate (nekonabeResultPrefab
		                            ,GetUserCatInNekonabe(1)
		                            ,GetUserCatInNekonabe(2)
		                            ,CloseResultWindow);
	}

    void ExecuteKakuseiEffect_Start(DBResult res)
    {
		// Replaces the whole stored cat list with the reply's "UserCat" entry. dbUserCat is not
		// rebuilt until CloseKakuseiResultWindow calls ConvertData, so the screen keeps the old
		// records during the effect.
		DBResult response = res.getNestResult("result");

		// データのセット
		LoadDataBase<UserCatDeckData>.Instance.dbUserInfo = response.getValue<object>("USER_DATA");
		LoadDataBase<UserData>.Instance.userData = response.getNestResult("USER_DATA");

		// 覚醒結果用データ保持(結果表示前に一旦ローカルで持っとく)
		LoadDataBase<UserCatDeckData>.Instance.dbUserData = (List<object>)response["UserCat"];

		// Before, after and deleted cats are kept in fields because the result dialog opens only
		// later, in ExecuteKakuseiEffect_End.
		_kakuseiBaseBefore = new DeckEditDB.USER_CAT(response.getValue<object>("USER_CAT_BASE_BEFORE"));
		_kakuseiBaseAfter = new DeckEditDB.USER_CAT(response.getValue<object>("USER_CAT_BASE_AFTER"));
		_kakuseiDeleteCat = new DeckEditDB.USER_CAT(response.getValue<object>("USER_CAT_DELETE"));

		compoHomeBtn.gameObject.SetActive(false);
		compoNekonabeZone.gameObject.SetActive(false);
		compoOpenSortMenuBtn.gameObject.SetActive(false);
		compoReserveZone.DISP_ENABLE = false;
	}

	/**
	 * 覚醒演出終了
	 */
	void ExecuteKakuseiEffect_End()
	{
		compoHomeBtn.gameObject.SetActive(true);
		compoNekonabeZone.gameObject.SetActive(true);
		compoOpenSortMenuBtn.gameObject.SetActive(true);
		compoReserveZone.DISP_ENABLE = true;

		KakuseiResult.Instantiate(kakuseiResultPrefab
									, _kakuseiBaseBefore
									, _kakuseiBaseAfter
									, _kakuseiDeleteCat
									, CloseKakuseiResultWindow);
	}
	
	/**
	 * 結果ダイアログを閉じる（エフェクト、ねこ鍋DBで呼ばれる）
	 */
	void CloseResultWindow () {
		// After a merge, both slots are emptied on the existing records, then the screen is
		// refreshed and touch is turned back on.
		Debug.Log("-------------- CloseResultWindow() ");
		
		// ねこ鍋がセットされている状態のねこは、ねこ鍋から除外
		ClearNekonabeZoon();
		compoNekonabeZone.DispNekonabeUpdate();		// 表示を更新
		SetSpecificCatId();	// 指定をつけ直す
		compoReserveZone.DispReserveUpdate(ref dbUserCat, ReserveZone.SORT_KEY.IGNORE);	// 表示を更新
		
		SetLowerLayerTouchEnable();
		compoReserveZone.SetWindowTouch(true);
		compoOpenSortMenuBtn.TOUCH_ENABLE = true;
	}

	/**
	 * 結果ダイアログを閉じる（覚醒用）
	 */
	void CloseKakuseiResultWindow()
	{
		Debug.Log("-------------- CloseKakuseiResultWindow() ");

		// Rebuilds the records from the list stored in ExecuteKakuseiEffect_Start and hands the
		// new list to both zones before the refresh.
		ConvertData();
		compoNekonabeZone.UpdateDBUserCat(ref dbUserCat);
		compoReserveZone.UpdateDBUserCat(ref dbUserCat);

		// ねこ鍋がセットされている状態のねこは、ねこ鍋から除外
		ClearNekonabeZoon();
		compoNekonabeZone.DispNekonabeUpdate();		// 表示を更新
		SetSpecificCatId();	// 指定をつけ直す
		compoReserveZone.DispReserveUpdate(ref dbUserCat, ReserveZone.SORT_KEY.IGNORE);	// 表示を更新

		SetLowerLayerTouchEnable();
		compoReserveZone.SetWindowTouch(true);
		compoOpenSortMenuBtn.TOUCH_ENABLE = true;
	}
	
	/**
	 * ねこ鍋にセットできるかどうか
	 */
	private bool IsCatInsertNekonabePossible(int order, int catID) {
		// 現在ねこ鍋にセットされているねこの中で、
		foreach (USER_CAT cat in dbUserCat) {
			if (cat.nekonabe_order != order) continue;
		}
		
		return true;
	}

	/**
	 * ねこ鍋のねこを返す
	 */
	public USER_CAT GetUserCatInNekonabe(int order) {
		// Returns the first record whose nekonabe_order equals order, or null. Passing 0 returns
		// the first cat not in a slot.
		foreach (USER_CAT cat in dbUserCat) {
			if (cat.nekonabe_order == order) {
				return cat;
			}
		}
		
		return null;
	}

	/**
	 * ねこ鍋クリア
	 */
	private void ClearNekonabeZoon () {
		// Resets every record; it does not redraw, so each caller refreshes the zones afterwards.
		foreach (USER_CAT cat in dbUserCat) {
			cat.nekonabe_order = 0;
		}
		
	}

    /**
     * ユーザねこIDからねこを返す
     */
    private USER_CAT GetUserCat(int userCatID)
    {
        // Linear search by user_cat_id; returns null when no record matches.
        foreach (USER_CAT cat in dbUserCat)
        {
            if (cat.user_cat_id == userCatID)
            {
                return cat;
            }
        }
        return null;
    }
	
	/**
	 * ねこを、DeckEditDB.USER_CAT型にする(変な方法)
	 */
	private void ConvertData() {
		// Builds a new list on each call, so the zones need UpdateDBUserCat to see it. Resetting
		// nekonabe_order to 0 means every rebuild empties both slots.
		dbUserCat = new List<USER_CAT>();
		
		foreach (object obj in LoadDataBase<UserCatDeckData>.Instance.dbUserData) {
			USER_CAT cat = new USER_CAT(obj);
			
			// ねこ鍋設定情報をクリアしておく
			cat.nekonabe_order = 0;
			
            dbUserCat.Add(cat);
		}
	}
}
