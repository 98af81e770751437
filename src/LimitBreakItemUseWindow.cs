/*
 * Confirms a limit break that costs gold bells. Instantiate reads the user's bell count and fills
 * in the needed, before and after labels. use opens a shortage dialog when there are too few
 * bells; otherwise it blocks further presses and posts the request. The reply replaces the cached
 * user data, copies the new max level into the cat's detail, destroys the window and passes that
 * detail to the update callback.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Limit-break window: raises a cat's max level for gold bells (PowerUp/exeLimitBreak).
/// </summary>
public class LimitBreakItemUseWindow : MonoBehaviour
{
	public UILabel labelNeedBell;
	public UILabel labelBeforeBell;
	public UILabel labelAfterBell;
	public GameObject dialog;

	Action<CardDetailData> updateCallback;
	VoidCallback closeCallback;

	private CardDetailData catData;
	private int userCatId;
	private int needBellGold;
	private int userBellGoldNum;
	private bool pushedOK = false;

	public static GameObject Instantiate(GameObject prefab, int catId, int userCatId_, int limitBreakNeedNum, CardDetailData data, Action<CardDetailData> update_, VoidCallback close_)
	{
		GameObject inst = Instantiate(prefab) as GameObject;
		LimitBreakItemUseWindow component = inst.GetComponent<LimitBreakItemUseWindow>();
		component.catData = data;
		component.userCatId = userCatId_;
		component.needBellGold = limitBreakNeedNum;
		// The bell count is read once here and used both for the labels and for the check in use.
		component.userBellGoldNum = LoadDataBase<UserData>.Instance.userData.getValue<int>("bell_gold", 0);
		component.updateCallback = update_;
		component.closeCallback = close_;

		component.labelNeedBell.text = component.needBellGold.ToString();
		component.labelBeforeBell.text = component.userBellGoldNum.ToString();
		component.labelAfterBell.text = (component.userBellGoldNum - component.needBellGold).ToString();
		return inst;
	}

	void Start()
	{
		// Keep the prefab's local position and scale under Panel.
		Vector3 scale = transform.localScale;
		Vector3 pos = transform.localPosition;
		transform.parent = GameObject.Find("Panel").transform;
		transform.localPosition = pos;
		transform.localScale = scale;
	}

	public void close()
	{
		Destroy(gameObject);
		closeCallback();
	}

	public void use()
	{
		if (pushedOK) {
			return;
		}
		if (needBellGold > userBellGoldNum) {
			// The first callback destroys the window without running closeCallback and calls
			// missionInit; the second goes through close, which does run it.
			DialogPopup.popup(dialog, "金の鈴が足りないにゃ！\nおしごとで集めるにゃ？", "限界突破", () => {
				Destroy(gameObject);
				LoadDataBase<MissionData>.Instance.missionInit();
			}, () => {
				close();
			}, DialogPopup.Type.IIE_HAI);
			return;
		}
		// Set only after the check passes, so a shortage never blocks later presses.
		pushedOK = true;
		NowLoading.setVisible(true, false);

		Hashtable post = new Hashtable() {
			{"uniqueID", SceneBase.UUID},
			{"userCatID", userCatId},
		};
		SceneBase.dbAccesser.loadStart("exeLimitBreak", "PowerUp", post, postLimitBreak_CallBack, false, false);
	}

	public void postLimitBreak_CallBack(DBResult res)
	{
		DBResult rs = res.getNestResult("result");
		LoadDataBase<UserData>.Instance.userData = rs.getNestResult("USER_DATA");
		// Only cat_max_lv is updated, and it is written into the same detail object the caller
		// passed to Instantiate.
		catData.cat_max_lv = rs.getNestResult("USER_CAT_DATA").getValue<string>("cat_max_lv", catData.cat_max_lv);

		Destroy(gameObject);
		NowLoading.setVisible(false, false);
		updateCallback(catData);
	}
}
