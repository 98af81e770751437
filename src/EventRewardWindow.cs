/*
 * Shows the result of earning event points. Open lays out one EventRewardWindowItem per reward in
 * a grid and writes the earned count, plus the reached total when there are rewards or the area
 * icon when there are none. It also shows or hides the ranking points, plays a fanfare and calls
 * OnOpen. Close, also reached through OnOk, runs the callback passed to Open and destroys the
 * window.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventRewardWindow : MonoBehaviour
{
    const int MAX_ITEM_COUNT = 5;
    public GameObject eventRewardWindowItemPrefab;

    //ランキングポイント
    public UILabel rankingPointText;
    public GameObject rankingPoint;

    private static System.Action rc;
    private static System.Action rd;

    void Awake()
    {
        transform.parent = GameObject.Find("Panel").transform;
        transform.localScale = new Vector3 (1, 1, 1);
    }

    /// <summary>
    /// The default is an empty action, so calling it is harmless when nothing has been assigned.
    /// </summary>
    public System.Action OnOpen = () =>
    {
    };

    public System.Action OnClose = () =>
    {
    };

    /// <summary>
    /// 開く
    /// </summary>
    public void Open(storyMain.USER_EVENT_POINT userEventePoint, List<storyMain.EVENT_POINT_REWARD> eventPointRewardList, int getPoint, int getRankingPoint, System.Action onClose)
    {
        int point = 0;
        int repeatPoint = 0;
        OnClose = onClose;

        int i = 0;
        int rewardNum = eventPointRewardList.Count;
        foreach(storyMain.EVENT_POINT_REWARD eventPointReward in eventPointRewardList) {
            GameObject ins = Instantiate(eventRewardWindowItemPrefab) as GameObject;
            ins.GetComponent<EventRewardWindowItem>().Init(eventPointReward);
            ins.transform.parent = gameObject.transform;

            //報酬が8個を超えるならば、1行8個で並べる。
            int lineOffset = (rewardNum - 1) % 8;
            if (rewardNum > 8) lineOffset = 7;
            ins.transform.localPosition = new Vector3(-100*lineOffset + 200*(i % 8), 50+100*((rewardNum-1) / 8) - 200 * (i / 8));

            ins.transform.localScale = eventRewardWindowItemPrefab.transform.localScale;
            // Both values are overwritten on each pass, so after the loop they hold the last
            // reward's threshold and repeat step.
            point = eventPointReward.event_point;
            repeatPoint = eventPointReward.repeat_reward_point;
            i++;
        }

        // This moves point up by whole repeat steps: with a last threshold of 100, a step of 30
        // and 175 points held, (175-100)/30 is 2, so point becomes 160.
        if (repeatPoint > 0) point = point + repeatPoint * ((userEventePoint.event_point - point) / repeatPoint);

        UILabel countText = gameObject.transform.FindChild("CountText").GetComponent<UILabel>();
        countText.text = getPoint + "個GET!";

        if (eventPointRewardList.Count > 0)
        {
            //報酬獲得時は獲得テキストを表示する
            gameObject.transform.FindChild("getText").gameObject.SetActive(true);
            // The reached total goes on a second line under the GET count.
            countText.text += "\n" + point + "個達成!";
        }
        else
        {
            UI2DSprite icon = gameObject.transform.FindChild("icon").GetComponent<UI2DSprite>();
            Util.getEventPointIcon(userEventePoint.area_id, (Sprite obj) =>
            {
                icon.sprite2D = obj;
            });

            gameObject.transform.FindChild("getText").gameObject.SetActive(false);
            // With no rewards, the get text is hidden and the count is centred next to the area
            // icon.
            gameObject.transform.FindChild("CountText").transform.localPosition = new Vector3 (0, 0);
        }

        if (getRankingPoint > 0)
        {
            rankingPoint.SetActive(true);
            rankingPointText.text = "+" + getRankingPoint;
        }
        else
        {
            rankingPoint.SetActive(false);
        }

        UtilSound.playVolumeSE(SEConst.SE_MINI_FANFARE);

        // OnOpen runs last, after all the content has been filled in.
        this.OnOpen();
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public void Close()
    {
        // OnClose is the callback passed to Open, or the empty default if Open was never called.
        this.OnClose();
        GameObject.Destroy(gameObject);
    }

    public void OnOk()
    {
        Close();
    }
}
