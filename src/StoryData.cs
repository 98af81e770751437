/*
 * Loads and holds the story scene's server data. StoryInit fetches decks, areas, stages, leader
 * skills and ranking flags, then moves to the "story" scene. StoryStageInit fetches the stages,
 * enemies, rewards and friend data of one area and hands the response to its caller. StoryInit
 * clears the friend lists, and the first StoryStageInit after it fills them again so that later
 * area loads reuse them. Each StoryInit also clears BattleData first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoryData : LoadDataBase<StoryData> {
	public List<object> dbUserCatDeck;
	public List<object> dbDataArea;
	public List<object> dbUserArea;
	public List<object> dbUserStage;
	public List<object> dbDataCatLeaderSkill;

	public List<object> dbDataStage;
	public List<object> dbDataStageEnemy;
	public List<object> dbDataStageReward;
	public List<object> dbDataFriend;
	public List<object> dbDataFriendCatLeaderSkill;
	public List<object> dbDataEventPointReward;
	public object       dbDataUserEventPoint;

	public int   userSelectDeckID;
	public int   userDeckMax;

	// ★ネコが上限オーバーかのフラグ
	public bool isCatCountOverflow     = false;

	//ランキング参照権限フラグ
	public bool existNowRanking       = false;
	public bool existOldRanking       = false;
	public bool existRankingReward    = false;


	public void StoryInit(int partyNo, int deckMax) {
		LoadDataBase<BattleData>.Instance.deleteData();

		// The caller's partyNo is zero-based while userSelectDeckID is one-based, so party 0
		// becomes deck ID 1. The request still sends the zero-based partyNo as deck_no.
		userSelectDeckID = partyNo + 1;
		userDeckMax = deckMax;

		NowLoading.setVisible(true,true);
		Hashtable hashParam = new Hashtable() {
			{ "uniqueID", SceneBase.UUID },
			{ "deck_no", partyNo }
		};
		SceneBase.dbAccesser.loadStart("getSceneStartData", "Story", hashParam, gotoStory, true, false);
	}

	private void gotoStory(DBResult res) {
		// ①結果データが入ったDBResult型からその下の"result"要素のDBResultを取り出す
		DBResult result     = res.getNestResult("result");
		dbUserCatDeck       = (List<object>)result["UserCatDeck"];
		dbDataArea          = (List<object>)result["AllAreaData"];
		dbUserArea          = (List<object>)result["UserAreaData"];
		dbUserStage         = (List<object>)result["UserStageData"];
		dbDataCatLeaderSkill= (List<object>)result["LeaderSkillData"];

		// ★ネコが上限オーバーかの判定フラグ
		isCatCountOverflow  = (bool)result["isCatCountOverflow"];

		//ランキング参照権限フラグ
		existNowRanking     = bool.Parse(result["existNowRanking"].ToString());
		existOldRanking     = bool.Parse(result["existOldRanking"].ToString());
		existRankingReward  = bool.Parse(result["existRankingReward"].ToString());

		// フレンドデータ初期化
		dbDataFriend = null;
		dbDataFriendCatLeaderSkill = null;

		NowLoading.setVisible(false, false);
		// ステージへ移動
		SceneBase.moveScene("story");
	}

	public void StoryStageInit(int areaID, DBAccessor.OnComplete callback) {

		NowLoading.setVisible(true, false);
		Hashtable hashParam = new Hashtable() {
			{ "uniqueID", SceneBase.UUID },
			{ "areaID", areaID }
		};
		SceneBase.dbAccesser.loadStart("getStageDataBelongToArea", "Story", hashParam, delegate(DBResult res) {
			// ①結果データが入ったDBResult型からその下の"result"要素のDBResultを取り出す
			DBResult result     = res.getNestResult("result");
			dbDataStage         = (List<object>)result["StageData"];
			dbDataStageEnemy    = (List<object>)result["StageEnemyData"];
			dbDataStageReward   = (List<object>)result["StageRewardData"];
			// The friend data from the first area load after StoryInit is kept. FriendData in
			// later responses is ignored until StoryInit clears these lists again.
			dbDataFriend        = (List<object>)(dbDataFriend == null ? result["FriendData"] : dbDataFriend);
			dbDataFriendCatLeaderSkill = (List<object>)(dbDataFriendCatLeaderSkill == null ? result["FriendLeaderSkillData"] : dbDataFriendCatLeaderSkill);
			// A null EventPointRewardData becomes an empty list, so readers of
			// dbDataEventPointReward get a list rather than null.
			dbDataEventPointReward = result["EventPointRewardData"] == null ? new List<object>() : (List<object>)result["EventPointRewardData"];;
			dbDataUserEventPoint   = result["UserEventPointData"];

			NowLoading.setVisible(false, false);

			// The callback receives the whole response rather than the nested result, and only
			// after all the fields have been set.
			if(callback != null) callback(res);

		}, true, false);
	}
}
