/*
 * Waits for a screen touch, then sends the battle result once and walks the player through the
 * reward windows. The first touch reported by Util.shotTest sets execFlg and builds the cats'
 * stats as comma-joined strings. It posts them with the raid values to the Battle result request,
 * with gotoNext as the callback. gotoNext stores each section of the reply on BattleData.Instance,
 * then opens one chain of event, raid or ranking windows, each ending in createPrefab.
 * createPrefab spawns the reward, friend or plain result prefab and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Clear :MonoBehaviour
{
	public GameObject friendPrefab;
	public GameObject rewardPrefab;
	public GameObject resultPrefab;
	public GameObject eventResultPrefab;
	public GameObject raidResultPrefab;
	public GameObject raidRankingPrefab;

	// 実行フラグ
	bool execFlg = false;
	BattleMain battleMain;

	void Awake(){
		battleMain = GameObject.Find("battleMain").GetComponent<BattleMain>();
	}

	//画面接触をチェック
	void Update ()
	{ // 画面接触待ち
		// execFlg is set before the request goes out, so later frames cannot send the result
		// twice.
		if (!execFlg) {
			bool isTouched = Util.shotTest (null, null);
			if (isTouched) {
				execFlg = true;
				string catHp = string.Empty;
				string catAtk = string.Empty;
				string catSpeed = string.Empty;
				// Cats are joined in catList order with commas. Hp values 100, 80 and 120 give
				// catHpStr "100,80,120", and an empty list gives empty strings.
				for (int i = 0; i < battleMain.catList.Count; i++) {
					if (i != 0) {
						catHp += ",";
						catAtk += ",";
						catSpeed += ",";
					}
					catHp += battleMain.catList [i].GetComponent<Cat> ().hp;
					catAtk += battleMain.catList [i].GetComponent<Cat> ().atk;
					catSpeed += battleMain.catList [i].GetComponent<Cat> ().speed;
				}

				// -1 in both raid fields marks a non-raid battle.
				int raidHp = -1;
				int raidUserID = -1;
				bool isRaidBoss = BattleData.Instance.isRaid;
				if(isRaidBoss){
					raidHp = BattleData.Instance.raidHp;
					raidUserID = BattleData.Instance.raidUserID;
				}
				NowLoading.setVisible(true, false);

				Hashtable parameters = new Hashtable ();
				parameters.Add ("uniqueID", SceneBase.UUID);
				parameters.Add ("starNum", BattleData.Instance.resultStarNum);
                parameters.Add ("catHpStr", catHp);
                parameters.Add ("catAtkStr", catAtk);
                parameters.Add ("catSpeedStr", catSpeed);
				parameters.Add("raidHp", raidHp);
				parameters.Add("raidUserID", raidUserID);
				parameters.Add("battleCnt", battleMain.nowStageCnt);
				SceneBase.dbAccesser.loadStart ("result", "Battle", parameters, gotoNext ,true ,false );
			}
		}
	}

	public void gotoNext(DBResult res){
		DBResult result = res.getNestResult ("result");

		BattleData.Instance.resultBattleData = result.getNestResult ("ResultBattleData");
		BattleData.Instance.resultCatData = result.getNestResult ("ResultDeckData");
		BattleData.Instance.resultDropData = (List<object>)result["ResultDropData"];
		BattleData.Instance.resultDropItemData = (List<object>)result["ResultDropItemData"];
		BattleData.Instance.resultRewardData = result.getNestResult ("ResultRewardData");
		BattleData.Instance.resultFriendData = result.getNestResult ("ResultFriendData");
		BattleData.Instance.resultEventPointData = result["UserPointData"]; 
		BattleData.Instance.resultEventRewardData = (List<object>)result["EventPointRewardData"];
		BattleData.Instance.resultRaidResultData = result.getNestResult ("ResultRaidRewardData");
		BattleData.Instance.resultRaidRankingData = result.getNestResult ("ResultRaidRankingPoint");

        NowLoading.setVisible(false, false);
		// 何らかの演出が必要
		if (BattleData.Instance.resultEventRewardData != null) {
			// イベントポイント報酬一覧を作成
			List<storyMain.EVENT_POINT_REWARD> rewardList = new List<storyMain.EVENT_POINT_REWARD>();
			foreach (object rewardData in BattleData.Instance.resultEventRewardData) {
				rewardList.Add(new storyMain.EVENT_POINT_REWARD(rewardData));
			}
			// イベントバトルボーナス獲得ウィンドウを表示
			var EventWindow = (GameObject)Instantiate(eventResultPrefab);
			var addPoint = result.getNestResult("UserPointData").getValue<int>("get_point");
			var totalPoint = result.getNestResult("UserPointData").getValue<int>("get_ranking_point");
			EventWindow.GetComponent<EventRewardWindow>().Open(new storyMain.USER_EVENT_POINT(BattleData.Instance.resultEventPointData), rewardList, addPoint , totalPoint , 
			                                             () => { createPrefab ();});
		} else if (BattleData.Instance.resultRaidResultData != null) {
			// ボス報酬をInstantiateして、処理を受け渡す
			RaidResultWindow.Instantiate(raidResultPrefab, () => {
				// Runs as the raid window's callback, so the ranking window, when its data exists,
				// comes after it and before createPrefab.
				if(BattleData.Instance.resultRaidRankingData != null){
					// ランキング報酬をInstantiateして、処理を受け渡す
					RaidRankingWindow.Instantiate(raidRankingPrefab, () => { createPrefab ();});
				}else{
					// 処理に移る
					createPrefab();
				}
			});
		}else if (BattleData.Instance.resultRaidRankingData != null) {
			// ランキング報酬をInstantiateして、処理を受け渡す
			RaidRankingWindow.Instantiate(raidRankingPrefab, () => { createPrefab ();});
		} else {
			createPrefab();
		}
	}

	private void createPrefab(){
		// 報酬獲得ポップアップを作る
		if (BattleData.Instance.resultRewardData != null) {
			Instantiate (rewardPrefab);
			// フレンド獲得ポップアップ
		} else if (BattleData.Instance.resultFriendData != null && BattleData.Instance.resultFriendData.getValue<int> ("isFriend") == 0) {
			Instantiate (friendPrefab);
			// キャットデータの更新
		} else {
			Instantiate (resultPrefab);
		}

		// Every path ends here, so the touch check in Update stops with this object.
		Destroy (gameObject);
	}
}
