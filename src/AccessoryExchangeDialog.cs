/*
 * Shows a yes/no sell confirmation for one user accessory and, on yes, sends the exchange request.
 * The static Instantiate builds the message from the rarity's exchange rate in the AccessoryData
 * singleton and opens it through DialogPopup. It then copies the accessory and the caller's
 * callback onto the dialog's own component and hooks the yes button to
 * cbAccessoryExchangeOkButton. That handler posts once; the reply goes to the caller's callback
 * before the loading screen is hidden.
 */
using UnityEngine;
using System;
using System.Collections;


// アクセサリー売却用ダイアログ
public class AccessoryExchangeDialog : MonoBehaviour {

	public DB_USER_ACCESSORY m_UserAccessory;
	/// <summary>
	/// Reset in Instantiate and set on the first yes press, so repeated presses send no second
	/// request.
	/// </summary>
	bool pushedOK = false;
	System.Action<DBResult> executeCallback = null;

	// Use this for initialization
	private void Awake () {
		
	}

	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
	}

	// アクセサリー売却ダイアログ生成
	public static void Instantiate( GameObject prefab, DB_USER_ACCESSORY userAccData, DB_DATA_ACCESSORY accData, Action<DBResult> exeCallBack ) {
		// A null userAccData or prefab returns without opening any dialog.
		if( userAccData == null ) {
			return;
		}

		if( prefab != null ) {

			string msg = "このアクセサリーを\n売ってもいいにゃ？";
			DB_DATA_ACCESSORY_EXCHANGE rate = null;

			switch( accData.rarity ) {
			case 1: // N
				rate = LoadDataBase<AccessoryData>.Instance.dbAccessoryExchangeRate_N;
				break;
			case 2: // R
				rate = LoadDataBase<AccessoryData>.Instance.dbAccessoryExchangeRate_R;
				break;
			case 3: // SR
				rate = LoadDataBase<AccessoryData>.Instance.dbAccessoryExchangeRate_SR;
				break;
			default:
				break;
			}

			// Example: bellgold_base 1 and bell_base 50 give "金の鈴1個・鈴50個になるにゃ\n売ってもいいにゃ？"; when
			// both are 0 only the final question remains.
			if( rate != null ) {
				msg = "";

				if( rate.bellgold_base > 0 ) {
					msg += "金の鈴" + rate.bellgold_base + "個";
				}
				if( rate.bell_base > 0 ) {
					if( rate.bellgold_base > 0 ) {
						msg += "・";
					}
					msg += "鈴" + rate.bell_base + "個";
				}
				if( rate.bell_base > 0 || rate.bellgold_base > 0 ) {
					msg += "になるにゃ\n";
				}
				msg += "売ってもいいにゃ？";
			}

			GameObject wnd = DialogPopup.popup( prefab, msg, "売却確認", null, null, DialogPopup.Type.IIE_HAI );

			if( wnd != null ) {

				AccessoryExchangeDialog comp = wnd.transform.gameObject.GetComponent<AccessoryExchangeDialog>();
				if( comp != null ) {
					comp.m_UserAccessory = userAccData; // ユーザーアクセサリー情報
					comp.pushedOK = false;
					comp.executeCallback = exeCallBack;

					DialogPopup popup = wnd.transform.gameObject.GetComponent<DialogPopup>();
					if( popup != null ) {
						// yesボタンが押された時のコールバック
						popup.yesCallback = new VoidCallback( comp.cbAccessoryExchangeOkButton );
					}
				}

				// アクセサリーアイコン
				Transform scaleObj = wnd.transform.Find( "scale" );
				if( scaleObj != null ) {
					Transform iconObj = scaleObj.transform.Find( "icon" );
					if( iconObj != null ) {
						UI2DSprite sprite = iconObj.gameObject.GetComponent<UI2DSprite>();
						if( sprite != null ) {
							// The sprite is assigned in the callback, so the icon can appear after
							// the dialog is already shown.
							Util.getAccessorySprite( userAccData.accessory_id, (obj) => {
								sprite.sprite2D = obj;
							}, "s" );
						}
					}
				}
			}
		}
	}

	public void cbAccessoryExchangeOkButton()
	{
		if( m_UserAccessory != null && ! pushedOK ) {
			this.pushedOK = true;
			this.postAccessoryItemExchange();
		}
	}

	public void postAccessoryItemExchange()
	{
		print( "postAccessoryExchange() : " );

		NowLoading.setVisible( true,false );
			
		var options = new System.Collections.Hashtable ()
		{
			{ "uniqueID", SceneBase.UUID },
			{ "userAccessoryId", m_UserAccessory.user_accessory_id },
			{ "userCatID", LoadDataBase<AccessoryData>.Instance.userCatId },

		};

		SceneBase.dbAccesser.loadStart ( "exeAccessoryExchange", "Accessory", options, postAccessoryItemExchange_CallBack, false, false );
	}

	/// <summary>
	/// pushedOK is not cleared here, so this dialog instance will not post again.
	/// </summary>
	public void postAccessoryItemExchange_CallBack(DBResult res)  
	{   
		Debug.Log( "----------- postAccessoryItemExchange_CallBack() " );

		if( this.executeCallback != null ) {
			this.executeCallback( res );
		}

		NowLoading.setVisible( false, false );
	}
}
