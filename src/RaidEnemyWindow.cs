/*
 * Builds the scrollable list of raid enemies from the raid data in LoadDataBase<HomeData>, fills
 * the next-reward label, and opens the reward and cost windows as siblings of itself.
 * RaidInfoPanel creates this window, passes the current nikukyu point through Init, and shows or
 * hides it through the OnOpen and OnClose hooks it assigns. Awake creates the rows inactive, and
 * Update activates and stacks them once the scroll window has to be moved back under this object.
 * Clicking a row opens the cost window with that row's live data snapshot and the most recent
 * point value given to Init.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class RaidEnemyWindow : MonoBehaviour
{
	public GameObject confirmPopupPrefab;
	public ScrollGameObjectWindow scrollGameObjectWindow;
	public GameObject raidEnemyItemPrefab;
	public GameObject raidRewardWindowPrefab;
	public GameObject raidCostWindowPrefab;

	/// <summary>
	/// Set by Init and read only when a row is clicked, so a later Init changes what the cost
	/// window receives.
	/// </summary>
	private int nikukyuPoint;
	private HomeMain homeMain;
	private RaidInfoPanel raidInfoPanel;

	/// <summary>
	/// Default no-op actions, so Open and Close can be called before an owner assigns hooks.
	/// </summary>
	public Action OnOpen = () => { };
	public Action OnClose = () => { };

	private List<GameObject> raidEnemyItemList = new List<GameObject>();


	private void Awake()
	{
		// Both lookups go by object name, so those objects must exist and be active when Awake
		// runs, which happens on instantiation and before the owner calls Init.
		homeMain = GameObject.Find("homeMain").GetComponent<HomeMain>();
		raidInfoPanel = GameObject.Find("raidInfoPanel(Clone)").GetComponent<RaidInfoPanel>();

		raidEnemyItemList = new List<GameObject>();
		foreach (UserRaidAppearData urad in LoadDataBase<HomeData>.Instance.raidData.userRaidAppearDataList)
		{
			GameObject obj = UnityEngine.Object.Instantiate(raidEnemyItemPrefab) as GameObject;
			obj.transform.parent = scrollGameObjectWindow.gameObject.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = raidEnemyItemPrefab.transform.localScale;

			RaidEnemyWindowItem raidEnemyWindowItem = obj.GetComponent<RaidEnemyWindowItem>();
			raidEnemyWindowItem.Init(urad);
			// Assigned after Init because Init replaces CALLBACK_ACTION with an empty delegate;
			// swapping the order would make clicks do nothing.
			raidEnemyWindowItem.CALLBACK_ACTION = delegate (GameObject dg)
			{
				OpenRaidCostWindow(nikukyuPoint, raidEnemyWindowItem.userRaidAppearData);
			};
			// Rows stay hidden until Update reparents the scroll window and lays them out.
			obj.SetActive(false);

			raidEnemyItemList.Add(obj);
		}

		scrollGameObjectWindow.InitWindow(ScrollGameObjectWindow.SCROLL.VERTICAL, new Vector2(0, 0), 800, raidEnemyItemList.ToArray());
		scrollGameObjectWindow.TOUCH_ENABLE = true;
		scrollGameObjectWindow.PANEL.baseClipRegion = new Vector4(0, -30, 1000, 800);
		scrollGameObjectWindow.PANEL.clipSoftness = new Vector2(0, 20);
		scrollGameObjectWindow.GetComponent<UIScrollView>().ResetPosition();

		UILabel label = gameObject.transform.FindChild("rewardLvText").GetComponent<UILabel>();
		label.text = string.Empty;


		// Takes the first reward entry in list order whose level is ahead of userRaidLv: after a
		// win it must be strictly higher, otherwise an equal level also matches. With userRaidLv 5
		// and rewards at 5 and 10, a win shows 10 and a non-win shows 5. If nothing matches, the
		// label stays empty.
		foreach (RaidRewardData rrd in LoadDataBase<HomeData>.Instance.raidData.raidRewardDataList)
		{
			if (LoadDataBase<HomeData>.Instance.raidData.isUserRaidWin)
			{
				if (rrd.raid_lv > LoadDataBase<HomeData>.Instance.raidData.userRaidLv)
				{
					label.text = "発見てきLv" + rrd.raid_lv + "で\nごほうびGET！";
					break;
				}
			}
			else
			{
				if (rrd.raid_lv >= LoadDataBase<HomeData>.Instance.raidData.userRaidLv)
				{
					label.text = "発見てきLv" + rrd.raid_lv + "で\nごほうびGET！";
					break;
				}
			}
		}

	}


	public void Init(int nikukyuPoint)
	{
		this.nikukyuPoint = nikukyuPoint;
	}

	private void Update()
	{
		// Runs only while the scroll window sits under another parent and there are rows. After
		// the reparent the condition is false, so the layout happens once per detachment. Local
		// position and scale are saved first and reapplied, so the move keeps the same local
		// values under the new parent.
		if (scrollGameObjectWindow.transform.parent != gameObject.transform && raidEnemyItemList.Count > 0)
		{
			Vector3 localPos = scrollGameObjectWindow.transform.localPosition;
			Vector3 localSca = scrollGameObjectWindow.transform.localScale;
			scrollGameObjectWindow.transform.parent = gameObject.transform;
			scrollGameObjectWindow.transform.localPosition = localPos;
			scrollGameObjectWindow.transform.localScale = localSca;

			for (int i = 0; i < raidEnemyItemList.Count; i++)
			{
				raidEnemyItemList[i].SetActive(true);
				// Rows are 350 units apart starting at y 180: row 0 at 180, row 1 at -170, row 2
				// at -520.
				raidEnemyItemList[i].transform.localPosition = new Vector3(0, 180 - 350 * i, 0);
			}
		}
	}

	public void Open()
	{
		OnOpen();
	}

	public void Close()
	{
		OnClose();
	}

	public void OpenRaidRewardWindow()
	{
		// The window name doubles as a guard; GameObject.Find only sees active objects, so a
		// second open is ignored while one is showing.
		if (GameObject.Find("raidRewardWindow") == null)
		{
			GameObject obj = Instantiate(raidRewardWindowPrefab) as GameObject;
			obj.name = "raidRewardWindow";
			// The window is made a sibling, not a child, so hiding this window in OnOpen does not
			// also hide the new one.
			obj.transform.parent = gameObject.transform.parent;
			obj.transform.localPosition = raidRewardWindowPrefab.transform.localPosition;
			obj.transform.localScale = raidRewardWindowPrefab.transform.localScale;

			RaidRewardWindow raidRewardWindow = obj.GetComponent<RaidRewardWindow>();
			raidRewardWindow.OnOpen = () =>
			{
				gameObject.SetActive(false);
			};
			raidRewardWindow.OnClose = () =>
			{
				gameObject.SetActive(true);
			};
			raidRewardWindow.Open();
		}
	}

	public void OpenRaidCostWindow(int nikukyuPoint, UserRaidAppearData userRaidAppearData)
	{
		if (GameObject.Find("raidCostWindow") == null)
		{
			GameObject obj = Instantiate(raidCostWindowPrefab) as GameObject;
			obj.name = "raidCostWindow";
			obj.transform.parent = gameObject.transform.parent;
			obj.transform.localPosition = raidCostWindowPrefab.transform.localPosition;
			obj.transform.localScale = raidCostWindowPrefab.transform.localScale;

			RaidCostWindow raidCostWindow = obj.GetComponent<RaidCostWindow>();
			raidCostWindow.OnOpen = () =>
			{
				gameObject.SetActive(false);
			};
			// Closing the cost window goes through RaidInfoPanel, which re-Inits this window with
			// the panel's current point and reactivates it. The reward window just reactivates it.
			raidCostWindow.OnClose = () =>
			{
				raidInfoPanel.OpenRaidEnemyWindow();
			};

			raidCostWindow.Init(nikukyuPoint, userRaidAppearData);
			raidCostWindow.Open();
		}
	}
}
