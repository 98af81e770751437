/*
 * Runs the shop scene, which switches between a cash Shop mode and an Exchange mode kept in
 * ShopData.shopSceneMode. Awake either calls ShopData.shopInit when no user items are cached or
 * runs initScene, which copies the cached records into typed lists, creates and finds the scene's
 * windows and wires the door button. initDisp, run at setup and after each door toggle, starts any
 * pending tutorial and re-inits every view for the current mode. A row press disables the row
 * buttons and branches on payment type into a cash purchase or an exchange confirmation; the
 * purchase and exchange paths hand cbPaymentFinish or cbExchangeFinish to their final step to
 * re-enable them, and successful ones also reload the list and currency counts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ShopDB;

/// <summary>
/// お店シーン
/// </summary>
public class ShopMain : SceneBase
{
	// モード
	public enum Mode
	{
		Shop,
		Exchange,
	};
	
	// 支払い可能な通貨変数
	public  enum PaymentType
	{	
		/// <summary>
		/// Money = 1 makes Bell 2, BellGold 3 and Fish 4; these ints are compared with
		/// DATA_SHOP.payment_type.
		/// </summary>
		Money = 1,
		Bell,		//鈴
		BellGold,	//金の鈴
		Fish,		//おさかな
	};
	
	public enum ItemType
	{
		Room = 7,		// ルーム
		OwnCat = 8,		//家出ねこ(ガチャコインで買うやつ)
	}
	
	// Prefab	
	public GameObject ShopItemWindowPrefab;
	public GameObject NaviTextWindowPrefab;
	public GameObject UserItemPrefab;
	public GameObject FadePrefab;
	public GameObject tutorialPrefab;
	public GameObject offerButton;

	
	// DB state
	private List<ShopDB.USER_ITEM>	dbUserItem = null;
	private List<ShopDB.DATA_SHOP>	dbDataShop = null;

	// cache for Gameobject.GetComponent
	private ShopItemWindow			compoShopItemWindow;
	private ShopButtonDoor			compoButtonDoor;
	private ShopNaviTextWindow		compoNaviTextWindow;
	private ShopUserItem			compoUserItem;
	private ShopTitle				compoTitle;
	private ShopBg					compoBG;
	private ShopNavi				compoNavi;
	private GameObject				objButtonTokuteiSyouhou;
	private GameObject				objButtonShikinkessai;
	private ButtonOffer				buttonOffer;
	
	// 選択中のアイテムデータ
	private ShopDB.DATA_SHOP	targetDataShop;
	
	protected override void Awake()
	{
		base.Awake();
		// Only the else branch builds the scene here; the first branch just asks ShopData to
		// initialise in Shop mode.
		if(LoadDataBase<ShopData>.Instance.dbUserItem == null)
		{
			ShopMain.Mode	scType			= ShopMain.Mode.Shop; //初回はショップ
			LoadDataBase<ShopData>.Instance.shopInit(scType, null);
		}
		else
		{
			initScene();
		}
	}	
	
	private void initScene()
	{
		// ユーザデータの取得
		dbUserItem = new List<ShopDB.USER_ITEM>();
		// A null cached list leaves an empty typed list rather than null, so later loops still
		// work.
		if(LoadDataBase<ShopData>.Instance.dbUserItem != null)
		{
			foreach(object item in LoadDataBase<ShopData>.Instance.dbUserItem)
			{
				dbUserItem.Add(new ShopDB.USER_ITEM(item));
			}
		}
		
		// データベースからアイテムデータを取得
		dbDataShop = new List<ShopDB.DATA_SHOP>();
		if(LoadDataBase<ShopData>.Instance.dbDataShop != null)
		{
			foreach(object item in LoadDataBase<ShopData>.Instance.dbDataShop)
			{
				dbDataShop.Add(new ShopDB.DATA_SHOP(item));
			}
		}
		
		// Used for both the fade-out and the fade-in of the mode switch.
		float	fadeTime		= 0.3f;
		
		// ウィンドウの初期化
		GameObject	objShopItemWindow	= Instantiate(ShopItemWindowPrefab) as GameObject;
		compoShopItemWindow				= objShopItemWindow.GetComponent<ShopItemWindow>();
		
		// ドア ボタンの初期化
		compoButtonDoor			= GameObject.Find("ButtonDoor").gameObject.GetComponent<ShopButtonDoor>();
		// ドアのコールバック
		compoButtonDoor.CB_ACTION	= (GameObject obj)=>
		{
			// Disabled for the whole fade so a second tap cannot toggle the mode twice; the
			// fade-in callback turns it back on.
			compoButtonDoor.TOUCH_ENABLE	= false;
			
			GameObject objFade = Instantiate(FadePrefab) as GameObject;
			print(objFade.transform);
			Fade compoFade = objFade.transform.GetComponent<Fade>();
			compoFade.FadeOut(fadeTime, new EventDelegate.Callback(() =>
			{
				// モードの切り替えを行う
				LoadDataBase<ShopData>.Instance.shopSceneMode	= (LoadDataBase<ShopData>.Instance.shopSceneMode == ShopMain.Mode.Exchange) ? ShopMain.Mode.Shop : ShopMain.Mode.Exchange;
				// The views are rebuilt while the screen is faded out, so the swap is not seen.
				initDisp();
				
				compoFade.FadeIn(fadeTime, new EventDelegate.Callback(() =>
				{
					compoButtonDoor.TOUCH_ENABLE	= true;
					Destroy(objFade);
				}));
			}));
		};
		
		GameObject	objNaviTextWindow	= Instantiate(NaviTextWindowPrefab) as GameObject;
		compoNaviTextWindow				= objNaviTextWindow.GetComponent<ShopNaviTextWindow>();
		
		GameObject	objUserItem			= Instantiate(UserItemPrefab) as GameObject;
		compoUserItem					= objUserItem.GetComponent<ShopUserItem>();
		
		compoTitle						= GameObject.Find("Title").gameObject.GetComponent<ShopTitle>();
		compoBG							= GameObject.Find("BG").gameObject.GetComponent<ShopBg>();
		compoNavi						= GameObject.Find("Navi").gameObject.GetComponent<ShopNavi>();
		objButtonTokuteiSyouhou			= GameObject.Find("ButtonTokuteiSyouhou").gameObject;
		objButtonShikinkessai			= GameObject.Find("ButtonShikinKessai").gameObject;

		GameObject objOffer 			= Instantiate(offerButton) as GameObject;
		// Parented to the item window, so (370, 250, 0) is in that window's local space and the
		// button goes away with it.
		objOffer.transform.parent 		= compoShopItemWindow.gameObject.transform;
		objOffer.transform.localPosition = new Vector3(370, 250, 0);
		objOffer.transform.localScale	= Vector3.one;

		buttonOffer						= objOffer.GetComponent<ButtonOffer>();
		// initDisp sets this again on every redisplay.
		buttonOffer.IsShow				= LoadDataBase<ShopData>.Instance.shopSceneMode == ShopMain.Mode.Shop;
		
		initDisp();
	}
	
	private void initDisp()
	{
		// チュートリアル
		if(LoadDataBase<ShopData>.Instance.shopSceneMode == ShopMain.Mode.Shop)
		{
			// TUTORIAL_SHOP_2 starts only from the first tutorial's callback, and both completion
			// flags are written to PlayerPrefs only after the second one finishes.
			if(Tutorial.getEnable(TutorialState.TUTORIAL_SHOP)) {
				Tutorial.Instantiate(tutorialPrefab, TutorialState.TUTORIAL_SHOP, () => {
					if(Tutorial.getEnable(TutorialState.TUTORIAL_SHOP_2)) {
						Tutorial.Instantiate(tutorialPrefab, TutorialState.TUTORIAL_SHOP_2, () => {
							PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.TUTORIAL_SHOP), 1);
							PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.TUTORIAL_SHOP_2), 1);
							PlayerPrefs.Save();
						}, TutorialCtrlState.TUTORIAL_SHOT);
					}

				}, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);
			}
		} 
		else if(Tutorial.getEnable(TutorialState.TUTORIAL_SHOP_3)) {
			Tutorial.Instantiate(tutorialPrefab, TutorialState.TUTORIAL_SHOP_3, () => {
				PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.TUTORIAL_SHOP_3), 1);
				PlayerPrefs.Save();
			}, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);

		}

		// 表示に必要なデータを各処理へ伝搬
		compoShopItemWindow.Init(dbDataShop, LoadDataBase<ShopData>.Instance.shopSceneMode, ShopButtonAction);
		// Hides the close button on every redisplay.
		compoShopItemWindow.SetCloseButton(false);		// チュートリアルなどでボタンを非表示にしたいときはここ
		compoButtonDoor.init();
		compoNaviTextWindow.init();
		compoUserItem.init();
		compoTitle.init();
		compoBG.init();
		compoNavi.init();
		
		bool	isShopMode	= (LoadDataBase<ShopData>.Instance.shopSceneMode == ShopMain.Mode.Shop);
		
		// 表示モードによりボタン押下を可能にするための切り替え処理
		objButtonTokuteiSyouhou.SetActive(isShopMode);
		objButtonShikinkessai.SetActive(isShopMode);
		if(LoadDataBase<ShopData>.Instance.shopSceneMode == ShopMain.Mode.Shop)
		{
			UtilSound.playVolumeVoice(VoiceConst.VOICE_SHOP, 28);
		}
		else
		{
			UtilSound.playVolumeVoice(VoiceConst.VOICE_SHOP, 7);
		}

		buttonOffer.IsShow = LoadDataBase<ShopData>.Instance.shopSceneMode == ShopMain.Mode.Shop;
	}
	
	private IEnumerator Start()
	{
		// Waits until purchase recovery reports complete, then one more frame; nothing else
		// follows.
		while(!PurchaseRecovery.IsRecoveryComplete)
		{
			yield return 0;
		}
		yield return 0;
	}
	
	
	// アイテムボタン押下時の処理
	private void ShopButtonAction(GameObject objBtn)
	{
		// Disabled before branching so no second row can be pressed while a purchase or exchange
		// is pending.
		compoShopItemWindow.SetBunttonEnable(false);
		// objBtn is the row's "Button" child, so its parent is the ShopItem row built by
		// ShopItemWindow.SetWindow.
		GameObject	obj		= objBtn.transform.parent.gameObject;
		ShopItem	shopItem	= obj.GetComponent<ShopItem>();
		targetDataShop			= shopItem.DataShopItem;		
		// A payment_type outside 1 to 4 matches no case, so nothing further runs and the row
		// buttons stay disabled.
		switch((PaymentType)targetDataShop.payment_type)
		{
			case PaymentType.Money:
				// The failure lambda drops any arguments and calls PaymentNg with its default
				// message.
				StartCoroutine(ItemPurchase(targetDataShop, PaymentOk, () => PaymentNg()));
				break;
			case PaymentType.Bell:
			case PaymentType.BellGold:
			case PaymentType.Fish:
				ExchangeConfirm();
				break;
		}
	}
	
	/// <summary>
	/// 購入成功したアイテム
	/// </summary>
	private void PaymentOk(string json_data = "", string signature = "")
	{
		// targetDataShop is read when the callback runs, not when BuyItem is called.
		LoadDataBase<ShopData>.Instance.BuyItem(targetDataShop, json_data, signature, () => 
		{
			compoUserItem.init();
			UtilSound.playVolumeSE(SEConst.SE_CASH);
			
			var message = targetDataShop.item_name + "を購入したにゃ";
			// cbPaymentFinish, given to the popup, re-enables the rows; the list is rebuilt from
			// the refreshed data right after the popup is opened.
			DialogPopup.popup(confirmPopupPrefab, message, "おみせ", cbPaymentFinish);
			updateShopItemList();
		});
	}
	
	/// <summary>
	/// 購入に失敗したアイテム
	/// </summary>
	private void PaymentNg(string error="失敗した")
	{
		// The error text is not shown; failure only re-enables the rows.
		cbPaymentFinish();
	}
	
	/// <summary>
	/// ポップアップから抜けた時処理をまとめた
	/// </summary>
	private void cbPaymentFinish()
	{
		compoShopItemWindow.SetBunttonEnable(true);
	}
	
	
	/// <summary>
	/// アイテムの交換時に取得してある状態で確認する
	/// </summary>
	private void ExchangeConfirm()
	{
		// Stays false, and the name empty, for any type other than the three below.
		bool	currencyBoolean		= false;
		string	currencyString		= string.Empty;
		
		switch((PaymentType)targetDataShop.payment_type)
		{
			case PaymentType.Bell:
				// The price may equal the balance: price 50 with 50 bells passes, with 49 it
				// fails.
				currencyBoolean			= targetDataShop.item_price <= LoadDataBase<ShopData>.Instance.dbUserDataBell;
				currencyString			= "鈴";
				break;
			case PaymentType.BellGold:
				currencyBoolean			= targetDataShop.item_price <= LoadDataBase<ShopData>.Instance.dbUserDataBellGold;
				currencyString			= "金の鈴";
				break;
			case PaymentType.Fish:
				currencyBoolean			= targetDataShop.item_price <= LoadDataBase<ShopData>.Instance.dbUserDataFish;
				currencyString			= "おさかな";
				break;
		}
		
		if(currencyBoolean)
		{
			var message = currencyString + "と" + targetDataShop.item_name + "を\n交換するのにゃ？";
			// Two-button dialog given cbExchangeConfirmYes and cbExchangeFinish as its two
			// callbacks.
			DialogPopup.popup(confirmPopupPrefab
					, message
					, "交換所"
					, cbExchangeConfirmYes
					, cbExchangeFinish
					, DialogPopup.Type.IIE_HAI
					);
		}
		else
		{
			var message = currencyString + "が足りません";
			DialogPopup.popup(confirmPopupPrefab, message, "交換所", cbExchangeFinish);
		}	
	}
	
	private void cbExchangeConfirmYes()
	{
		// The rows stay disabled until the "交換したにゃ" popup calls cbExchangeFinish.
		LoadDataBase<ShopData>.Instance.ExchangeItem(targetDataShop, () =>
		{
			compoUserItem.init();
			updateShopItemList();
			
			UtilSound.playVolumeSE(SEConst.SE_CASH);
			DialogPopup.popup(confirmPopupPrefab, "交換したにゃ", "交換所", cbExchangeFinish);
			
		});
	}
	
	private void cbExchangeFinish()
	{
		compoShopItemWindow.SetBunttonEnable(true);
	}
	
	/// <summary>
	/// DBから取得し直し。表示している購入可能アイテム
	/// </summary>
	private void updateShopItemList()
	{
		// DBから購入可能アイテムのデータを取得
		dbDataShop = new List<ShopDB.DATA_SHOP>();
		if(LoadDataBase<ShopData>.Instance.dbDataShop != null)
		{
			foreach(object item in LoadDataBase<ShopData>.Instance.dbDataShop)
			{
				dbDataShop.Add(new ShopDB.DATA_SHOP(item));
			}
		}

		// 表示リストを更新
		compoShopItemWindow.updateList(dbDataShop);
	}
}
