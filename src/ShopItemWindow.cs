/*
 * Owns the tabbed, scrollable list of shop rows. Init or updateList stores the full record list
 * and calls SetWindow, which refreshes the four tab buttons, replaces the scroll window with a
 * fresh instance, filters records by the paymentType of the selected tab's ShopButtonItemTab and
 * creates a ShopItem row for each, wiring every row's Button to the callback from Init. Pressing
 * another tab changes selectTab and rebuilds through the same path. The scroll window is a
 * separate root object, so position changes and destruction are applied to it and to this window
 * alike. updateList relies on Init having set the tab and callback first.
 */
using UnityEngine;
using System.Collections.Generic;

using ShopDB;

public class ShopItemWindow : MonoBehaviour
{
	public GameObject shopItemPrefab;
	public GameObject scrollGameObjectWindowPrefab;

	private ShopButton.callbackFunc cbAction;
	// データベースから取得した全ショップアイテムデータ
	private List<ShopDB.DATA_SHOP> listDataShop = null;
	// 表示リストを含んだスクロールウィンドウ
	private GameObject objScrollWindow = null;
	// スクロールウィンドウ内部のコンポーネント
	private ScrollGameObjectWindow compoScrollWindow = null;
	// スクロールウィンドウ内部で使用するスクロールバー
	private ScrollBar compoScrollBar = null;
	// 表示対象カテゴリー
	private string selectTab = null;
	// アイテムタブのボタンオブジェクト
	private GameObject objTabButton0 = null;
	private GameObject objTabButton1 = null;
	private GameObject objTabButton2 = null;
	private GameObject objTabButton3 = null;
	// 購入可能なアイテムのゲームオブジェクト リスト
	private List<GameObject> objList = null;

	public ShopButton.callbackFunc CB_ACTION_TAB { get; set; }

	public Vector3 OfsetPosition
	{
		get
		{
			return  gameObject.transform.localPosition;
		}
		set
		{
			gameObject.transform.localPosition = value;
			// スクロールウィンドウの内部は座標が直接管理されているためローカル座標変更時には連動させる必要がある
			if(objScrollWindow != null)
			{
				objScrollWindow.transform.localPosition = value;
			}
		}
	}

	void Awake()
	{
		Vector3    selfPosition		= gameObject.transform.localPosition;
		Vector3    selfScale		= gameObject.transform.localScale;
		// Reparenting changes what the local position and scale mean, so the values are saved
		// first and written back to keep the prefab's layout under Panel.
		gameObject.transform.parent = GameObject.Find("Panel").transform;
		gameObject.transform.localPosition	= selfPosition;
		gameObject.transform.localScale		= selfScale;
		listDataShop		= null;
		objScrollWindow		= null;
		compoScrollWindow	= null;
		objTabButton0		= transform.FindChild("tab0").gameObject;
		objTabButton1		= transform.FindChild("tab1").gameObject;
		objTabButton2		= transform.FindChild("tab2").gameObject;
		objTabButton3		= transform.FindChild("tab3").gameObject;
	}

	/// <summary>
	/// renewShop送信後の表示を初期化
	/// </summary>
	public void Init(List<ShopDB.DATA_SHOP> list, ShopMain.Mode mode, ShopButton.callbackFunc func){
		listDataShop		= list;
		// Shop mode opens on tab0; any other mode opens on tab1.
		selectTab			= (mode == ShopMain.Mode.Shop) ? "tab0" : "tab1";
		cbAction			= func;
		SetWindow();
	}

	/// <summary>
	/// 表示しているウインドウのリストを更新する
	/// </summary>
	/// <param name="list"></param>
	public void updateList(List<ShopDB.DATA_SHOP > list)
	{
		listDataShop=list;
		SetWindow();
	}


	/// <summary>
	/// 閉じるボタンの表示・非表示切り替え
	/// </summary>
	/// <param name="enable"></param>
	public void SetCloseButton(bool enable, VoidCallback func = null)
	{
		GameObject	objCloseButton	= transform.FindChild("btnClose").gameObject;
		ShopButton	compCloseButton	= objCloseButton.GetComponent<ShopButton>();
		// チュートリアル都合による非表示措置
		compCloseButton.SHOW = enable;
		// Passing false only hides the button; the handler is assigned just when enabling.
		if(enable)
		{
			compCloseButton.CB_ACTION = (GameObject obj) =>
			{
				if(func != null)
				{
					func();
				}
				// Both objects are destroyed because the scroll window is instantiated without a
				// parent and would otherwise outlive this window.
				Destroy(gameObject);
				Destroy(objScrollWindow);
			};
		}
	}

	/// <summary>
	/// 閉じるボタンを押さずshopitemwindowを閉じる場合
	/// </summary>
	public void close()
	{
		// Same teardown as the close button, without calling a callback.
		Destroy(gameObject);
		Destroy(objScrollWindow);
	}

	/// <summary>
	/// 表示を切り替えるウィンドウ設定処理
	/// </summary>
	private void SetWindow()
	{
		// Tab states are set before the rows are built, so the selected tab is already highlighted
		// and unclickable.
		SetTabStat(objTabButton0);
		SetTabStat(objTabButton1);
		SetTabStat(objTabButton2);
		SetTabStat(objTabButton3);

		// 表示リスト作成
		if(objScrollWindow != null)
		{
			// Unity's Destroy is deferred to the end of the frame, so the old scroll window can
			// still exist beside the new one for the rest of this frame.
			Destroy(objScrollWindow);
			objScrollWindow = null;

		}
		objScrollWindow				= Instantiate(scrollGameObjectWindowPrefab) as GameObject;
		compoScrollWindow			= objScrollWindow.GetComponent<ScrollGameObjectWindow>();
		compoScrollWindow.PANEL.depth	= 0;
		objScrollWindow.transform.localPosition = gameObject.transform.localPosition;

		// selectTab is the name of one of the tab children, and that tab's paymentType decides
		// which records are listed.
		ShopButtonItemTab	compoShopButtonItemTab = transform.FindChild(selectTab).gameObject.GetComponent<ShopButtonItemTab>();
		List<ShopDB.DATA_SHOP>	tempList					= paymentTypeFilter(compoShopButtonItemTab.paymentType);
		objList												= new List<GameObject>();
		foreach(ShopDB.DATA_SHOP value in tempList)
		{
			GameObject item		= ShopItem.Instantiate(shopItemPrefab, value);
			// Each row's child named "Button" gets cbAction; ShopMain's handler goes from that
			// button to its parent to reach the ShopItem and its record.
			ShopButton itemView = item.transform.FindChild("Button").gameObject.GetComponent<ShopButton>();
			itemView.CB_ACTION	= cbAction;
			objList.Add(item);
		}

		// 860 is passed to InitWindow and twice to SetParam; the tab1 list starts at y 415, the
		// other tabs at 380.
		float itemHeight = 860f;
		if(selectTab == "tab1")
		{
			compoScrollWindow.InitWindow(ScrollGameObjectWindow.SCROLL.VERTICAL, new Vector2(-270, 415), itemHeight, objList.ToArray());
		}
		else
		{
			compoScrollWindow.InitWindow(ScrollGameObjectWindow.SCROLL.VERTICAL, new Vector2(-270, 380), itemHeight, objList.ToArray());
		}
		compoScrollWindow.TOUCH_ENABLE		= true;
		compoScrollWindow.PANEL.depth	= 1;

		// Assumes every row has the first row's height: 5 rows whose BOUNDS.y is 200 give 1000,
		// and an empty list gives 0.
		float dispHeight				= objList.Count > 0 ? objList[0].GetComponent<scrollButton>().BOUNDS.y * objList.Count : 0f;
		// スクロールバーの表示を現在の状態にあわせて初期化
		compoScrollBar	= transform.FindChild("ScrollBar").gameObject.GetComponent<ScrollBar>();
		compoScrollBar.SetParam(compoScrollWindow, itemHeight, itemHeight, dispHeight);	
	}

	/// <summary>
	/// タブボタンの状態を初期化。選択中のタブは押下不可な状態にする。
	/// </summary>
	/// <param name="obj">Obj.</param>
	private void SetTabStat(GameObject obj)
	{
		// The selected tab shows its sprite, loses its callback and ignores touches.
		if(selectTab == obj.name)
		{
			obj.GetComponent<UI2DSprite>().enabled							= true;
			obj.GetComponent<ShopButtonItemTab>().CB_ACTION					= null;
			obj.GetComponent<ShopButtonItemTab>().TOUCH_ENABLE				= false;
		}
		else
		{
			obj.GetComponent<UI2DSprite>().enabled							= false;
			obj.GetComponent<ShopButtonItemTab>().CB_ACTION					= CallBackTabButton;
			// Touch is enabled only when neither this tab nor the selected tab is tab0, so while
			// tab0 is selected no tab responds, and tab0 never responds from another tab.
			obj.GetComponent<ShopButtonItemTab>().TOUCH_ENABLE				=	obj.name != "tab0" && selectTab != "tab0"; // チュートリアルフェーズ2,3のタブ押下制限を除く
		}
	}

	/// <summary>
	/// 画面内のタブ切り替えボタンが押された時のコールバック処理
	/// </summary>
	/// <param name="obj">決定入力を取得したPUSHボタンのGameObject</param>
	private void CallBackTabButton(GameObject obj)
	{
		// Rebuilds only on a real tab change.
		if(selectTab != obj.name)
		{
			selectTab = obj.name;
			SetWindow();
		}
	}
	/// <summary>
	/// ショップアイテムを支払い種別で絞り込み
	/// </summary>
	/// <param name="paymentType">絞り込み対象カテゴリ</param>
	private List<ShopDB.DATA_SHOP> paymentTypeFilter(int paymentType)
	{
		List<ShopDB.DATA_SHOP> tempList = new List<ShopDB.DATA_SHOP>();
		// Keeps the records in their original order; with Money = 1 through Fish = 4, a
		// paymentType of 4 keeps only fish-priced records. listDataShop must already be set by
		// Init or updateList.
		foreach(ShopDB.DATA_SHOP value in listDataShop)
		{
			if(value.payment_type == paymentType)
			{
				tempList.Add(value);
			}

		}
		return tempList;
	}

	/// <summary>
	/// shopitemwindow全体のsprite0のdepthを減らす。オファー確認画面にui2dspriteを表示するにはこの処理が必要。
	/// </summary>
	public void SetSpriteDepth(int depth) {
		// Each path's UI2DSprite gets depth plus its offset: depth 10 gives tabs 11, the tab0
		// background and base pieces 10, scroll bar base 12, slider 13 and the close button 14.
		// Every path must exist and carry a UI2DSprite, or the loop throws.
		Dictionary<string, int> dic = new Dictionary<string, int>() {
			{ "tab0"				, 1},
			{ "tab0/Sprite_tab0_bg"	, 0},
			{ "tab1"				, 1},
			{ "tab2"				, 1},
			{ "tab3"				, 1},
			{ "baseMid"				, 0},
			{ "baseBtm"				, 0},
			{ "ScrollBar/ScrollBarBase/top"		, 2},
			{ "ScrollBar/ScrollBarBase/middle"	, 2},
			{ "ScrollBar/ScrollBarBase/bottom"	, 2},
			{ "ScrollBar/ScrollBarSlider/top"	, 3},
			{ "ScrollBar/ScrollBarSlider/middle", 3},
			{ "ScrollBar/ScrollBarSlider/bottom", 3},
			{ "btnClose", 4},
		};

		foreach(KeyValuePair<string, int> pair in dic) {
			GameObject	obj	= transform.FindChild(pair.Key).gameObject;
			Debug.Log(pair.Key);
			UI2DSprite	ui2d = obj.GetComponent<UI2DSprite>();
			ui2d.depth = depth + pair.Value;
		}
	}

	/// <summary>
	/// shopitemwindow全体のbuttonの使用可否を切り替える
	/// </summary>
	/// <param name="enable"></param>
	public void SetBunttonEnable(bool enable) {
		// objList is created by SetWindow, so this needs a built list; only the row buttons
		// change, not tabs or the close button.
		foreach(GameObject obj in objList){
			ShopButton	compCloseButton	= obj.transform.FindChild("Button").gameObject.GetComponent<ShopButton>();
			compCloseButton.setEnable(enable);
		}
	}
}
