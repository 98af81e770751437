/*
 * Shows the continue-after-loss popup under the "Panel" object and reads the player's stock from
 * the object named "battleMain". It shows one of three panels by priority: cans if any remain,
 * else fish if any remain, else the buy-fish panel. The count label is refreshed every frame with
 * the same priority, so the number follows changes to the stock while the popup is open. setEnable
 * switches both buttons together.
 */
using UnityEngine;

public class Continue : MonoBehaviour {

    public GameObject tutorialPrefab;

    private BattleMain battleMain;
    private GameObject label;
    private UILabel scriptLabel;
    private ButtonContinueYes yesButton;
    private ButtonContinueNo noButton;

	// Use this for initialization
	void Awake () {
        transform.parent = GameObject.Find("Panel").transform;
        battleMain = GameObject.Find("battleMain").GetComponent<BattleMain>();
        scriptLabel = transform.FindChild("popup").FindChild("num").GetComponent<UILabel>();

        Transform boardC = transform.FindChild("popup");
        yesButton = boardC.FindChild("buttonYes").GetComponent<ButtonContinueYes>();
        noButton = boardC.FindChild("buttonNo").GetComponent<ButtonContinueNo>();

        // For example, with 0 cans and 3 fish, only continueFish is activated.
        if (battleMain.playerSts.can > 0)
        {
            boardC.FindChild("continueCan").gameObject.SetActive(true);
        }
        else if (battleMain.playerSts.fish > 0)
        {
            boardC.FindChild("continueFish").gameObject.SetActive(true);
        }
        else
        {
            boardC.FindChild("buyFish").gameObject.SetActive(true);
        }

        labelUpdate();


        if (Tutorial.getEnable(TutorialState.BATTLE_CONTINUE))
        {
            // The battle stays paused while the tutorial is open, and the tutorial's closing
            // callback resumes it.
            BattleMain.pauseFlg = true;
            Tutorial.Instantiate(tutorialPrefab, TutorialState.BATTLE_CONTINUE, () =>
            {
                BattleMain.pauseFlg = false;
                PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BATTLE_CONTINUE), 1);
                PlayerPrefs.Save();
            });
        }
    }

    private void Update()
    {
        labelUpdate();
    }

    private void labelUpdate()
    {
        if (scriptLabel != null)
        {
            if (battleMain.playerSts.can > 0)
            {
                scriptLabel.text = battleMain.playerSts.can.ToString();
            }
            else
            {
                scriptLabel.text = battleMain.playerSts.fish.ToString();
            }
        }
    }

    private void OnDestroy()
    {
        Destroy(label);
    }

    public void setEnable(bool enable)
    {
        yesButton.setEnable(enable);
        noButton.setEnable(enable);
    }
}
