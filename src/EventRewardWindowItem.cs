/*
 * Fills one reward tile: CountText shows "x" plus the reward count, and the reward image is
 * requested by type and ID with the "m" argument, then set when the callback fires.
 */
using UnityEngine;

public class EventRewardWindowItem : MonoBehaviour
{

    storyMain.EVENT_POINT_REWARD eventPointReward;

    public void Init(storyMain.EVENT_POINT_REWARD eventPointReward)
    {

        // The reward is kept here, and the image callback reads from it.
        this.eventPointReward = eventPointReward;

        //報酬獲得数
        UILabel rewardNumText = gameObject.transform.FindChild("CountText").GetComponent<UILabel>();
        rewardNumText.text = "x" + this.eventPointReward.reward_num;

        //報酬画像
        UI2DSprite sprite = gameObject.transform.FindChild("reward").gameObject.GetComponent<UI2DSprite>();
        Util.getRewardSprite((sp) => {
            sprite.sprite2D = sp;
        }, this.eventPointReward.reward_type, this.eventPointReward.reward_id, "m");
    }
}
