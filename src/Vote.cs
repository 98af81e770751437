/*
 * Defines the parsed vote records for candidate characters, reward tiers and session times, and
 * voteData, a LoadDataBase singleton that calls the Vote API and keeps the results. Each init
 * method shows the loading overlay, saves its callback in one shared field and sends a request.
 * The matching handler parses "result", updates fields and lists, hides the overlay and calls the
 * saved callback. A voteId above 0 marks a vote in session and is sent back when a vote is cast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DB_VOTE_CAT_DATA : DeckEditDB.DATABASE
{
	// キャラ投票ID
	public int vote_cat_id;

	// キャラID
	public int cat_chara_id;

	// 衣装ID
	public int cat_id;

	// キャラ名
	public string name;

	
	/// <summary>DB内容を解析
	/// </summary>
	/// <param name="obj">construct vote hash object</param>
	public DB_VOTE_CAT_DATA( System.Object obj )
	{
		// The object must be a string-keyed dictionary holding every key read below; a missing key
		// makes the indexer throw.
		Dictionary<string, object> array	= (Dictionary<string, object>) obj;

		this.vote_cat_id 	= toInt(array["vote_cat_id"] );
		this.cat_chara_id 	= toInt(array["cat_chara_id"] );
		this.cat_id 		= toInt(array["cat_id"] );
		this.name 			= toString(array["name"] );
	}
}

public class DB_VOTE_REWARD_DATA : DeckEditDB.DATABASE
{
	// キャラ投票報酬ID
	public int vote_id;

	// 投票条件値
	public int vote_num;

	// 報酬種別
	public int reward_type;

	// 報酬アイテムID
	public int reward_id;

	// 報酬アイテム数
	public int reward_num;

	// 報酬はマックかどうか
	public bool is_max;

	// 投票数を達成したかどうか
	public bool is_clear;

	// リピート報酬ポイント
	public int repeat_reward_point;

	// 投票条件値の文言
	public string reward_num_desc;

	// 達成報酬の文言
	public string reward_desc;

	
	/// <summary>DB内容を解析
	/// </summary>
	/// <param name="obj">construct vote hash object</param>
	public DB_VOTE_REWARD_DATA( System.Object obj )
	{
		Dictionary<string, object> array	= (Dictionary<string, object>) obj;

		this.vote_id 			= toInt(array["vote_id"] );
		this.vote_num 			= toInt(array["vote_num"] );
		this.reward_type 		= toInt(array["reward_type"] );
		this.reward_id 			= toInt(array["reward_id"] );
		this.reward_num 		= toInt(array["reward_num"] );
		this.is_max 			= toBool(array["is_max"] );
		this.is_clear 			= toBool(array["is_clear"] );
		this.repeat_reward_point= toInt(array["repeat_reward_point"]);
		this.reward_num_desc 	= toString(array["reward_num_desc"] );
		this.reward_desc 		= toString(array["reward_desc"] );
	}
}

public class DB_VOTE_TIME_DATA : DeckEditDB.DATABASE
{
	// キャラ投票ID
	public int vote_id;

	// 開催開始時間
	public string start_time;

	// 開催終了時間
	public string end_time;

	
	/// <summary>DB内容を解析
	/// </summary>
	/// <param name="obj">construct vote hash object</param>
	public DB_VOTE_TIME_DATA( System.Object obj )
	{
		Dictionary<string, object> array	= (Dictionary<string, object>) obj;

		this.vote_id 		= toInt(array["vote_id"] );
		this.start_time 	= toString(array["start_time"] );
		this.end_time 		= toString(array["end_time"] );
	}
}

/// <summary>
/// Vote(キャラ投票) データの取得、構築を行うためのクラス
/// </summary>
public class voteData : LoadDataBase<voteData>
{
	//-------------------------------------------------------------
	// 投票リスト
	//-------------------------------------------------------------

	// ユーザーの投票チケット数
	public int userVoteTicketNum;

	// 奉納したキャラポイントの回数
	public int userVoteNum;

	// API処理の後に格納される通信結果
	//=====================================================
	// 開催期間データ
	public DB_VOTE_TIME_DATA voteTimeData;

	// 集計対象ID
	public int voteId;

	// 投票キャラリスト
	public List<DB_VOTE_CAT_DATA> voteCatDataList = new List<DB_VOTE_CAT_DATA>();

	// 終了した場合の取得報酬
	public List<DB_VOTE_REWARD_DATA> voteRewardDataList = new List<DB_VOTE_REWARD_DATA>();

	//-------------------------------------------------------------
	// 投票（奉納）後の達成情報
	//-------------------------------------------------------------
	public string voteResultMessage = string.Empty;
	/// <summary>
	/// Filled by gotoExecuteVote. Cleared when the list loads and at the start of each vote
	/// response, so it holds only the latest vote's cleared rewards.
	/// </summary>
	public List<DB_VOTE_REWARD_DATA> voteResultClearReward = new List<DB_VOTE_REWARD_DATA>();

	// コールバック
	VoidCallback callback = null;

	/// <summary>
	/// キャラ数
	/// </summary>
	/// <value>The count.</value>
	public int catCount
	{
		get { return voteCatDataList.Count; }
	}

	/// <summary>
	/// 報酬数
	/// </summary>
	/// <value>The reward count.</value>
	public int rewardCount
	{
		get { return voteRewardDataList.Count; }
	}

	/// <summary>
	/// 集計中フラグ
	/// </summary>
	/// <value>The in session flag.</value>
	public bool inSessionFlag
	{
		// Only a positive voteId counts as in session; 0 or a negative id means none.
		get { return 0 < this.voteId; }
	}

	//-------------------------------------------------------------
	// API処理
	//-------------------------------------------------------------

	/// <summary>
	/// キャラ投票情報取得
	/// </summary>
	public void initVoteList(VoidCallback callback = null)
	{
		NowLoading.setVisible(true);
		this.callback = callback;
		
		Hashtable param = new Hashtable() {
			{ "uniqueID", SceneBase.UUID }
		};
		
		SceneBase.dbAccesser.loadStart("getVoteList", "Vote", param, gotoVoteList);
	}
	
	/// <summary>
	/// キャラ投票情報画面へ
	/// </summary>
	/// <param name="res">DB結果</param>
	private void gotoVoteList(DBResult res)
	{
		Debug.Log("gotoVoteList");
		DBResult result = res.getNestResult("result");

		// The ticket count key starts with a lowercase v while VoteId is capitalized; both must
		// match the server's keys exactly.
		this.voteId			  	= int.Parse(result["VoteId"].ToString());
		this.userVoteTicketNum	= int.Parse(result["voteTicketNum"].ToString());

		List<object>    voteCatList     	= (List<object>)result["VoteCatList"];
		
		// 投票リストの保存
		this.voteCatDataList.Clear();
		foreach (object data in voteCatList) {
			this.voteCatDataList.Add(new DB_VOTE_CAT_DATA(data));
		}
		
		// 投票（奉納）後の達成情報
		clearResultVoteInfo();
		
		// The previous vote's result message and rewards have already been cleared here, so a
		// freshly loaded list shows none.
		NowLoading.setVisible(false);
		
		if (this.callback != null) {
			this.callback();
		}
	}
	
	/// <summary>
	/// キャラ投票情報(報酬情報)データ取得
	/// </summary>
	public void initVoteInformation(VoidCallback callback = null)
	{
		NowLoading.setVisible(true);
		this.callback = callback;
		
		Hashtable param = new Hashtable() {
			{ "uniqueID", SceneBase.UUID }
		};
		
		SceneBase.dbAccesser.loadStart("getVoteRewardList", "Vote", param, gotoVoteInformation);
	}
	
	/// <summary>
	/// キャラ投票情報(報酬情報)画面へ
	/// </summary>
	/// <param name="res">DB結果</param>
	private void gotoVoteInformation(DBResult res)
	{
		Debug.Log("gotoVoteInformation");
		DBResult result = res.getNestResult("result");
		this.voteId			  = int.Parse(result["VoteId"].ToString());
		// userVoteNum is updated only by this response, not by the list or vote responses.
		this.userVoteNum	  = int.Parse(result["UserVoteNum"].ToString());
		
		// 現在集計中のキャラ投票がある場合
		if (0 < this.voteId) {

			// Reward and time data are read only when a vote is in session. Otherwise the time
			// data becomes null and the reward list is emptied.
			List<object>    rewardList  = (List<object>)result["VoteRewardList"];
			
			this.voteTimeData	= new DB_VOTE_TIME_DATA(result["VoteTimeData"]);
			
			// 報酬リストの保存
			this.voteRewardDataList.Clear();
			foreach (object data in rewardList) {
				this.voteRewardDataList.Add(new DB_VOTE_REWARD_DATA(data));
			}
			// sort
			this.voteRewardDataList.Sort((DB_VOTE_REWARD_DATA x, DB_VOTE_REWARD_DATA y) => {
				// Ascending by vote_num, so tiers needing 10, 50 and 100 votes are listed in that
				// order.
				return sortOrder(x.vote_num, y.vote_num, true);
			});
			
		} else {
			this.voteTimeData = null;
			
			// 報酬リストの保存
			this.voteRewardDataList.Clear();
		}
		
		NowLoading.setVisible(false);
		
		if (this.callback != null) {
			this.callback();
		}
	}
	
	/// <summary>
	/// ソート条件を作成する
	/// </summary>
	/// <returns>The order.</returns>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	private static int sortOrder(int x, int y, bool asc = true)
	{
		if (asc) {
			return x - y;
		} else {
			return y - x;
		}
	}
	
	/// <summary>
	/// キャラ投票実行(奉納)
	/// </summary>
	public void initVoteExecute(int catCharaId, VoidCallback callback = null)
	{
		NowLoading.setVisible(true);
		this.callback = callback;
		
		// This sends the stored voteId, so initVoteList or initVoteInformation must have completed
		// first; otherwise 0 is sent.
		Hashtable param = new Hashtable() {
			{ "uniqueID", SceneBase.UUID },
			{ "voteId", this.voteId },
			{ "catCharaId", catCharaId }
		};
		
		SceneBase.dbAccesser.loadStart("executeVote", "Vote", param, gotoExecuteVote);
	}
	
	/// <summary>
	/// キャラ投票実行(奉納)画面へ
	/// </summary>
	/// <param name="res">DB結果</param>
	private void gotoExecuteVote(DBResult res)
	{
		Debug.Log("gotoExecuteVote");
		// 投票（奉納）後の達成情報クリア
		clearResultVoteInfo();
		
		DBResult result = res.getNestResult("result");
		// The server returns the voteId and remaining ticket count after the vote, replacing the
		// stored values.
		this.voteId			  	= int.Parse(result["VoteId"].ToString());
		this.userVoteTicketNum	= int.Parse(result["voteTicketNum"].ToString());
		this.voteResultMessage	= result["message"].ToString();
		
		List<object>    rewardList  = (List<object>)result["clearRewardList"];
		// 達成報酬リストの保存
		foreach (object data in rewardList) {
			// The list was cleared at the start of this handler, so it holds only the rewards
			// cleared by this vote.
			this.voteResultClearReward.Add(new DB_VOTE_REWARD_DATA(data));
		}
		
		NowLoading.setVisible(false);
		
		if (this.callback != null) {
			this.callback();
		}
	}
	
	//-------------------------------------------------------------
	// 公開メソッド
	//-------------------------------------------------------------
	
	// Indexのキャラ情報を取得する
	public DB_VOTE_CAT_DATA getVoteCatDataByIndex(int index)
	{
		// Out-of-range indexes return null instead of throwing.
		if (index >= catCount || index < 0)
			return null;
		return voteCatDataList[index];
	}
	
	// Index指定の報酬取得
	public DB_VOTE_REWARD_DATA getRewardDataByIndex(int index)
	{
		if (index >= rewardCount || index < 0)
			return null;
		return voteRewardDataList[index];
	}
	
	// それぞれの変数の詳細は宣言箇所を参照
	// 投票（奉納）後の達成情報のクリア
	public void clearResultVoteInfo()
	{
		// Resets both parts of the last vote's result together, so the message and reward list
		// never hold results from different votes.
		this.voteResultMessage = string.Empty;
		this.voteResultClearReward.Clear();
	}
};
