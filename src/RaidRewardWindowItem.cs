/*
 * Fills one reward row with the level, name and count text, loads the reward sprite through a
 * callback, and sets a "getItem" marker from the user's raid level.
 */
using UnityEngine;

public class RaidRewardWindowItem : scrollButton {

  protected override void Awake () {
    base.Awake ();
    // The marker starts hidden and is shown only by Init.
    gameObject.transform.FindChild("getItem").gameObject.SetActive(false);
  }
  public void Init (RaidRewardData raidRewardData) {

    UILabel pointText = gameObject.transform.FindChild ("PointText").GetComponent<UILabel> ();
    pointText.text = "発見 Lv" + raidRewardData.raid_lv + " 撃破";

    UILabel nameText = gameObject.transform.FindChild ("ItemNameText").GetComponent<UILabel> ();
    nameText.text = raidRewardData.reward_name;

    UILabel countText = gameObject.transform.FindChild ("CountText").GetComponent<UILabel> ();
    countText.text = "×" + raidRewardData.reward_num;

    UI2DSprite sprite = gameObject.transform.FindChild("reward").gameObject.GetComponent<UI2DSprite>();
    Util.getRewardSprite(delegate(Sprite sp) {
      sprite.sprite2D = sp;
    }, raidRewardData.reward_type, raidRewardData.reward_id,"m");
    // After a win, rewards up to and including userRaidLv are marked, otherwise only those below
    // it: with userRaidLv 5, a level 5 reward is marked only after a win.
    if(LoadDataBase<HomeData>.Instance.raidData.isUserRaidWin){
      gameObject.transform.FindChild ("getItem").gameObject.SetActive (raidRewardData.raid_lv <= LoadDataBase<HomeData>.Instance.raidData.userRaidLv);
    }else{
      gameObject.transform.FindChild ("getItem").gameObject.SetActive (raidRewardData.raid_lv < LoadDataBase<HomeData>.Instance.raidData.userRaidLv);
    }
  }
}
