/*
 * Builds the accessory screen by spawning a slot strip, an accessory list window and a counter
 * under the scene's "Panel" object, then wiring their callbacks back into this component. Slot
 * taps either open an unlock window for slots beyond the user's opened count or select the slot
 * and redraw the preview character. Attach and remove requests go to the server through
 * SceneBase.dbAccesser. Their callbacks replace the cached lists in LoadDataBase<AccessoryData>,
 * refresh the list and slots, and hide the loading overlay. Slot numbers are handled 1-based here
 * and turned into 0-based indexes with "-1" when reading slot contents.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AccessoryMain : MonoBehaviour {
	public GameObject accessoryWindowPrefab;
	public GameObject accessorySlotPrefab;
	public GameObject accessoryCounterPrefab;
	public GameObject accessoryUnlockSlotWindowPrefab;
	public GameObject dialogPopupPrefab;

	private AccessoryWindow accessoryWindow;
	private AccessorySlot accessorySlot;
	private AccessoryCounter accessoryCounter;
	private AccessoryEditWindow accessoryEditWindow;
	private AccessoryEditCharacter accessoryEditCharacter;

	/// <summary>
	/// Set when an attach request is sent and cleared in its callback; while it is set,
	/// cbAccessoryAttach returns at once so a second tap cannot send a duplicate request.
	/// </summary>
	private bool _fExeAttachOK = false;

	private Sprite[] _spAnim;

	private void Awake () {
		// 画面中央のGameObject検索
		GameObject anchor = GameObject.Find ("Panel");

		// The preview character lives on this same GameObject; its zone is set up before any slot
		// or list callback can reach it.
		accessoryEditCharacter = base.gameObject.GetComponent<AccessoryEditCharacter>();
		if ( accessoryEditCharacter != null ) {
			accessoryEditCharacter.initZone();
		}

		// 装着アクセサリースロットの生成
		GameObject obj = Instantiate (accessorySlotPrefab) as GameObject;
		obj.transform.parent = anchor.transform;
		obj.transform.localPosition = new Vector3 (-470, 550, 0);
		obj.transform.localScale = accessorySlotPrefab.transform.localScale;
		accessorySlot = obj.GetComponent<AccessorySlot>();
		// Registers all three slot buttons with the same handler.
		for (int i=0; i<3; i++) {
			accessorySlot.SetSlotOderNo( i );
			accessorySlot.SetPushAccessorySlotAction(i, (orderNo) => {
				// orderNo is treated as 1-based: with dbUserCatAccessorySlotNum 1, orderNo 1 is
				// selected, while 2 and 3 open the unlock window.
				if ( orderNo > LoadDataBase<AccessoryData>.Instance.dbUserCatAccessorySlotNum ) {
					// まだOPENしていないスロット
					AccessoryItemUseWindow.Instantiate(accessoryUnlockSlotWindowPrefab, () => CloseItemWindow(), res => ExecuteUnlock( res ));
					
				} else {
					// すでにOPENしているスロット
					accessorySlot.ChangeSelectSlot (orderNo-1);
					// アイテム編集ボタンの位置更新
					accessoryEditWindow.SetEditWindowInfo ( accessoryEditWindow.m_UserAccessoryId, orderNo);
					int userAccId = accessorySlot.GetUserAccessoryId ( orderNo-1 );
					int selUserAccId = accessoryWindow.m_SelectedUserAccessoryId;
					// A negative list selection means no accessory is chosen, so the preview is
					// cleared. Otherwise the preview shows the chosen accessory against whatever
					// the slot already holds.
					if ( selUserAccId < 0 ) {
						accessoryEditCharacter.clearEditAccessory();
					} else {
						accessoryEditCharacter.resetDisp( selUserAccId, userAccId );
					}
				}
			});
		}
		// Fills the strip from cached data before the first selection is made.
		LoadDataBase<AccessoryData>.Instance.setAccessorySlot ( accessorySlot );
		accessorySlot.ChangeSelectSlot (0);

		// アクセサリーウィンドウの生成
		GameObject g = Instantiate (accessoryWindowPrefab) as GameObject;
		g.transform.parent = anchor.transform;
		g.transform.localPosition = new Vector3 (-470, -70, 0);
		g.transform.localScale = accessoryWindowPrefab.transform.localScale;
		accessoryWindow = g.GetComponent<AccessoryWindow>();
		accessoryWindow.OnOpen = () => {
		};
		accessoryWindow.OnClose = () => {
		};
		accessoryWindow.GotoEdit = cbAccessoryItemSelected;
		accessoryWindow.OnDeleteItem = cbAccessoryItemDeleted;
		accessoryWindow.OnRemoveFromSlot = cbAccessoryRemoveFromSlot;
		accessoryWindow.Open ();

		// The edit window sits on the same spawned object as the list window.
		accessoryEditWindow = g.GetComponent<AccessoryEditWindow>();
		accessoryEditWindow.OnExeAttach = cbAccessoryAttach;

		// Passing -1 starts the screen with no list item selected.
		accessoryWindow.selectAccessoryItem (-1);

		// アクセサリー総数スロットの生成
		GameObject j = Instantiate (accessoryCounterPrefab) as GameObject;
		j.transform.parent = anchor.transform;
		j.transform.localPosition = new Vector3(-50, 600, 0);
		j.transform.localScale = accessoryCounterPrefab.transform.localScale;
		accessoryCounter = j.GetComponent<AccessoryCounter>();
		updateAccessoryCount();
	}
	

	/// <summary>
	/// Redraws the preview with the same rule as a slot tap, using the currently selected slot.
	/// </summary>
	public void refreshEditCharacter () {
		int curAccSlotNo = accessorySlot.selectedSlotNo;
		int userAccId = accessorySlot.GetUserAccessoryId ( curAccSlotNo-1 );
		int selUserAccId = accessoryWindow.m_SelectedUserAccessoryId;
		if ( selUserAccId < 0 ) {
			accessoryEditCharacter.clearEditAccessory();
		} else {
			accessoryEditCharacter.resetDisp( selUserAccId, userAccId );
		}
	}

	public void updateAccessoryCount () {
		accessoryCounter.CurrentAccessoryCount = LoadDataBase<AccessoryData>.Instance.dbUserAccessoryCount;
		// Falls back to a maximum of 50 when user data has not been loaded.
		accessoryCounter.MaxAccessoryCount = ( LoadDataBase<UserData>.Instance.userData != null ) ? LoadDataBase<UserData>.Instance.userData.getValue<int> ("accessory_max") : 50;
	}

	void Update () {

	}

	/// <summary>
	/// The spawned objects are parented to "Panel", not to this object, so they are destroyed here
	/// explicitly.
	/// </summary>
	void OnDestroy () {
		if (accessoryWindow != null)
			Destroy (accessoryWindow.gameObject);
		if (accessorySlot != null)
			Destroy (accessorySlot.gameObject);
		if (accessoryCounter != null)
			Destroy (accessoryCounter.gameObject);

	}

	private void CloseItemWindow(){
	}

	/// <summary>
	/// Stores USER_DATA twice, as a raw object and as a nested result, then takes the slot count
	/// from USER_CAT_DATA before redrawing the slots.
	/// </summary>
	private void ExecuteUnlock(DBResult res){
		DBResult result = res.getNestResult ("result");
		LoadDataBase<UserCatDeckData>.Instance.dbUserInfo = result.getValue<object> ("USER_DATA");
		LoadDataBase<UserData>.Instance.userData = result.getNestResult ("USER_DATA");
		DBResult userCatData = result.getNestResult ("USER_CAT_DATA");
		LoadDataBase<AccessoryData>.Instance.dbUserCatAccessorySlotNum = userCatData.getValue<int> ("accessory_slot_num");
		updateAccessorySlot();
	}

	#region スロットに配置されたアクセサリーを編集するときに呼ばれる
	/// <summary>
	/// A negative id clears the preview. Otherwise the list record is shown against the id held in
	/// the current slot.
	/// </summary>
	public void cbAccessoryItemSelected (int userAccessoryId) {
		int slotNo = accessorySlot.selectedSlotNo;
		accessoryEditWindow.SetEditWindowInfo ( userAccessoryId, slotNo);

		if ( userAccessoryId < 0 ) {
			accessoryEditCharacter.clearEditAccessory();
		} else {
			DB_USER_ACCESSORY user_accessory = accessoryWindow.getUserAccessory ( userAccessoryId );
			int accId = accessorySlot.GetUserAccessoryId (slotNo-1);
			accessoryEditCharacter.setEditAccessory( user_accessory, accId );
		}
	}

	/// <summary>
	/// Reads the 1-based selection before reloading so it can be restored afterwards: if slot 2 was
	/// selected, ChangeSelectSlot(1) reselects it.
	/// </summary>
	public void updateAccessorySlot () {
		int curAccSlotNo = accessorySlot.selectedSlotNo;
		LoadDataBase<AccessoryData>.Instance.setAccessorySlot ( accessorySlot );
		accessorySlot.ChangeSelectSlot (curAccSlotNo-1);
	}
	#endregion

	#region アイテム使用後のコールバック
	/// <summary>
	/// Slots are refreshed before the preview so the preview reads the new slot contents.
	/// </summary>
	public void cbAccessoryItemDeleted ( int getBell, int getBellGold, int cntExchange ) {
		updateAccessorySlot();
		refreshEditCharacter();
		// The popup appears only when something was exchanged and a prefab is set. For example,
		// getBellGold 2 and getBell 5 produce "金の鈴2個と、鈴5個" followed by the closing line.
		if ( dialogPopupPrefab != null && cntExchange > 0 ) {
			string msg = string.Empty;
			if ( getBellGold > 0 ) {
				msg = msg + "金の鈴" + getBellGold + "個";
			}
			if ( getBell > 0 ) {
				if ( getBellGold > 0 ) {
					msg += "と、";
				}
				msg = msg + "鈴" + getBell + "個";
			}
			msg += "\nを手に入れました。";
			DialogPopup.popup( dialogPopupPrefab, msg, "確認", null, null, DialogPopup.Type.OK );
		}
		// The counter is updated last, after the slots and the preview.
		updateAccessoryCount();
	}
	#endregion

	#region スロットに配置されているアイテムを外す
	public void cbAccessoryRemoveFromSlot() {
		int slotNo = accessorySlot.selectedSlotNo;
		int userAccId = accessorySlot.GetUserAccessoryId ( slotNo-1 );
		int userCatId = LoadDataBase<AccessoryData>.Instance.userCatId;

		// An empty slot (negative id) sends no request and leaves the overlay hidden.
		if ( userAccId < 0 ) {
			// 何もスロットに配置されていない
			return;
		}

		// The overlay is hidden again in postAccessoryRemoveFromSlot_CallBack.
		NowLoading.setVisible (true, false);

		Hashtable data = new Hashtable ();
		data.Add ("uniqueID", SceneBase.UUID);
		data.Add ("orderNo", slotNo);
		data.Add ("userCatID", userCatId);
		SceneBase.dbAccesser.loadStart ("exeRemoveFromSlot", "Accessory", data, postAccessoryRemoveFromSlot_CallBack, false, false);
	}
	public void postAccessoryRemoveFromSlot_CallBack (DBResult res) {
		Debug.Log ("----------- postAccessoryRemoveFromSlot_CallBack() ");

		DBResult result = res.getNestResult ("result");

		// The server's lists replace the cached ones outright before the list window and the slots
		// are redrawn from them.
		LoadDataBase<AccessoryData>.Instance.dbUserAccessoryData = (List<object>)result ["UserAccessoryList"];
		LoadDataBase<AccessoryData>.Instance.dbAttachAccessory = (List<object>)result ["AttachAccessory"];
		accessoryWindow.updateScrollWindow();
		updateAccessorySlot();

		// Runs after updateAccessorySlot so the slot id reflects the removal.
		int slotNo = accessorySlot.selectedSlotNo;
		int userAccId = accessorySlot.GetUserAccessoryId ( slotNo-1 );
		int selUserAccId = accessoryWindow.m_SelectedUserAccessoryId;
		if ( selUserAccId < 0 ) {
			accessoryEditCharacter.clearEditAccessory();
		} else {
			accessoryEditCharacter.resetDisp( selUserAccId, userAccId );
		}
		NowLoading.setVisible (false, false);
	}
	#endregion

	#region アクセサリーをスロットに配置する
	public void cbAccessoryAttach (int userAccId) {
		if ( _fExeAttachOK ) {
			// 二重登録防止
			return;
		}

		int userCatId = LoadDataBase<AccessoryData>.Instance.userCatId;
		DB_USER_ACCESSORY user_accessory = accessoryWindow.getUserAccessory ( userAccId );
		if ( user_accessory == null ) {
			return;
		}

		// An accessory with order_no above zero that is worn by another cat needs confirmation
		// first. If dialogPopupPrefab is null in that case, nothing is sent.
		if ( user_accessory.order_no > 0 && user_accessory.user_cat_id != userCatId ) {
			// スロットに配置されていて、自身以外のユーザー猫が装備している場合は確認ダイアログを表示
			// 入れ替えの場合
			if ( dialogPopupPrefab != null ) {
				string msg = user_accessory.cat_name + "\nが装備しているにゃ。\n入れ替えて装備してもいいにゃ？";
				DialogPopup.popup( dialogPopupPrefab, msg, "確認", () => {
					startAccessoryExeAttach_Post();
				}, null, DialogPopup.Type.IIE_HAI);
			}
		} else {
			// DB登録処理
			startAccessoryExeAttach_Post();
		}
	}

	/// <summary>
	/// Re-reads the selected id from the list window rather than taking an argument, and returns
	/// without sending or setting the flag if no record is found.
	/// </summary>
	public void startAccessoryExeAttach_Post() {
		int selUserAccId = accessoryWindow.m_SelectedUserAccessoryId;
		int userCatId = LoadDataBase<AccessoryData>.Instance.userCatId;
		DB_USER_ACCESSORY user_accessory = accessoryWindow.getUserAccessory ( selUserAccId );
		if ( user_accessory == null ) {
			return;
		}
		_fExeAttachOK = true;
		Vector3 pos = accessoryEditCharacter.getIconPosition ();
		// The icon position is scaled by 100 and truncated to an int, so x 1.234 becomes 123.
		user_accessory.pos_x = (int)(pos.x*100);
		user_accessory.pos_y = (int)(pos.y*100);

		NowLoading.setVisible (true, false);

		Hashtable data = new Hashtable ();
		data.Add ("uniqueID", SceneBase.UUID);
		// Sends the 1-based slot number as orderNo, the same value the remove request uses.
		data.Add ("orderNo", accessorySlot.selectedSlotNo);
		data.Add ("userAccessoryID", user_accessory.user_accessory_id);
		data.Add ("posX", user_accessory.pos_x);
		data.Add ("posY", user_accessory.pos_y);
		data.Add ("userCatID", userCatId);
		SceneBase.dbAccesser.loadStart ("exeAttachAccessory", "Accessory", data, postAccessoryExeAttach_CallBack, false, false);
	}
	public void postAccessoryExeAttach_CallBack (DBResult res) {
		Debug.Log ("----------- postAccessoryExeAttach_CallBack() ");

		DBResult result = res.getNestResult ("result");

		LoadDataBase<AccessoryData>.Instance.dbUserAccessoryData = (List<object>)result ["UserAccessoryList"];
		LoadDataBase<AccessoryData>.Instance.dbAttachAccessory = (List<object>)result ["AttachAccessory"];
		accessoryWindow.updateScrollWindow();
		updateAccessorySlot();
		// 編集開始
		accessoryWindow.selectAccessoryItem(-1);

		NowLoading.setVisible (false, false);

		// The flag is cleared only after all refreshes, which allows the next attach.
		_fExeAttachOK = false;
	}
	#endregion
}
