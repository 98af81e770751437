/*
 * Loads every accessory record and the ids the player owns from the server, marks each accessory
 * as owned or not, and then either opens the accessory box scene or runs a caller's callback.
 * initAccessoryBox sends the request and stores the callback. gotoAccessoryBox handles the reply,
 * rebuilds both lists and resets the page to 0. The paging members then cut accessoryDataList into
 * pages of recordPerPage, so they only hold real data once a load has finished.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

//アイテムボックスに必要になりそうなDB
public class ACCESSORY_BOX_ITEM_DATA
{
	public DB_DATA_ACCESSORY 		accessory_data;	// アクセサリのデータ
	/// <summary>
	/// True when this accessory's id is among the player's owned ids; gotoAccessoryBox sets it.
	/// </summary>
	public bool 					record_flag;	// 図鑑閲覧フラグ
}
	
// ページングの切り替えは、AccessoryBoxData に page をセットして次に行くという切換しか対応していない。

// このデータベースはシーン間で受け渡す必要がある
public class AccessoryBoxData : LoadDataBase<AccessoryBoxData> {

	// シーンをまたぐので取得しないといけない
	public List< ACCESSORY_BOX_ITEM_DATA > 		accessoryDataList = new List< ACCESSORY_BOX_ITEM_DATA >( );
	public List< int > 							userRecordAccessoryIds = new List<int>(); // アクセサリ情報の取得
	
	/// <summary>
	/// Kept from initAccessoryBox until the reply arrives; null means move to the accessory box
	/// scene instead.
	/// </summary>
	private VoidCallback 						callback;
	private const int recordPerPage = 24;
	
	// DBから直接レコードをろーどすることはできないのでここでやります
	public void initAccessoryBox( VoidCallback callback = null ) {
		
		NowLoading.setVisible( true, true );
		this.callback = callback;
				
		Hashtable opt = new Hashtable();
		opt.Add( ("uniqueID"), ( SceneBase.UUID ));
		Hashtable postData = opt;
		SceneBase.dbAccesser.loadStart("init", "AccessoryBox",postData, gotoAccessoryBox, true, false);
	}
	
	
	private void gotoAccessoryBox(DBResult res) {
		Debug.Log( "gotoAccessoryBox" );
		DBResult result = res.getNestResult("result");
		
		TaskAsset task = new TaskAsset();
					
		// プレイヤが所持しているアクセサリID (指標として利用
		List<object> userAccessoryList = (List<object>)result["UserAccessoryIds"];
		userRecordAccessoryIds = new List<int>();
		
		foreach (object userAccessory in userAccessoryList) {	// たくさんの情報から欲しい情報を抜き出していく		
			
			Dictionary<string, object> dicData = ((Dictionary<string, object>)userAccessory);
			
			// Going through ToString lets int.Parse take the id whether the parsed reply holds it
			// as a number or a string; a non-numeric value throws FormatException.
			int acc_id = int.Parse( dicData["accessory_id"].ToString() );
			userRecordAccessoryIds.Add( acc_id );		
		}
				
		// アクセサリ情報の取得
		List<object> dbDataList = (List<object>)result["DataAccessory"];
		accessoryDataList = new List< ACCESSORY_BOX_ITEM_DATA >( );
		
		// アクセサリすべてのデータ
		foreach (object accessoryData in dbDataList) { // たくさんの情報から欲しい情報を抜き出していく				
			ACCESSORY_BOX_ITEM_DATA saveData = new ACCESSORY_BOX_ITEM_DATA();

			
			saveData.accessory_data = new DB_DATA_ACCESSORY(accessoryData);
			saveData.record_flag = false;
			// プレイヤが所持しているアクセサリ情報の探索 ( アクセサリIDが配列に見つからなかった場合、最終レコードまで検索する)
			foreach( int accessoryId in userRecordAccessoryIds ){
				if( accessoryId == saveData.accessory_data.accessory_id ){
					saveData.record_flag = true;
					break;
				}
			}
			accessoryDataList.Add( saveData );
		}

		// ページのインデックスを初期化
		pageNow = 0;

		// タスクのセット
		//あったほうがいい。アクセサリボックスに来た時にNowLoadingから来た時はそれを殺す処理に使える
		if( callback == null ) {
			// One deferred action is queued and started by exec, and it deletes its own task after
			// it runs.
			task.add( delegate {
				SceneBase.moveScene( "accessoryBox" );
				task.delete();
			});
		}
		else {
			task.add( delegate{

				callback();
				task.delete();
			});
		}
		
		task.exec();
	}

	// ページ関連 ここから -------------------------------------------------------------
	/// <value>The page now.</value>
	public int pageNow {
		get; private set;
	}
	
	public int pageNum {
		get {
			// Example: 50 records give ceil(50 / 24) = 3 pages; an empty list gives 0.
			return (int)Math.Ceiling( (double)accessoryDataList.Count / (double)recordPerPage );
		}
	}
	// SortList 実際ページで読み込んでいるアクセサリリスト
	public List<ACCESSORY_BOX_ITEM_DATA> pageAccessoryListData {
		get {
			int startIndex	= pageNow 
								* recordPerPage;
			// On the last page fewer than 24 may remain: page 2 of 50 records starts at 48 and
			// takes min(24, 2) = 2.
			int count		= Math.Min( recordPerPage, ( accessoryDataList.Count - startIndex) );
			return accessoryDataList.GetRange( startIndex	, 	count);
		}
	}
	
	public void changePage( int pageNow )
	{
		// Callers must keep the value within 0..pageNum-1. Past the end the slice count turns
		// negative and GetRange throws, while page 0 of an empty list yields an empty slice.
		this.pageNow = pageNow;
	}
}
