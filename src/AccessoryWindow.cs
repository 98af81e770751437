/*
 * Builds and maintains a vertically scrolling list of item objects for the accessories the player
 * owns, read from the shared AccessoryData tables. Awake creates one item per owned accessory
 * whose master row exists, sorts the items and hands them to the scroll window. updateScrollWindow
 * later copies the tables again and checks the existing items against them, keeping some and
 * destroying the rest. Update activates, and loads icons for, only the items near the visible clip
 * area. The current mode (attach or exchange) is shared state pushed to every item, and selection
 * always goes through selectAccessoryItem, which fires GotoEdit. An exchange runs through a dialog
 * whose result overwrites the shared tables before the list is rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AccessoryWindow : MonoBehaviour {
	public System.Action OnOpen = delegate() {};
	public System.Action OnClose = delegate() {};
	/// <summary>
	/// Receives the selected user accessory id, or -1 when nothing matched; it also fires once from
	/// Awake with -1.
	/// </summary>
	public System.Action<int> GotoEdit = delegate(int userAccessoryId) {};

	public ScrollGameObjectWindow scrollGameObjectWindow;
	public List<GameObject> accessoryWindowItemList = new List<GameObject> ();
	public GameObject accessoryWindowItemPrefab;
	public GameObject accessoryExchangeDialogPrefab;
	public GameObject accessorySortPopupPrefab;

	// ゴミ箱ボタン押下時の動作
	public System.Action OnRemoveFromSlot = delegate() {};

	// 交換後に呼び出される
	public System.Action<int,int,int> OnDeleteItem;

	/// <summary>
	/// Values for m_Mode, also passed to each item's updateAccessoryAttach so rows follow the
	/// window's mode.
	/// </summary>
	public const int MODE_ATTACH = 0;
	public const int MODE_EXCHANGE = 1;

	/// <summary>
	/// Wrapped copies rebuilt by updateDbAccessoryData; the lookups scan them in order, so with
	/// duplicate ids the first row wins.
	/// </summary>
	private List<DB_USER_ACCESSORY> dbUserAccessoryList;
	private List<DB_DATA_ACCESSORY> dbDataAccessoryList;

	/// <summary>
	/// Item components used for cursor and mode changes, while accessoryWindowItemList holds the
	/// sorted GameObjects used for layout.
	/// </summary>
	private List<AccessoryWindowItem> accessoryItemList = new List<AccessoryWindowItem>();

	/// <summary>
	/// -1 means no selection; set only by selectAccessoryItem.
	/// </summary>
	public int m_SelectedUserAccessoryId = -1;

	private int m_Mode = 0;

	public UI2DSprite soryMenuPopupButton; 

	public Sprite m_spBtnCreateDesc; 
	public Sprite m_spBtnCreateAsc; 
	public Sprite m_spBtnRarityDesc; 
	public Sprite m_spBtnRarityAsc; 
	public Sprite m_spBtnIdAsc; 

	public GameObject m_trashcanObj;
	public GameObject m_trashcanBackObj;

	// 強制初回更新フラグ
	private bool _fFirstUpdate = true;

	/// <summary>
	/// Scroll y seen on the last visibility pass; Update compares against it to skip unchanged
	/// frames.
	/// </summary>
	private Vector3 _oldScrollObjPos;

	/// <summary>
	/// Keeps or removes the existing item objects and never creates new ones. It then re-lays out
	/// the list and restores the scroll position that InitWindow would otherwise reset.
	/// </summary>
	public void updateScrollWindow(){
		// Forces the next Update to recompute visibility even if the scroll y is unchanged.
		this._fFirstUpdate = true;

		updateDbAccessoryData();

		List<GameObject> appendItem = new List<GameObject>();
		List<GameObject> removeItem = new List<GameObject>();

		// Rebuilt only from surviving items, so later cursor and mode loops never touch objects
		// destroyed below.
		accessoryItemList = new List<AccessoryWindowItem>();

		foreach(GameObject itemObj in accessoryWindowItemList){
			AccessoryWindowItem item = itemObj.GetComponent<AccessoryWindowItem>();
			if(item != null){
				// db内にデータ見つからなかったらfalseのまま
				bool flg = false;

				// An item survives only when its user row still exists and that row's master row
				// is found; otherwise flg stays false.
				foreach(DB_USER_ACCESSORY dbUserAcc in dbUserAccessoryList){
					if(dbUserAcc.user_accessory_id == item.m_UserAccessory.user_accessory_id){
						// DB_DATA_ACCESSORY情報差し替え
						DB_DATA_ACCESSORY dbAcc = getDataAccessory(dbUserAcc.accessory_id);
						// DBに登録されているアクセサリの時
						if(dbAcc != null){
							// データ情報、改めて入れなおし
							item.SetAccessoryInfo(dbAcc, dbUserAcc, LoadDataBase<AccessoryData>.Instance.userCatId);

							// 装着状態更新
							item.updateAccessoryAttach(m_Mode);

							appendItem.Add(itemObj);
							accessoryItemList.Add(item);
							flg = true;
							break;
						}
					}
				}
				if(!flg){
					removeItem.Add(itemObj);
				}
			}
		}

		accessoryWindowItemList = AccessorySortMenu.sortObjectList(appendItem, AccessorySortButton.SORT_KEY.NOW_SETTING);

		// Removeをすべてのappendの後にする
		foreach(GameObject removeObj in removeItem){
			// Destroy is deferred to the end of the frame, so deactivating first hides the row
			// immediately.
			removeObj.SetActive(false);
			GameObject.DestroyObject (removeObj);
		}

		// updateScroll直前のScrollの座標を保持
		Vector3 tempScrolObjPos = scrollGameObjectWindow.gameObject.transform.localPosition;
		// updateScroll直前のClipを保持
		Vector2 tempClipObjPos = scrollGameObjectWindow.PANEL.clipOffset;

		// Init時clipOffsetが初期化されてしまう
		scrollGameObjectWindow.InitWindow (
			ScrollGameObjectWindow.SCROLL.VERTICAL,
			new Vector2 (0f, 0f),
			0f,accessoryWindowItemList.ToArray(), false, null, true
		);
		scrollGameObjectWindow.TOUCH_ENABLE = true;

		// Visible area is 800 by 900 units, with a 20-unit fade at the top and bottom edges.
		scrollGameObjectWindow.PANEL.baseClipRegion = new Vector4 (0f,0f,800f,900f);
		scrollGameObjectWindow.PANEL.clipSoftness = new Vector2 (0, 20);

		for(int i = 0; i < accessoryWindowItemList.Count; i++){
			// updateScrollで必ずSetFalseしているのでSetTrueに戻す
			accessoryWindowItemList[i].SetActive(true);
			// Each row sits 225 units below the previous one; for example index 3 goes to y =
			// -675.
			accessoryWindowItemList[i].transform.localPosition = new Vector3(0.0f, -225.0f * (i), 0f);
		}
		
		UIScrollView utilityScrollView = scrollGameObjectWindow.GetComponent<UIScrollView>();
		if(utilityScrollView != null){
			// ResetPosition moves the view, so the saved position and clipOffset are written back
			// afterwards to keep the player's place.
			utilityScrollView.ResetPosition();
			utilityScrollView.momentumAmount = 50f;
		}

		scrollGameObjectWindow.gameObject.transform.localPosition = tempScrolObjPos;

		// ポジションを戻す
		scrollGameObjectWindow.PANEL.clipOffset = tempClipObjPos;
		
		setSortMenuButtonSprite();
	}
	
	/// <summary>
	/// Must run before getDataAccessory or getUserAccessory, which search only these copies.
	/// </summary>
	public void updateDbAccessoryData(){
		// オリジナルのDBクラスを作る
		dbUserAccessoryList = new List<DB_USER_ACCESSORY>();
		foreach(var dbUserAccRow in LoadDataBase<AccessoryData>.Instance.dbUserAccessoryData){
			dbUserAccessoryList.Add(new DB_USER_ACCESSORY(dbUserAccRow));
		}

		dbDataAccessoryList = new List<DB_DATA_ACCESSORY>();
		foreach(var dbAccessoryRow in LoadDataBase<AccessoryData>.Instance.dbAccessoryData){
			dbDataAccessoryList.Add(new DB_DATA_ACCESSORY(dbAccessoryRow));
		}
	}

	void Awake () {
		updateDbAccessoryData();

		accessoryItemList = new List<AccessoryWindowItem>();
		accessoryWindowItemList = new List<GameObject>();

		List<GameObject> appendItem = new List<GameObject>();

		foreach(DB_USER_ACCESSORY dbUserAcc in dbUserAccessoryList){
			DB_DATA_ACCESSORY dbAcc = getDataAccessory(dbUserAcc.accessory_id);
			if(dbAcc != null){
				// Accessories whose master row is missing get no item at all.
				GameObject itemObj = Instantiate(accessoryWindowItemPrefab) as GameObject;
				if(itemObj != null){
					AccessoryWindowItem item = itemObj.GetComponent<AccessoryWindowItem>();
					if(item != null){
						item.SetAccessoryInfo(dbAcc, dbUserAcc, LoadDataBase<AccessoryData>.Instance.userCatId);
						item.InitializeItem();
						itemObj.SetActive(false);

						appendItem.Add(itemObj);
						accessoryItemList.Add(item);

						// callback用イベント設定
						item.CALLBACK_ACTION = delegate(GameObject obj){
							if(m_Mode == MODE_ATTACH){
								AccessoryWindowItem clickItem = obj.GetComponent<AccessoryWindowItem>();
								if(clickItem != null){
									this.selectAccessoryItem(clickItem.m_UserAccessory.user_accessory_id);
								}
							}
						};
						item.OnExchange = cbAccessoryItemExchange;
					}else{
						// A prefab copy without the item component is discarded, so only complete
						// rows reach the list.
						GameObject.DestroyObject(itemObj);
					}
				}
			}
		}

		// Starts with no cursor shown and tells GotoEdit that nothing is selected.
		selectAccessoryItem(-1);

		accessoryWindowItemList = AccessorySortMenu.sortObjectList(appendItem, AccessorySortButton.SORT_KEY.NOW_SETTING);

		scrollGameObjectWindow.InitWindow (
			ScrollGameObjectWindow.SCROLL.VERTICAL,
			new Vector2 (0f, 0f),
			0f,accessoryWindowItemList.ToArray(), false, null, false
		);

		scrollGameObjectWindow.TOUCH_ENABLE = true;
		scrollGameObjectWindow.PANEL.baseClipRegion = new Vector4 (0f,0f,800f,900f);
		scrollGameObjectWindow.PANEL.clipSoftness = new Vector2 (0, 20);

		UIScrollView utilityScrollView = scrollGameObjectWindow.GetComponent<UIScrollView>();
		if(utilityScrollView != null){
			utilityScrollView.momentumAmount = 50f;
		}

		setSortMenuButtonSprite();

		// Attach mode shows the trash button and hides the back button; gotoExchangeMode swaps
		// them.
		m_trashcanObj.SetActive(true);
		m_trashcanBackObj.SetActive(false);
	}

	void Update() {
		
		// If the scroll window has been moved under another parent, it is moved back while keeping
		// its local position and scale, and every row is reactivated and re-laid out.
		if(scrollGameObjectWindow.transform.parent != this.gameObject.transform){
			Vector3 position = scrollGameObjectWindow.transform.localPosition;
			Vector3 scale = scrollGameObjectWindow.transform.localScale;
			
			scrollGameObjectWindow.transform.parent = this.gameObject.transform;
			scrollGameObjectWindow.transform.localPosition = position;
			scrollGameObjectWindow.transform.localScale = scale;
			
			for(int i = 0; i < accessoryWindowItemList.Count; i++){
				// 誰かがInstantiateしていて強制的にactiveをfalseにするので、ここで強制的にactiveをtrueにする
				accessoryWindowItemList[i].SetActive(true);
				accessoryWindowItemList[i].transform.localPosition = new Vector3(0.0f, -225.0f * (i), 0f);
			}
			
			scrollGameObjectWindow.GetComponent<UIScrollView>().ResetPosition();
		}

		// scrollボタンの座標で非同期lazyロードの再表示制御
		// 位置が前回と違う時のみ
		if(this._fFirstUpdate || this._oldScrollObjPos.y != scrollGameObjectWindow.transform.localPosition.y) {
			// 前回セーブ値更新
			this._oldScrollObjPos = new Vector3 (scrollGameObjectWindow.transform.localPosition.x,scrollGameObjectWindow.transform.localPosition.y,scrollGameObjectWindow.transform.localPosition.z);

			UIPanel myPanel = scrollGameObjectWindow.gameObject.GetComponent<UIPanel>();
			if(myPanel != null) {
				// アイテムが表示・非表示になる上下距離(倍の表示域)
				float adjustWindowScale = 1200f;
				// 現在のスクロールベースからの相対座標 = 初期配置Y+ユーザ操作差
				float relativePos = myPanel.clipOffset.y;

				foreach(GameObject obj in accessoryWindowItemList) {
					Vector3 itemPos = obj.transform.localPosition;
					if (itemPos.y >= relativePos - adjustWindowScale && itemPos.y <= relativePos + adjustWindowScale ) {
						// 表示域内
						AccessoryWindowItem item = obj.GetComponent<AccessoryWindowItem>();
						// Fetches the icon only the first time a row enters range; later calls
						// return at once.
						item.loadDispData();

						obj.SetActive (true);
					} else {
						// 表示域外
						obj.SetActive (false);
					}
				}
			}

			this._fFirstUpdate = false;
		}

	}

	// MotherRoomWindowControllerから開く
	public void Open()	{
		OnOpen.Invoke();
	}

	// 自分自身、あるいはMotherRoomWindowControllerから閉じる
	public void Close() {
		OnClose.Invoke();
	}

	/// <summary>
	/// Linear scan; returns null when the id is absent.
	/// </summary>
	public DB_DATA_ACCESSORY getDataAccessory(int accessoryId){
		foreach(DB_DATA_ACCESSORY item in dbDataAccessoryList){
			if(item.accessory_id == accessoryId){
				return item;
			}
		}
		return null;
	}

	public DB_USER_ACCESSORY getUserAccessory(int userAccId){
		foreach(DB_USER_ACCESSORY item in dbUserAccessoryList){
			if(item.user_accessory_id == userAccId){
				return item;
			}
		}
		return null;
	}

	public DB_USER_ACCESSORY getUserAccessorySelected(){
		// With no selection (-1) this returns null unless some row has that id.
		return getUserAccessory(m_SelectedUserAccessoryId);
	}

	// カーソル処理
	public void selectAccessoryItem(int userAccessoryId){
		int num = accessoryItemList.Count;
		int index = -1;
		for (int i=0; i<num; i++){
			// 指定したUserAccessoryIdと一致する時
			if(accessoryItemList[i].m_UserAccessory.user_accessory_id == userAccessoryId){
				accessoryItemList[i].setItemCursor(true);
				index = userAccessoryId;
			}else{
				accessoryItemList[i].setItemCursor(false);
			}
		}
		m_SelectedUserAccessoryId = index;
		if(GotoEdit != null){
			GotoEdit (index);
		}
	}

	// 交換モードへ
	public void gotoExchangeMode(){
		// Toggles the mode. Entering exchange first clears the selection, which also fires
		// GotoEdit(-1), and leaving exchange does not restore the selection.
		if(m_Mode == MODE_ATTACH){
			// 現在アタッチモードならば、交換モードにする
			m_Mode = MODE_EXCHANGE;

			selectAccessoryItem(-1);

			foreach(AccessoryWindowItem item in accessoryItemList){
				item.gotoExchangeMode();
			}

			m_trashcanObj.SetActive(false);
			m_trashcanBackObj.SetActive(true);
		}else{
			m_Mode = MODE_ATTACH;

			foreach(AccessoryWindowItem item in accessoryItemList){
				item.gotoAttachMode();
			}

			m_trashcanObj.SetActive(true);
			m_trashcanBackObj.SetActive(false);
		}
	}

	public void popupSortMenu(){
		// The popup gets updateScrollWindow as its callback, so picking an order rebuilds and
		// re-sorts the list.
		AccessorySortMenu.Instantiate(accessorySortPopupPrefab, this.gameObject.transform, updateScrollWindow);
	}

	// window下部、交換閾値確認
	public void cbAccessoryItemExchange(DB_USER_ACCESSORY userAccData, DB_DATA_ACCESSORY accData){
		// Reached through each item's OnExchange, which Awake wires to this method; the dialog
		// reports back through cbAccessoryItemExchange_CallBack.
		AccessoryExchangeDialog.Instantiate(accessoryExchangeDialogPrefab, userAccData, accData, this.cbAccessoryItemExchange_CallBack);
	}

	// resultからAccessoryExchangeDialogにコールバック
	public void cbAccessoryItemExchange_CallBack(DBResult res){
		// Replaces all shared accessory tables and user data from the nested result; missing
		// counts default to 0.
		DBResult dbResult = res.getNestResult("result");

		LoadDataBase<AccessoryData>.Instance.dbUserAccessoryData = (List<object>)dbResult["UserAccessoryList"];
		LoadDataBase<AccessoryData>.Instance.dbAccessoryData = (List<object>)dbResult["DataAccessory"];
		LoadDataBase<AccessoryData>.Instance.dbAttachAccessory = (List<object>)dbResult["AttachAccessory"];
		LoadDataBase<AccessoryData>.Instance.dbUserAccessoryCount = dbResult.getValue<int>("AccessoryCount",0);

		LoadDataBase<UserData>.Instance.userData = dbResult.getNestResult ("USER_DATA");

		int get_bell = dbResult.getValue<int>("get_bell",0);
		int get_bellgold = dbResult.getValue<int>("get_bellgold",0);
		int cntExchange = dbResult.getValue<int>("cnt_exchange",0);

		// リスト再取得用
		updateScrollWindow();

		// Fires after the rebuild, passing the currency gained and the exchange count.
		if(OnDeleteItem != null){
			OnDeleteItem(get_bell, get_bellgold, cntExchange);
		}
	}

	// DB削除コールバック
	public void pushedBtn_RemoveItemFromSlot(){
		// Trash button handler; it only forwards to OnRemoveFromSlot.
		if(OnRemoveFromSlot != null){
			OnRemoveFromSlot();
		}
	}

	public void setSortMenuButtonSprite() {
		if (soryMenuPopupButton != null) {
			soryMenuPopupButton.sprite2D = getBtn2DSprite ();
		}
	}

	// AccessorySortMenu.m_SortTypeの状態によって、sprite取得
	public Sprite getBtn2DSprite(){
		Sprite sp = null;

		switch(AccessorySortMenu.m_SortType){
		case AccessorySortButton.SORT_KEY.CREATE_DESC:
			sp = this.m_spBtnCreateDesc;
			break;
		case AccessorySortButton.SORT_KEY.CREATE_ASC:
			sp = this.m_spBtnCreateAsc;
			break;
		case AccessorySortButton.SORT_KEY.RARITY_DESC:
			sp = this.m_spBtnRarityDesc;
			break;
		case AccessorySortButton.SORT_KEY.RARITY_ASC:
			sp = this.m_spBtnRarityAsc;
			break;
		case AccessorySortButton.SORT_KEY.ID_ASC:
			sp = this.m_spBtnIdAsc;
			break;
		default:
			break;
		}

		if (sp == null) {
			return this.m_spBtnCreateDesc;
		} else {
			return sp;
		}
	}
}
