/*
 * Loads the user's cats, items and deck settings through SceneBase.dbAccesser and keeps them in
 * public fields for later screens. deckEditInit and catListInit both request getAllUserCatData
 * under DeckEdit, store their callback and name gotoDeckEdit or gotoCatList as the handler; each
 * handler parses the nested result, hides the loading overlay, then runs the stored callback or,
 * when none was given, moves to the deck or catList scene. exchangeCatAndBell sends a numbered
 * list of cat IDs, and cbExchangeCatAndBell stores the returned bell amounts and refreshed cat
 * list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユーザー猫デッキ情報
/// </summary>
public class UserCatDeckData : LoadDataBase<UserCatDeckData>
{
	/// <summary>
	/// デッキデータ
	/// </summary>
	public DBResult	deckData = null;

	/// <summary>
	/// 所有できる猫の数
	/// </summary>
	public int catMax = 0;

	/// <summary>
	/// 持てるルーム数
	/// </summary>
	public int roomMax = 0;

	/// <summary>
	/// アイテムユーザーデータ
	/// </summary>
	public List<object> dbItemData = null;
	
	/// <summary>
	/// ユーザー猫データ
	/// </summary>
	public List<object> dbUserData = null;

	public List<object> dbDataCatLeaderSkill = null;

	public object dbUserInfo = null;

	/// <summary>
	/// Set by gotoDeckEdit, which passes 10, 20 and 50 as the defaults for N, R and SR.
	/// </summary>
	public int dbNekonabeCost_N;
	public int dbNekonabeCost_R;
	public int dbNekonabeCost_SR;

	public int dbKakuseiCost_N;
	public int dbKakuseiCost_R;
	public int dbKakuseiCost_SR;

	public float dbKakuseiPlusRate_MaxHp = 0.1f;
	public float dbKakuseiPlusRate_Atk = 0.1f;

	public int dbKakuseiLevelMax = 5;

	public int dbGrowthLevelMax = 5;

	public int dbKakuseiAtkPlusMax = 100;
	public int dbKakuseiHpPlusMax = 150;

	public DBResult dbDataCatPowerUp = null;

	public Dictionary<string, object> CatBellExchange = null;

	public int getBell = 0;

	public int getBellGold = 0;

	public int cntExchange = 0;

	/// <summary>
	/// ゲーム中に格納する猫の最大レベル
	/// </summary>
	public int gameCatLvMax = 0;

	/// <summary>
	/// 猫の限界突破で使うレベル上限値
	/// </summary>
	public int limitBreakLvValue = 0;

	/// <summary>
	/// Each init method overwrites its callback field and the matching handler reads it when the
	/// response arrives, so a second call before the first response makes both handlers run the
	/// newer callback.
	/// </summary>
	private VoidCallback callbackDBAccess = null;
	private VoidCallback callbackCatListDBAccess = null;
	private VoidCallback callbackExchangeCatAndBell = null;

	/// <summary>
	///  デッキ編集画面初期化
	/// </summary>
	public void deckEditInit(VoidCallback cbFunc = null, int userCatId = 0)
	{
		this.callbackDBAccess = cbFunc;

		NowLoading.setVisible(true, true);
		Hashtable param = new Hashtable()
		{
			{"uniqueID", SceneBase.UUID},
			{"userCatID", userCatId},			
		};

		SceneBase.dbAccesser.loadStart("getAllUserCatData", "DeckEdit", param, this.gotoDeckEdit, true, false);
	}

	/// <summary>
	/// デッキ編集画面へ移動
	/// </summary>
	public void gotoDeckEdit(DBResult res)
	{
		DBResult resData;
		resData = res.getNestResult("result");

		// The value must be a string holding an integer: the cast throws InvalidCastException for
		// any other type and int.Parse throws FormatException for non-numeric text, unlike the
		// getValue reads below.
		this.catMax = int.Parse((string)resData["CatMax"]);
		this.roomMax = int.Parse((string)resData["RoomMax"]);
		this.dbItemData = (List<object>)resData["UserItem"];
		this.dbUserData = (List<object>)resData["UserCat"];
		this.dbDataCatLeaderSkill = (List<object>)resData["DataCatLeaderSkill"];
		this.dbUserInfo = resData.getValue<object>("UserInfo", null);

		this.dbNekonabeCost_N = resData.getValue<int>("NekonabeCostN", 10);
		this.dbNekonabeCost_R = resData.getValue<int>("NekonabeCostR", 20);
		this.dbNekonabeCost_SR = resData.getValue<int>("NekonabeCostSR", 50);

		//各種値に値が入手できなかったら猫なべ用のコストを格納する
		this.dbKakuseiCost_N = resData.getValue<int>("KakuseiCostN", this.dbNekonabeCost_N);
		this.dbKakuseiCost_R = resData.getValue<int>("KakuseiCostR", this.dbNekonabeCost_R);
		this.dbKakuseiCost_SR = resData.getValue<int>("KakuseiCostSR", this.dbNekonabeCost_SR);

		this.dbKakuseiPlusRate_MaxHp = resData.getValue<float>("KakuseiPlusRate_MaxHp",0.1f);
		this.dbKakuseiPlusRate_Atk = resData.getValue<float>("KakuseiPlusRate_Atk",0.1f);

		this.dbKakuseiLevelMax = resData.getValue<int>("KakuseiLevelMax", 5);

		this.dbGrowthLevelMax = resData.getValue<int>("GrowthLevelMax", 5);

		this.dbKakuseiAtkPlusMax = resData.getValue<int>("KakuseiAtkPlusMax",100);
		this.dbKakuseiHpPlusMax = resData.getValue<int>("KakuseiHpPlusMax",150);

		this.gameCatLvMax = resData.getValue<int>("CatMLvax", 0);
		this.limitBreakLvValue = resData.getValue<int>("LimitBreakLvValue", 0);

		NowLoading.setVisible(false, false);		
		// With a callback given, no scene change happens here; the callback decides what comes
		// next.
		if( this.callbackDBAccess == null)
		{
			SceneBase.moveScene("deck");
		}
		else{
			this.callbackDBAccess();
		}
	}

	/// <summary>
	/// 猫リスト画面への遷移時の各種必要情報取得
	/// </summary>
	public void catListInit(VoidCallback cbFunc = null)
	{
		this.callbackCatListDBAccess = cbFunc;

		NowLoading.setVisible(true, false);
		Hashtable param = new Hashtable()
		{
			{"uniqueID", SceneBase.UUID},
		};

		// Same request as deckEditInit minus userCatID; gotoCatList reads CatBellExchange instead
		// of the cost and Kakusei settings.
		SceneBase.dbAccesser.loadStart("getAllUserCatData", "DeckEdit", param, this.gotoCatList, true, false);
	}

	/// <summary>
	/// 猫リスト画面へ移動
	/// </summary>
	public void gotoCatList(DBResult res)
	{
		DBResult resData;
		resData = res.getNestResult("result");

		this.catMax = int.Parse((string)resData["CatMax"]);
		this.roomMax = int.Parse((string)resData["RoomMax"]);
		this.dbItemData = (List<object>)resData["UserItem"];
		this.dbUserData = (List<object>)resData["UserCat"];
		this.CatBellExchange = (Dictionary<string, object>)resData["CatBellExchange"];		
		this.gameCatLvMax = resData.getValue<int>("CatMLvax", 0);
		this.limitBreakLvValue = resData.getValue<int>("LimitBreakLvValue", 0);

		NowLoading.setVisible(false, false);
		if( this.callbackCatListDBAccess == null)
		{
			SceneBase.moveScene("catList");
		}
		else{
			this.callbackCatListDBAccess();
		}
	}

	public void exchangeCatAndBell(List<int> listUserCatID, VoidCallback func = null)
	{
		this.callbackExchangeCatAndBell = func;

		Hashtable param = new Hashtable()
		{
			{"uniqueID", SceneBase.UUID},
		};
		int cntCat = 0;
		foreach(int userCatID in listUserCatID)
		{
			// Keys are numbered from zero, so a list [12, 40] sends userCatID0 = 12, userCatID1 =
			// 40 and numCat = 2; an empty list sends only uniqueID and numCat = 0, and a null list
			// throws NullReferenceException in the foreach.
			param.Add("userCatID"+cntCat, userCatID);
			cntCat++;
		}

		param.Add("numCat", cntCat);
				
		// Unlike the two init methods, no loading overlay is shown around this request.
		SceneBase.dbAccesser.loadStart("exchangeCatAndBell", "DeckEdit", param, this.cbExchangeCatAndBell, false, false);
	}

	private void cbExchangeCatAndBell(DBResult res)
	{
		DBResult resData;
		resData = res.getNestResult("result");

		this.getBell = resData.getValue<int>("get_bell", 0);
		this.getBellGold = resData.getValue<int>("get_bellgold", 0);
		this.cntExchange = resData.getValue<int>("cnt_exchange", 0);		
		// Replaces the cat list with the one from the exchange response.
		this.dbUserData = (List<object>)resData["UserCat"];

		if( this.callbackExchangeCatAndBell != null)
		{
			this.callbackExchangeCatAndBell();
		}
	}
}
