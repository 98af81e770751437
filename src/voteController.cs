using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Character vote window (home's vote button): the vote's cats by name, each a button that votes
/// one ticket for that cat and then shows the server's message and the reward tiers that vote
/// reached; the tickets held; the reward tiers, each with whether it is reached.
/// </summary>
public class voteController : MonoBehaviour {

	public GameObject dialogPrefab;

	// a cat's row: a button with the cat's name
	public GameObject catItemPrefab = null;
	// a reward tier's row
	public GameObject rewardItemPrefab = null;
	public GameObject parentObj = null;
	public UILabel labelTicketNum;

	List<GameObject> _rewardObjList = new List<GameObject> ();

	void Start () {
		this.transform.parent = GameObject.Find("Panel").transform;
		this.transform.localScale = Vector3.one;

		voteData vote = LoadDataBase<voteData>.Instance;
		for (int i = 0; i < vote.catCount; i++) {
			DB_VOTE_CAT_DATA cat = vote.getVoteCatDataByIndex(i);
			GameObject obj = Instantiate(catItemPrefab) as GameObject;
			obj.name = cat.name;
			obj.transform.parent = parentObj.transform;
			obj.GetComponentInChildren<UILabel>().text = cat.name;
			obj.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => execVote(cat.cat_chara_id)));
		}
		refresh();
	}

	// チケット数と報酬一覧の表示
	void refresh(){
		voteData vote = LoadDataBase<voteData>.Instance;
		labelTicketNum.text = vote.userVoteTicketNum.ToString();

		foreach (GameObject obj in _rewardObjList) {
			Destroy(obj);
		}
		_rewardObjList.Clear ();
		for (int i = 0; i < vote.rewardCount; i++) {
			DB_VOTE_REWARD_DATA reward = vote.getRewardDataByIndex(i);
			GameObject obj = Instantiate(rewardItemPrefab) as GameObject;
			obj.transform.parent = parentObj.transform;
			obj.GetComponent<UILabel>().text = reward.reward_num_desc + " " + reward.reward_desc + (reward.is_clear ? " 達成" : "");
			_rewardObjList.Add(obj);
		}
	}

	// 1票投票して、結果と達成報酬を表示
	void execVote(int catCharaId){
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		voteData vote = LoadDataBase<voteData>.Instance;
		vote.initVoteExecute(catCharaId, () => {
			string message = vote.voteResultMessage;
			foreach (DB_VOTE_REWARD_DATA reward in vote.voteResultClearReward) {
				message += "\n" + reward.reward_num_desc + " " + reward.reward_desc;
			}
			DialogPopup.popup(dialogPrefab, message);
			vote.initVoteInformation(refresh);
		});
	}

	// Close the vote window
	public void close(){
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		LoadDataBase<voteData>.Instance.clearResultVoteInfo();
		Destroy(this.gameObject);
	}
}
