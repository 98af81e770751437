/*
 * Fills one reward row from an event point reward: the point requirement text, the reward name and
 * count, reward and point icons that load through callbacks, and a getItem marker. The marker
 * shows once the user's event points reach the requirement. Awake hides the marker, so an item
 * stays unmarked until Init decides.
 */
using UnityEngine;

public class RewardWindowItem : scrollButton {

    protected override void Awake()
    {
        base.Awake();
        this.gameObject.transform.FindChild("getItem").gameObject.SetActive(false);
    }

    public void Init(storyMain.USER_EVENT_POINT userEventPoint, storyMain.EVENT_POINT_REWARD eventPointReward)
    {
        UILabel pointText = this.gameObject.transform.FindChild("PointText").GetComponent<UILabel>();
        pointText.text = "×" + eventPointReward.event_point;
        // For a reward flagged is_max, the point text gains a fixed suffix followed by
        // repeat_reward_point.
        if (eventPointReward.is_max)
            pointText.text += "以上 " + eventPointReward.repeat_reward_point + "毎";

        UILabel itemNameText = this.gameObject.transform.FindChild("ItemNameText").GetComponent<UILabel>();
        itemNameText.text = eventPointReward.reward_name;

        UILabel countText = this.gameObject.transform.FindChild("CountText").GetComponent<UILabel>();
        countText.text = "×" + eventPointReward.reward_num;

        {
            UI2DSprite sprite = this.gameObject.transform.FindChild("reward").gameObject.GetComponent<UI2DSprite>();
            Util.getRewardSprite((Sprite sp) =>
            {
                sprite.sprite2D = sp;
            }, eventPointReward.reward_type, eventPointReward.reward_id, "m");
        }

        // Uses an inclusive test. With 500 points, a reward needing 500 shows as obtained and one
        // needing 501 does not.
        this.gameObject.transform.FindChild("getItem").gameObject.SetActive(userEventPoint.event_point >= eventPointReward.event_point);

        {
            int iconNumber = eventPointReward.area_id;
            UI2DSprite spriteItem = this.gameObject.transform.FindChild("Item").gameObject.GetComponent<UI2DSprite>();

            Util.getEventPointIcon(iconNumber, (Sprite obj) =>
            {
                spriteItem.sprite2D = obj;
            });
        }

    }
}
