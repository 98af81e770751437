/*
 * Sends a friend request after battle and then moves on to the result screen. exec reads the
 * opponent's user_id, shows the loading indicator and starts an applyFriend call. On completion
 * gotoResult runs, and only when result_code is 200 does it hide the indicator, send a
 * friend_request log, instantiate resultPrefab and destroy the object two levels up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ButtonFriendRequestYes.
/// </summary>
[AddComponentMenu("Scripts/Buttons/ButtonFriendRequestYes")]
public class ButtonFriendRequestYes : ButtonBase {
	
	/// <summary>
	/// リザルトのプレファブ.
	/// </summary>
	public GameObject resultPrefab;
	
	/// <summary>
	/// 友達のユーザID
	/// </summary>
	private int friendId;

	/// <summary>
	/// SendLogData成功コールバック.
	/// </summary>
	private static OnSuccess onLogSuccess = delegate() {
		// Shared by every instance; it only writes to the debug log.
		Debug.Log("SendLogData:Success");
	};
	
	/// <summary>
	/// SendLogData失敗コールバック.
	/// </summary>
	private static OnError onLogError = delegate(string errorCode, string errorMsg) {
		Debug.Log("SendLogData:Error_ErrorCode:" + errorCode + "_ErrorMsg:" + errorMsg);
	};
	
	/// <summary>
	/// 行動開始.
	/// </summary>
	protected override void exec() {	
		//強制的に実行状態にして、他のボタンを押されないように
		_execFlg = true;
		
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		NowLoading.setVisible(true);

		//ユーザID
		friendId = LoadDataBase<BattleData>.Instance.resultFriendData.getValue<int>("user_id");

		// friendId is kept in a field because gotoResult needs it later for the log.
		Hashtable paramHash = new Hashtable()
			{
				{"uniqueID", SceneBase.UUID},
				{"friendID" , friendId}
			};

        //DBにアクセス
		SceneBase.dbAccesser.loadStart("applyFriend",
										"Friend",
										paramHash, 
										new DBAccessor.OnComplete(gotoResult),
										true,
										false);
	}
	
	/// <summary>
	/// リザルトに遷移する.
	/// </summary>
	/// <param name="res">Res.</param>
	public void gotoResult(DBResult res){
		
		//成功時
		if(res.getValue<int>("result_code") == 200){

			NowLoading.setVisible(false);

			//ログを送信
			sendLogForApply(friendId);

			Instantiate(resultPrefab);
			Destroy(transform.parent.parent.gameObject);
		}
	}

	/// <summary>
	/// フレンド申請ログを送る.
	/// </summary>
	/// <param name="friendId">フレンドのユーザID.</param>
	private void sendLogForApply(int friendId){
		Dictionary<string, object> param = new Dictionary<string, object>();
		param["uid"] = SceneBase.userID;
		// The same id that was sent in the applyFriend request.
		param["friend_uid"] = friendId;
		AppTreasureData.SendLogData("friend_request", param, onLogSuccess, onLogError);
	}
}
