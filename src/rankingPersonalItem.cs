/*
 * Fills one personal ranking row from a list index: rank, name, score, a background per rank, a
 * highlight on the player's own row, the cat image, and the user id for the row's button. When no
 * data is found, the labels show "--", the image is cleared and the button's id is 0.
 */
using UnityEngine;

public class rankingPersonalItem : MonoBehaviour {

	public UILabel m_labelRank;
	public UILabel m_labelName;
	public UILabel m_labelScore;
	
	public GameObject m_rank1stBackObj;
	public GameObject m_rank2ndBackObj;
	public GameObject m_rank3rdBackObj;
	public GameObject m_rankEtcBackObj;

	public GameObject m_myDataObj;
	public UI2DSprite m_catImage;
	public rankingButtonItem m_buttonObj;

	/// <summary>
	/// Holds the data from the last setData call, or null when none was found.
	/// </summary>
	public DB_RANKING_PERSONAL_DATA settingData = null;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void setData(int index){
		DB_RANKING_PERSONAL_DATA settingData = LoadDataBase<RankingData> .Instance.getPersonlDataByIndex (index);

		this.settingData = settingData;

		if (settingData != null) {
			m_labelRank.text = settingData.rank.ToString() + "位";
			m_labelName.text = settingData.name;
			m_labelScore.text = settingData.score.ToString () + "pt";

			// 3位以上の時は非表示
			m_labelRank.gameObject.SetActive(true);
			// Ranks 1 to 3 hide the number label, and those rows get their own backgrounds in
			// setRankBack.
			if(settingData.rank <= 3){
				m_labelRank.gameObject.SetActive(false);
			}

			// 行の色
			setRankBack(settingData.rank);

			// 自分だけ？
			setMyData(settingData.user_id);

			//表示ネコ
			setCatImage(settingData.cat_id);

			if(m_buttonObj != null){
				m_buttonObj.m_userId = settingData.user_id;
			}

		} else {
			m_labelRank.text = "--";
			m_labelName.text = "--";
			m_labelScore.text = "--";
			setRankBack();
			setMyData();
			m_catImage.sprite2D = null;

			if(m_buttonObj != null){
				m_buttonObj.m_userId = 0;
			}

		}
	}


	// 行色
	public void setRankBack(int rank = 1000){
		// All four backgrounds are cleared first so exactly one ends up active; the default of
		// 1000, like any rank other than 1 to 3, picks the ordinary one.
		m_rank1stBackObj.SetActive (false);
		m_rank2ndBackObj.SetActive (false);
		m_rank3rdBackObj.SetActive (false);
		m_rankEtcBackObj.SetActive (false);

		switch (rank) {
		case 1:
			m_rank1stBackObj.SetActive (true);
			break;
		case 2:
			m_rank2ndBackObj.SetActive (true);
			break;
		case 3:
			m_rank3rdBackObj.SetActive (true);
			break;
		default:
			m_rankEtcBackObj.SetActive (true);
			break;
		}
	}

	// 自分だけ
	public void setMyData(int userId = 0){
		// Only the row whose user id matches SceneBase.userID shows the highlight.
		if (userId == SceneBase.userID) {
			m_myDataObj.SetActive(true);
		} else {
			m_myDataObj.SetActive (false);
		}
	}

	// 表示ネコ
	public void setCatImage(int catId){
		// The sprite comes from the rankingController singleton; ids of 0 or less clear it.
		if (catId > 0) {
			m_catImage.sprite2D = SingletonSceneLocalObject<rankingController>.Instance.getCatImage(catId);
		}else{
			m_catImage.sprite2D = null;
		}
	}
}
