/*
 * Drives one row of the accessory list. SetAccessoryInfo must run before InitializeItem,
 * loadDispData or the mode methods, because they all read m_DataAccessory and m_UserAccessory.
 * InitializeItem sets the rarity frame and labels and hides the overlays. loadDispData fetches the
 * icon once, when the window brings the row into range. The mode methods switch between the
 * exchange button and the equipped overlay based on order_no, and the exchange button reports back
 * through OnExchange.
 */
using UnityEngine;
using System;

public class AccessoryWindowItem : scrollButton {

	public int m_UserCatId;
	public DB_USER_ACCESSORY m_UserAccessory;
	public DB_DATA_ACCESSORY m_DataAccessory;

	public Action<DB_USER_ACCESSORY, DB_DATA_ACCESSORY> OnExchange;

	/// <summary>
	/// Cleared by InitializeItem and set by loadDispData, so each row asks for its icon at most
	/// once.
	/// </summary>
	public bool flgResourceLoaded = false;		// lazy_loadフラグ

	/// <summary>
	/// Shows only the gold frame until InitializeItem picks the frame for the row's rarity.
	/// </summary>
	override protected void Awake(){
		base.Awake ();

		// プロフ写真フレームのtypeを全部切り替える
		GameObject iconbg = this.gameObject.transform.Find ("icon_bg").gameObject;
		iconbg.transform.Find("gold").gameObject.SetActive(true);
		iconbg.transform.Find("silver").gameObject.SetActive(false);
		iconbg.transform.Find("bronze").gameObject.SetActive(false);
		
	}

	override protected void Update(){
		base.Update ();
	}

	// 遅延読み込み分のリソースをロード
	public void loadDispData() {
		if (flgResourceLoaded) {
			return;
		}

		UI2DSprite uiSprite = this.gameObject.transform.Find ("icon").gameObject.GetComponent<UI2DSprite> ();
		if (uiSprite != null) {
			// リソースロード
			Util.getAccessorySprite (m_DataAccessory.accessory_id, delegate(Sprite obj) {
				uiSprite.sprite2D = obj;
			}, "s");
		}
		// Set right after the request rather than in the callback, so repeated calls while
		// scrolling don't issue more requests before the sprite arrives.
		flgResourceLoaded = true;
		return ;
	}
	

	public void InitializeItem(){
		// アイコンフレーム
		GameObject obj = this.gameObject.transform.Find ("icon_bg").gameObject;
		// Rarity 3, 2 and 1 show gold, silver and bronze; any other value hides all three frames.
		obj.transform.Find("gold").gameObject.SetActive(3 == m_DataAccessory.rarity);
		obj.transform.Find("silver").gameObject.SetActive(2 == m_DataAccessory.rarity);
		obj.transform.Find("bronze").gameObject.SetActive(1 == m_DataAccessory.rarity);

		GameObject nameObj = this.gameObject.transform.Find ("name").gameObject;
		UILabel nameLabel = nameObj.GetComponent<UILabel> ();
		nameLabel.text = m_DataAccessory.name;

		GameObject detailObj = this.gameObject.transform.Find ("detail").gameObject;
		UILabel detailLabel = detailObj.GetComponent<UILabel> ();
		detailLabel.text = m_DataAccessory.desc;
		
		
		Transform cursor = this.gameObject.transform.Find ("cursor");
		if (cursor != null) {
			cursor.gameObject.SetActive (false);
		}

		// Sets the equipped badge for attach mode; the window calls this again with its current
		// mode when it refreshes.
		updateAccessoryAttach (AccessoryWindow.MODE_ATTACH);
		
		Transform exchange = this.gameObject.transform.Find ("exchange");
		if (exchange != null) {
			exchange.gameObject.SetActive (false);
		}

		Transform inAttach = this.gameObject.transform.Find ("in_attach");
		if (inAttach != null) {
			inAttach.gameObject.SetActive (false);
		}

		flgResourceLoaded = false;
	}

	public void SetAccessoryInfo(DB_DATA_ACCESSORY dataAccessory, DB_USER_ACCESSORY userAccessory, int userCatId){
		this.m_UserCatId = userCatId;
		this.m_UserAccessory = userAccessory;
		this.m_DataAccessory = dataAccessory;
	}

	// アタッチ要素の更新
	// また、交換モードの常時切替も判別する
	public void updateAccessoryAttach(int mode){
		// 装着状態更新
		Transform attach = this.gameObject.transform.Find ("attach");
		if (attach != null) {
			// A positive order_no marks the accessory as equipped; zero or negative hides the
			// badge.
			if (0 < m_UserAccessory.order_no) {
				attach.gameObject.SetActive (true);
			} else {
				attach.gameObject.SetActive (false);
			}
			// The exchange switch runs only when the row has an "attach" child.
			if(mode == AccessoryWindow.MODE_EXCHANGE){
				gotoExchangeMode();
			}
		}
	}
	
	// このアイテムを選択状態とするか
	public void setItemCursor(bool flg){
		Transform cursor = this.gameObject.transform.Find ("cursor");
		if(cursor != null){
			cursor.gameObject.SetActive (flg);
		}
	}
	
	// 装備と交換モードの際、ボタン切替
	public void gotoExchangeMode(){
		Transform exchange = this.gameObject.transform.Find ("exchange");
		Transform attach = this.gameObject.transform.Find ("in_attach");
		// 装着中でないアクセサリの時
		if (m_UserAccessory.order_no <= 0) {
			if (exchange != null) {
				BoxCollider myCollider = exchange.gameObject.GetComponent<BoxCollider> ();
				// ボタンを全面に持ってくる
				Vector3 pos = myCollider.center;
				pos.z = -5f;
				myCollider.center = pos;

				exchange.gameObject.SetActive (true);
				if (attach != null) {
					attach.gameObject.SetActive (false);
				}
			}
		} else {
			if(attach != null){
				Transform inAttachName = attach.transform.Find("name");
				if(inAttachName != null){
					UILabel label = inAttachName.gameObject.GetComponent<UILabel>();
					if(label != null){
						label.text = m_UserAccessory.cat_name;
					}
				}

				attach.gameObject.SetActive (true);
				if (exchange != null) {
					exchange.gameObject.SetActive (false);
				}
			}
		}

		// カーソルボタンは消す
		Transform cursor = this.gameObject.transform.Find ("cursor");
		if (cursor != null) {
			cursor.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Hides both mode overlays and leaves the "attach" badge as it was.
	/// </summary>
	public void gotoAttachMode(){
		Transform exchange = this.gameObject.transform.Find ("exchange");
		if (exchange != null) {
			exchange.gameObject.SetActive (false);
		}

		Transform attach = this.gameObject.transform.Find ("in_attach");
		if (attach != null) {
			attach.gameObject.SetActive (false);
		}
	}

	// 交換ボタン押下時の動作
	public void pushedExchangeButton(){
		if(OnExchange != null){
			OnExchange(m_UserAccessory,m_DataAccessory);
		}
	}

}
