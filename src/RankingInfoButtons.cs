using UnityEngine;

public class RankingInfoButtons : MonoBehaviour {
    public GameObject rewardButton;
    private Vector3 orgPos;
	// Use this for initialization
	void Awake () {
		orgPos = this.transform.localPosition;
        GameObject panel = GameObject.Find("Panel").gameObject;
        this.transform.parent = panel.transform;
        this.transform.localScale = Vector3.one;
        if (!LoadDataBase<StoryData>.Instance.existRankingReward)
        {
            this.rewardButton.SetActive(false);
        }
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
