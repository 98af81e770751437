/*
 * Holds the player's currencies, item counts, limits, shop entries and navigator texts, all taken
 * from the server's Shop calls through a LoadDataBase singleton. Each public request shows the
 * loading indicator, stores the caller's callback in a field and starts a server call. Its handler
 * reads the nested "result" table into these fields and then invokes the stored callback. Each
 * kind of request has only one callback field, so a second request of the same kind sent before
 * the first answers replaces the earlier callback. Calling shopInit without a callback moves to
 * the shop scene instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopData : LoadDataBase<ShopData> {
	public ShopMain.Mode shopSceneMode;

	public int dbUserDataBell;
	public int dbUserDataBellGold;
	public int dbUserDataFish;
	public int dbUserDataCan;
	public int dbUserItemKatuobushi;
	public int dbUserItemKoukyuKatuobushi;
	public int dbUserItemSaiKoukyuKatuobushi;

	public int dbUserRoomMax;
	public int dbUserCatMax;
	public List<object> dbUserItem;
	public List<object> dbDataShop;

	public string ShopNaviName;
	public string ShopNaviText;
	public string ExchangeNaviName;
	public string ExchangeNaviText;

	/// <summary>
	/// Each field holds one pending callback per request kind. The public method sets it and its
	/// response handler reads it.
	/// </summary>
	VoidCallback cbBuyItem;
	VoidCallback cbExchangeItem;
	VoidCallback cbShopInit;

	/// <summary>
	/// The mode is stored for the shop window to read. When cbFunc is null, the response loads the
	/// "shop" scene instead of calling back.
	/// </summary>
	public void shopInit(ShopMain.Mode mode = ShopMain.Mode.Shop, VoidCallback cbFunc = null)
	{
		shopSceneMode = mode;
		cbShopInit = cbFunc;

		NowLoading.setVisible(true,true);
		Hashtable hashParam = new Hashtable() {
			{ "uniqueID", SceneBase.UUID }
		};
		SceneBase.dbAccesser.loadStart("getSceneStartData", "Shop", hashParam, gotoShop, true, false);
	}

	/// <summary>
	/// Missing numbers default to 0 and missing texts default to null through getValue. UserItem
	/// and DataShop are cast directly, so a value that is not a list throws InvalidCastException.
	/// The "can" count is not read here, so dbUserDataCan keeps its value from the last buy or
	/// exchange.
	/// </summary>
	public void gotoShop(DBResult res)
	{
		// ①結果データが入ったDBResult型からその下の"result"要素のDBResultを取り出す
		DBResult result = res.getNestResult("result");
		dbUserDataBell 			= (int)result.getValue<int>("bell", 0);
		dbUserDataBellGold 		= (int)result.getValue<int>("bell_gold", 0);
		dbUserDataFish 			= (int)result.getValue<int>("fish", 0);
		dbUserRoomMax 			= (int)result.getValue<int>("room_max", 0);
		dbUserCatMax 			= (int)result.getValue<int>("cat_max", 0);

		dbUserItemKatuobushi = (int)result.getValue<int>("katuobushi",0);
		dbUserItemKoukyuKatuobushi = result.getValue<int>("koukyuKatuobushi",0);
		dbUserItemSaiKoukyuKatuobushi = result.getValue<int>("saiKoukyuKatuobushi",0);

		dbUserItem = (List<object>)result["UserItem"];
		dbDataShop = (List<object>)result["DataShop"];

		ShopNaviName = (string)result.getValue<string>("ShopNaviName", null);
		ShopNaviText = (string)result.getValue<string>("ShopNaviText", null);
		ExchangeNaviName = (string)result.getValue<string>("ExchangeNaviName", null);
		ExchangeNaviText = (string)result.getValue<string>("ExchangeNaviText", null);


		// InstantShop uses the callback branch to build its window without leaving the current
		// scene.
		if (cbShopInit == null)
		{
			// ショップへ移動
			SceneBase.moveScene("shop");
		}
		else
		{
			cbShopInit();
		}

	}

	/// <summary>
	/// Sends the purchase's json data and signature together with the entry's payment_id to
	/// "BuyItemForAndroid".
	/// </summary>
	public void BuyItem(ShopDB.DATA_SHOP data, string json_data, string signature, VoidCallback func = null)
	{
		cbBuyItem = func;

		NowLoading.setVisible(true, false);
		Hashtable hashParam = new Hashtable() {
			{ "uniqueID", SceneBase.UUID },
			{ "paymentID", data.payment_id },
			{ "jsonData", json_data },
			{ "signature", signature}
		};
		SceneBase.dbAccesser.loadStart("BuyItemForAndroid", "Shop", hashParam, callbackBuyItem, false, false); 
	}

	void callbackBuyItem(DBResult res)
	{
		// Hides the indicator that BuyItem showed.
		NowLoading.setVisible(false, false);
		DBResult result = res.getNestResult("result");
		dbUserDataBell 			= (int)result.getValue<int>("bell", 0);
		dbUserDataBellGold 		= (int)result.getValue<int>("bell_gold", 0);
		dbUserDataFish 			= (int)result.getValue<int>("fish", 0);
		// This response refreshes currencies, item counts and the shop list. It does not update
		// room_max or cat_max, which keep the values read in gotoShop.
		dbUserDataCan 				= (int)result.getValue<int>("can", 0);

		dbUserItemKatuobushi = (int)result.getValue<int>("katuobushi",0);
		dbUserItemKoukyuKatuobushi = result.getValue<int>("koukyuKatuobushi",0);
		dbUserItemSaiKoukyuKatuobushi = result.getValue<int>("saiKoukyuKatuobushi",0);

		// InstantShop copies dbDataShop when it opens a window, so the replaced list only appears
		// the next time a window is opened.
		dbDataShop = (List<object>)result["DataShop"];

		if (cbBuyItem != null)
		{
			cbBuyItem();
		}
	}

	/// <summary>
	/// An exchange sends only the user ID and payment_id, with no receipt. Its handler parses the
	/// same fields as the buy handler.
	/// </summary>
	public void ExchangeItem(ShopDB.DATA_SHOP data, VoidCallback func = null)
	{
		cbExchangeItem = func;

		NowLoading.setVisible(true, true);
		Hashtable hashParam = new Hashtable() {
			{ "uniqueID", SceneBase.UUID },
			{ "paymentID", data.payment_id },
		};
		SceneBase.dbAccesser.loadStart("ExchangeItem", "Shop", hashParam, callbackExchangeItem, false, false); 
	}

	void callbackExchangeItem(DBResult res)
	{
		NowLoading.setVisible(false, false);
		DBResult result = res.getNestResult("result");
		dbUserDataBell 			= (int)result.getValue<int>("bell", 0);
		dbUserDataBellGold 		= (int)result.getValue<int>("bell_gold", 0);
		dbUserDataFish 			= (int)result.getValue<int>("fish", 0);
		dbUserDataCan 				= (int)result.getValue<int>("can", 0);

		dbUserItemKatuobushi = (int)result.getValue<int>("katuobushi",0);
		dbUserItemKoukyuKatuobushi = result.getValue<int>("koukyuKatuobushi",0);
		dbUserItemSaiKoukyuKatuobushi = result.getValue<int>("saiKoukyuKatuobushi",0);

		dbDataShop = (List<object>)result["DataShop"];

		if (cbExchangeItem != null)
		{
			cbExchangeItem();
		}

	}
}
