/*
 * Lets the user pick one of three power-up items and a count, shows the resulting level as a
 * preview, and posts the feed to the server. Instantiate stores the cat's detail in both static
 * fields and selects the first item. use checks the count against the number owned and blocks
 * further presses while the request runs. The reply builds catUpdateData from the new stats, works
 * out the gauge start, gauge end and levels gained, then destroys the window, runs the start
 * callback and hands these values to PowerUpEffect.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Power-up window: feeds katsuobushi to a cat (PowerUp/exePowerUp), then plays PowerUpEffect.
/// </summary>
public class ItemUseWindow : MonoBehaviour
{
	// katsuobushi, fine katsuobushi, finest katsuobushi (reward type 6)
	private static readonly int[] ITEM_IDS = { 1, 2, 3 };
	private const int ITEM_TYPE = 6;

	// Before and after the power-up; PowerUpResult and PowerUpItemUseNum read them.
	public static CardDetailData catDetailData;
	public static CardDetailData catUpdateData;

	public GameObject effectPrefab;
	public GameObject dialog;
	public UILabel labelItemName;
	public UILabel labelItemNum;
	public UILabel labelLvAfter;
	public UI2DSprite itemImage;
	public PowerUpItemUseNum itemUseNum;

	VoidCallback cancelCallback;
	VoidCallback startCallback;
	VoidCallback resultEndCallback;

	private int catId;
	private int userCatId;
	private int itemIndex;
	private int haveNum;
	private bool pushedOK = false;

	public static GameObject Instantiate(GameObject prefab, int catId_, int userCatId_, CardDetailData data, VoidCallback cancel_, VoidCallback start_, VoidCallback resultEnd_)
	{
		GameObject inst = Instantiate(prefab) as GameObject;
		ItemUseWindow component = inst.GetComponent<ItemUseWindow>();
		// Both start as the same object, and only the server reply gives catUpdateData its own
		// values; because the fields are static, every window shares them and the next Instantiate
		// overwrites them.
		catDetailData = data;
		catUpdateData = data;
		component.catId = catId_;
		component.userCatId = userCatId_;
		component.cancelCallback = cancel_;
		component.startCallback = start_;
		component.resultEndCallback = resultEnd_;
		// Selects the first item so the name, owned count, sprite and use count are set before the
		// window appears.
		component.setItem(0);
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

	void Update()
	{
		int lv = getAfterLv(itemUseNum.usedNum);
		itemUseNum.getAfterLv(lv);
		labelLvAfter.text = lv.ToString();
	}

	// Shows the chosen item and how many the user has.
	private void setItem(int index)
	{
		itemIndex = index;
		int itemId = ITEM_IDS[index];
		haveNum = 0;
		// Scans every owned-item row. With no row for this id the owned number stays 0, and if
		// there are duplicate rows the last one wins.
		foreach (object obj in LoadDataBase<UserCatDeckData>.Instance.dbItemData) {
			DATA_USER_ITEM item = new DATA_USER_ITEM(obj);
			if (item.item_id == itemId) {
				haveNum = item.item_num;
			}
		}
		labelItemName.text = Util.getItemName(ITEM_TYPE, itemId);
		labelItemNum.text = haveNum.ToString();
		Util.getRewardSprite((Sprite sp) => {
			itemImage.sprite2D = sp;
		}, ITEM_TYPE, itemId, "m");
		itemUseNum.getHaveNum(haveNum);
		itemUseNum.setNum(1);
	}

	// Level after feeding num items; the current level while the exp table is not loaded.
	private int getAfterLv(int num)
	{
		int lv = int.Parse(catDetailData.cat_lv);
		CatExpTableData table = LoadDataBase<CatExpTableData>.Instance;
		if (table.catExpData == null || CatExpTableData.ITEM_EXP_VALUE == null) {
			return lv;
		}
		int maxLv = int.Parse(catDetailData.cat_max_lv);
		// ITEM_EXP_VALUE is indexed like ITEM_IDS; for example, exp 500 plus an item value of 100
		// times a count of 3 gives 800 for getLv.
		int exp = int.Parse(catDetailData.cat_exp) + CatExpTableData.ITEM_EXP_VALUE[itemIndex] * num;
		int afterLv = table.getLv(catDetailData.cat_rarity, exp);
		// A getLv result of 0, or one above the cap, shows the max level: with a cap of 30, a
		// computed 34 shows 30.
		return (afterLv == 0 || afterLv > maxLv) ? maxLv : afterLv;
	}

	public void backItem()
	{
		// Adding the length before the modulo keeps the index non-negative, so from index 0 this
		// selects index 2.
		setItem((itemIndex + ITEM_IDS.Length - 1) % ITEM_IDS.Length);
	}

	public void nextItem()
	{
		setItem((itemIndex + 1) % ITEM_IDS.Length);
	}

	public void close()
	{
		Destroy(gameObject);
		cancelCallback();
	}

	public void use()
	{
		if (pushedOK) {
			return;
		}
		int num = itemUseNum.usedNum;
		// A count of zero, or more than the user owns, only shows a dialog; pushedOK stays false
		// so the user can try again.
		if (num <= 0 || haveNum < num) {
			DialogPopup.popup(dialog, "持ってないにゃ！", labelItemName.text, null, null, DialogPopup.Type.OK);
			return;
		}
		pushedOK = true;
		NowLoading.setVisible(true, false);

		Hashtable post = new Hashtable() {
			{"uniqueID", SceneBase.UUID},
			{"userCatID", userCatId},
			{"itemID", ITEM_IDS[itemIndex]},
			{"itemNum", num},
		};
		SceneBase.dbAccesser.loadStart("exePowerUp", "PowerUp", post, postPowerUp_CallBack, false, false);
	}

	public void postPowerUp_CallBack(DBResult res)
	{
		// The reply must nest PowerUpData under result, and each getValue below is given the old
		// detail's value as its default.
		DBResult cat = res.getNestResult("result").getNestResult("PowerUpData");
		LoadDataBase<UserCatDeckData>.Instance.dbDataCatPowerUp = cat;

		catUpdateData = new CardDetailData {
			cat_lv = cat.getValue<string>("cat_lv", catDetailData.cat_lv),
			cat_max_lv = cat.getValue<string>("cat_max_lv", catDetailData.cat_max_lv),
			cat_max_hp = cat.getValue<string>("cat_max_hp", catDetailData.cat_max_hp),
			cat_atk = cat.getValue<string>("cat_atk", catDetailData.cat_atk),
			cat_speed = cat.getValue<string>("cat_speed", catDetailData.cat_speed),
		};
		int startExp = expPercent(int.Parse(catDetailData.cat_exp), int.Parse(catDetailData.cat_start_exp), int.Parse(catDetailData.cat_next_exp));
		int endExp = expPercent(cat.getValue<int>("cat_exp", 0), cat.getValue<int>("cat_now_min_exp", 0), cat.getValue<int>("cat_now_max_exp", 0));
		// Levels gained: going from level 12 to level 15 gives 3.
		int upLv = int.Parse(catUpdateData.cat_lv) - int.Parse(catDetailData.cat_lv);

		Destroy(gameObject);
		startCallback();
		NowLoading.setVisible(false, false);

		PowerUpEffect.Instantiate(effectPrefab, catId, ITEM_IDS[itemIndex], catDetailData.chara_id, catDetailData.evo_step_num,
			catDetailData.cat_color, startExp, endExp, upLv, resultEndCallback);
	}

	// Gauge position in percent; below 100 so the effect's level count ends on upLv.
	private static int expPercent(int exp, int minExp, int maxExp)
	{
		// Example: exp 150 in a level spanning 100 to 200 gives (150-100)*100/100 = 50, while an
		// empty or reversed span gives 99.
		return maxExp > minExp ? Mathf.Clamp((exp - minExp) * 100 / (maxExp - minExp), 0, 99) : 99;
	}
}
