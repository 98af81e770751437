/*
 * Shows the stage-clear reward popup under the "Panel" object, filling its picture, title and text
 * from the battle result reward data and playing a short fanfare. If its tutorial step is enabled,
 * it opens that tutorial, and the tutorial's closing callback marks the step as seen in
 * PlayerPrefs. The first tap removes the popup and opens the next window. That is the friend
 * window or the result window, depending on the result friend data.
 */
using UnityEngine;

public class ClearRewardWindow : MonoBehaviour {

    public GameObject friendPrefab;
    public GameObject resultPrefab;
    public GameObject tutorialPrefab;

    private bool execFlg = false;

    private void Awake()
    {
        transform.parent = GameObject.Find("Panel").transform;

        int reward_type = LoadDataBase<BattleData>.Instance.resultRewardData.getValue<int>("reward_type");
        int reward_id = LoadDataBase<BattleData>.Instance.resultRewardData.getValue<int>("reward_id");
        // The picture is assigned inside the callback, not from a return value.
        Util.getRewardSprite((sp) =>
        {
            transform.FindChild("window").FindChild("pic").GetComponent<UI2DSprite>().sprite2D = sp;
        }, reward_type, reward_id, "s");

        string title = LoadDataBase<BattleData>.Instance.resultRewardData.getValue<string>("reward_title");
        transform.FindChild("window").FindChild("timesText").GetComponent<UILabel>().text = title;

        string text = LoadDataBase<BattleData>.Instance.resultRewardData.getValue<string>("reward_text");
        transform.FindChild("window").FindChild("text").GetComponent<UILabel>().text = text;

        UtilSound.playVolumeSE(SEConst.SE_MINI_FANFARE);


        if (Tutorial.getEnable(TutorialState.BATTLE_CLEAR_REWARD))
        {
            Tutorial.Instantiate(tutorialPrefab, TutorialState.BATTLE_CLEAR_REWARD, () =>
            {
                PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BATTLE_CLEAR_REWARD), 1);
                PlayerPrefs.Save();
            });
        }
    }
    
	// Update is called once per frame
	void Update () {

        // After the first handled tap, later frames do nothing, so only one follow-up window is
        // opened.
        if (execFlg) return;

        bool isTap = Util.shotTest();
        if (isTap)
        {
            execFlg = true;
            UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);

            //　戻る
            Destroy(gameObject);

            // A missing friend record or an isFriend value other than 0 leads to the result
            // window.
            if (LoadDataBase<BattleData>.Instance.resultFriendData != null && LoadDataBase<BattleData>.Instance.resultFriendData.getValue<int>("isFriend") == 0)
            {
                // フレンド入れるよ
                Instantiate(friendPrefab);
            }
            else
            {
                Instantiate(resultPrefab);
            }


        }
	}
}
