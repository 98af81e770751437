/*
 * Fetches the accessory screen data for one user cat from the server and keeps it in the
 * AccessoryData singleton, which other classes read through LoadDataBase<AccessoryData>.Instance.
 * accessoryInit stores the prefab and cat id, shows the loading screen and posts the request.
 * gotoAccessory then unpacks the reply into counts, raw lists and per-rarity exchange rates, and
 * instantiates the prefab. setAccessorySlot and getUnlockGoldBell depend on the slot count from
 * that reply, so they only give meaningful results after gotoAccessory has run. deleteData drops
 * the screen objects and result references but leaves the lists, counts and rates in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DeckEditDB;

//public's ----------------------------------------------------
//必要になりそうなDB
public class DB_USER_ACCESSORY : DeckEditDB.DATABASE {
	/// <summary>
	/// The cast throws InvalidCastException if obj is not a Dictionary&lt;string, object&gt;, and a
	/// missing key throws KeyNotFoundException; server keys such as "uid" and "ucat_id" differ from
	/// the property names.
	/// </summary>
	public DB_USER_ACCESSORY(object obj) {
		Dictionary<string, object> param = (Dictionary<string, object>)obj;
		user_accessory_id	= toInt	( param[ "uid" ] );
		user_id				= toInt	( param[ "user_id" ] );
		accessory_id		= toInt	( param[ "acc_id" ] );
		user_cat_id			= toInt	( param[ "ucat_id" ] );
		order_no			= toInt	( param[ "order" ] );
		pos_x				= toInt	( param[ "x" ] );
		pos_y				= toInt	( param[ "y" ] );
		cat_name			= toString	( param[ "cat_name" ] );
	}
	
	public int user_accessory_id { get; set; }
	public int user_id { get; set; }
	public int accessory_id { get; set; }
	public int user_cat_id { get; set; }
	public int order_no { get; set; }
	public int pos_x { get; set; }
	public int pos_y { get; set; }
	public string cat_name { get; set; }
}

public class DB_DATA_ACCESSORY : DeckEditDB.DATABASE {
	public DB_DATA_ACCESSORY(object obj) {
		Dictionary<string, object> param = (Dictionary<string, object>)obj;
		accessory_id		= toInt( param[ "acc_id" ] );
		rarity				= toInt( param[ "rarity" ] );
		name				= toString( param[ "name" ] );
		type				= toInt( param[ "type" ] );
		value				= toInt( param[ "value" ] );
		desc				= toString( param[ "desc" ] );
	}
	public int accessory_id { get; set; }
	public int rarity { get; set; }
	public string name { get; set; }
	public int type { get; set; }
	public int value { get; set; }
	public string desc { get; set; }
}




//アクセサリ交換レート取得用のDB
public class DB_DATA_ACCESSORY_EXCHANGE : DeckEditDB.DATABASE {
	public int bell_base; //ベル交換で提供されるベル数
	public int bellgold_base; //金のベル交換で提供されるベル数
	
	public DB_DATA_ACCESSORY_EXCHANGE(object obj) {
		Dictionary<string, object> param = (Dictionary<string, object>)obj;
		bell_base			= toInt( param[ "bell_base" ] );
		bellgold_base		= toInt( param[ "bellgold_base" ] );
	}
}
//--------------------------------------------------------------

// このデータベースはシーン間で受け渡す必要がある
public class AccessoryData : LoadDataBase<AccessoryData> {

	public int				dbUserDataAccessoryMax;
	public int				dbUserDataBellGold;
	public int				dbUserCatAccessorySlotNum;
	public DBResult			haveData;			// アクセサリ一覧
	public DBResult			equipData;			// 装着データ
	public DBResult			accessoryData;		// アクセサリ一覧
	public int				userCatId;
	public int				catId;
	public int				color;
	
	public List<object>		dbUserAccessoryData;
	public List<object>		dbAccessoryData;
	public List<object>		dbAttachAccessory;

	public DBResult			unlockGoldBell;		// ベルのロックを解除するに必要な金のベル数データ - アクセサリコピーで金のベルが足りなかったとき

	public GameObject		accessoryPrefab;
	public AccessoryMain	accessoryMain;
	
	// プレイヤーが所持しているアクセサリの合計数
	public int dbUserAccessoryCount;
	
	public DB_DATA_ACCESSORY_EXCHANGE dbAccessoryExchangeRate_N;
	public DB_DATA_ACCESSORY_EXCHANGE dbAccessoryExchangeRate_R;
	public DB_DATA_ACCESSORY_EXCHANGE dbAccessoryExchangeRate_SR;

	/// <summary>
	/// The prefab is stored before the request is sent because gotoAccessory, which runs as the
	/// request callback, instantiates it.
	/// </summary>
	public void accessoryInit (int userCatID, GameObject prefab){
		accessoryPrefab = prefab;
		userCatId = userCatID;
		NowLoading.setVisible( true, true );
		NowLoading.fadeIn();
		
		
		Hashtable opt = new Hashtable();
		opt.Add( ("uniqueID"), (	SceneBase.UUID ));
		opt.Add( ("userCatID"), ( userCatID ));
		Hashtable postData = opt;
		
		SceneBase.dbAccesser. loadStart(
			"init", "Accessory", postData, gotoAccessory, true, false );
		
	}
	
	public void gotoAccessory(DBResult res)
	{
		Debug.Log( "gotoAccessory" );
		DBResult result = res. getNestResult( "result" );
		
		dbUserDataAccessoryMax				= result. getValue<int>( "accessory_max", 0);
		dbUserDataBellGold					= result. getValue<int>( "bell_gold", 0);
		dbUserCatAccessorySlotNum			= result.getValue<int>( "accessory_slot_num", 0);
		catId								= result.getValue<int>( "cat_id", 0 );
		color								= result.getValue<int>( "cat_color", 0 );

		dbUserAccessoryCount				= result.getValue<int>( "AccessoryCount", 0 );
		
		// These three lists stay as raw objects; setAccessorySlot wraps each AttachAccessory entry
		// in ATTACH_ACCESSORY only when it reads them.
		dbUserAccessoryData					= (List<object>)result["UserAccessoryList"];
		dbAccessoryData						= (List<object>)result["DataAccessory"];
		dbAttachAccessory					= (List<object>)result["AttachAccessory"];
		unlockGoldBell						= result.getNestResult("UnlockGoldBellCost");
		DBResult rateTable = result.getNestResult("AccessoryExchangeTable");
		// Rates are keyed by rarity name; AccessoryExchangeDialog picks N, R or SR for rarity 1, 2
		// or 3.
		dbAccessoryExchangeRate_N = new DB_DATA_ACCESSORY_EXCHANGE( rateTable["N"] );
		dbAccessoryExchangeRate_R = new DB_DATA_ACCESSORY_EXCHANGE( rateTable["R"] );
		dbAccessoryExchangeRate_SR = new DB_DATA_ACCESSORY_EXCHANGE( rateTable["SR"] );

		
		TaskAsset task = new TaskAsset();
		// The task removes itself after creating the screen object and hiding the loading screen
		// that accessoryInit showed.
		task.add(delegate {

			GameObject accessoryGameObj = 
				GameObject.Instantiate( accessoryPrefab ) as GameObject;
			accessoryMain = accessoryGameObj.GetComponent<AccessoryMain>();

			NowLoading.setVisible( false, false );
			NowLoading.fadeOut();
			task.delete();

		});
		
		task.exec();
	}
	
	public void deleteData() {
		haveData = null;
		equipData = null;
		accessoryData = null;
		accessoryPrefab = null;
		accessoryMain = null;
		
		//datatableのunload
		SceneBase.loadAssetbundle.unload(-1);
	}


	/// <summary>
	/// Stored order_no is 1-based while slot indices are 0-based; with 2 unlocked slots, an entry
	/// with order_no 1 goes to index 0 and one with order_no 3 is skipped.
	/// </summary>
	public void setAccessorySlot(AccessorySlot slot) {
		slot.ClearAccessorySlot( dbUserCatAccessorySlotNum );

		foreach (object attach in dbAttachAccessory) {
			DeckEditDB.ATTACH_ACCESSORY attacg = new DeckEditDB.ATTACH_ACCESSORY(attach);
			if( attacg.order_no <= dbUserCatAccessorySlotNum ){
				slot.SetAccessoryInfo( attacg.order_no -1, attacg. user_accessory_id, attacg. accessory_id, attacg. rarity);
			}
		}
	}
	
	// データからスロットを解除できる金のベルのコストを算出する
	public int getUnlockGoldBell(){
		// The cost returned is for the next locked slot: with 1 slot unlocked it reads "slot2",
		// with 2 it reads "slot3"; any other count falls through to a fixed 100000.
		switch( dbUserCatAccessorySlotNum ){
		case 1:
			return unlockGoldBell.getValue<int>("slot2",0);
		case 2:
			return unlockGoldBell.getValue<int>("slot3",0);
		default:
			// 通ってほしくない関数だが、万一通った時はもう解除できません。表示だけ強い値にしてお茶を濁しておく
			return 1000 * 100;
		}
	}
}
