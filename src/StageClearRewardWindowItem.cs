/*
 * Fills one reward row from a reward record: the clear-count label, the name, the quantity and the
 * sprite. The "getItem" mark is hidden in Awake and shown again only when a user stage is given
 * and its clear count has reached the reward's threshold.
 */
using UnityEngine;

// ゲーム終了報酬ウィンドウアイテムスクリプト
public class StageClearRewardWindowItem : scrollButton
{
	protected override void Awake()
	{
		base.Awake();

		GameObject getItem = gameObject.transform.FindChild("getItem").gameObject;
		getItem.SetActive(false);
	}

	/**
	 * 報酬アイテム情報初期化
	 * @method Init
	 * @param  {storyMain.USER_STAGE} userStage
	 * @param  {storyMain.DATA_STAGE_REWARD} dataStageReward
	 */
	public void Init(storyMain.USER_STAGE userStage, storyMain.DATA_STAGE_REWARD dataStageReward)
	{
		///回目のテキスト
		UILabel clearTimeText = gameObject.transform.FindChild("ClearTimeText").GetComponent<UILabel>();
		// For example, a clear_times of 3 shows "3回目".
		clearTimeText.text = dataStageReward.clear_times + "回目";

		///報酬アイテムのテキスト
		UILabel itemNameText = gameObject.transform.FindChild("ItemNameText").GetComponent<UILabel>();
		itemNameText.text = dataStageReward.reward_name;

		///報酬アイテムの個数のテキスト
		UILabel countText = gameObject.transform.FindChild("CountText").GetComponent<UILabel>();
		countText.text = "×" + dataStageReward.reward_num;

		///報酬のスプライト
		{
			UI2DSprite sprite = gameObject.transform.FindChild("reward").gameObject.GetComponent<UI2DSprite>();
			Util.getRewardSprite(
				(Sprite sp)=>{
					// The sprite is set inside the callback, so it can appear after Init has
					// already returned.
					sprite.sprite2D = sp;
				},
				dataStageReward.reward_type,
				dataStageReward.reward_id,
				"m"
				);
		}
		
		///獲得済みかどうか
		if( userStage != null )
			gameObject.transform.FindChild("getItem").gameObject.SetActive(userStage.stage_clear_times >= dataStageReward.clear_times );
	}
}
