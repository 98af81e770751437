/*
 * Fills one reward row with the rank range and reward text for a list index, and shows "--" in
 * both labels when no data is found.
 */
using UnityEngine;

public class rankingInfoItem : MonoBehaviour {

	public UILabel m_labelRank;
	public UILabel m_labelReward;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setData(int index){
		DB_RANKING_REWARD_DATA settingData = LoadDataBase<RankingData> .Instance.getRewardDataByIndex (index);
		if (settingData != null) {
			m_labelRank.text = settingData.reward_range;
			m_labelReward.text = settingData.reward_desc;
		} else {
			m_labelRank.text = "--";
			m_labelReward.text = "--";
		}
	}
}
