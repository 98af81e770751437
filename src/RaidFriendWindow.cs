/*
 * Lists friends as helper choices for a raid and opens the member window for the chosen one,
 * passing along the cost and enemy data given to Init. Init builds the rows inactive and pairs
 * each friend with its leader-skill record. Update later reparents the scroll window and lays the
 * rows out. With no friends, Init opens the member window at once with null friend data, and
 * closing that window then closes and destroys this one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RaidFriendWindow : MonoBehaviour
{
	public ScrollGameObjectWindow scrollGameObjectWindow;
	public GameObject raidFriendWindowItemPrefab;
	public GameObject raidMemberWindowPrefab;

	/// <summary>
	/// Kept by Init; the row callbacks use Init's captured parameters, which hold the same values.
	/// </summary>
	private UserRaidAppearData userRaidAppearData;
	private int cost;
	private List<GameObject> raidFriendWindowItemList = new List<GameObject>();

	public Action OnOpen = () => { };
	public Action OnClose = () => { };

	private void Update()
	{
		if (scrollGameObjectWindow.transform.parent != gameObject.transform && raidFriendWindowItemList.Count > 0)
		{
			Vector3 localPos = scrollGameObjectWindow.transform.localPosition;
			Vector3 localSca = scrollGameObjectWindow.transform.localScale;
			scrollGameObjectWindow.transform.parent = gameObject.transform;
			scrollGameObjectWindow.transform.localPosition = localPos;
			scrollGameObjectWindow.transform.localScale = localSca;

			for (int i = 0; i < raidFriendWindowItemList.Count; i++)
			{
				raidFriendWindowItemList[i].SetActive(true);
				// Rows are 250 units apart starting at y 300: 300, 50, -200.
				raidFriendWindowItemList[i].transform.localPosition = new Vector3(0, 300 - 250 * i, 0);
			}
		}
	}

	public void Init(int cost, UserRaidAppearData userRaidAppearData, List<storyMain.USER_FRIEND> userFriendList, List<DeckEditDB.DATA_CAT_LEADER_SKILL> dataCatLeaderSkillList)
	{
		this.userRaidAppearData = userRaidAppearData;
		this.cost = cost;

		raidFriendWindowItemList = new List<GameObject>();
		foreach (storyMain.USER_FRIEND uf in userFriendList)
		{
			GameObject obj = UnityEngine.Object.Instantiate(raidFriendWindowItemPrefab) as GameObject;
			obj.transform.parent = scrollGameObjectWindow.gameObject.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = raidFriendWindowItemPrefab.transform.localScale;

			RaidFriendWindowItem raidFriendWindowItem = obj.GetComponent<RaidFriendWindowItem>();

			DeckEditDB.DATA_CAT_LEADER_SKILL clsData = null;
			// Linear search for the first leader-skill entry whose id matches the friend's. If
			// none matches it stays null, and the null is passed on to the row.
			foreach (DeckEditDB.DATA_CAT_LEADER_SKILL cls in dataCatLeaderSkillList)
			{
				if (uf.cat_leader_skill_id == cls.cat_leader_skill_id)
				{
					clsData = cls;
					break;
				}
			}

			raidFriendWindowItem.Init(uf, clsData);
			// Assigned after the row's Init, as for the enemy rows. The click reads the row's own
			// friend and skill data.
			raidFriendWindowItem.CALLBACK_ACTION = delegate (GameObject dg)
			{
				OpenRaidMemberWindow(cost, userRaidAppearData, raidFriendWindowItem.UserFriend, raidFriendWindowItem.DataCatLeaderSkill);
			};
			obj.SetActive(false);

			raidFriendWindowItemList.Add(obj);
		}

		scrollGameObjectWindow.InitWindow(ScrollGameObjectWindow.SCROLL.VERTICAL, new Vector2(0, 0), 950, raidFriendWindowItemList.ToArray());
		scrollGameObjectWindow.TOUCH_ENABLE = true;
		scrollGameObjectWindow.PANEL.baseClipRegion = new Vector4(0, -25, 1000, 950);
		scrollGameObjectWindow.PANEL.clipSoftness = new Vector2(0, 20);
		scrollGameObjectWindow.GetComponent<UIScrollView>().ResetPosition();

		// With an empty friend list there is no row to click, so the member window opens directly
		// without a helper.
		if (raidFriendWindowItemList.Count == 0)
		{
			OpenRaidMemberWindow(cost, userRaidAppearData, null, null);
		}
	}

	public void Open()
	{
		OnOpen();
	}

	public void Close()
	{
		OnClose();
		// OnClose runs first, while the object still exists, and then the window destroys itself.
		Destroy(gameObject);
	}

	public void OpenRaidMemberWindow(int cost, UserRaidAppearData userRaidAppearData, storyMain.USER_FRIEND userFriend, DeckEditDB.DATA_CAT_LEADER_SKILL dataCatLeaderSkill)
	{
		// The same name-based guard as the other windows: an active member window blocks a second
		// one.
		if (GameObject.Find("raidMemberWindow") == null)
		{
			GameObject obj = Instantiate(raidMemberWindowPrefab) as GameObject;
			obj.name = "raidMemberWindow";
			obj.transform.parent = gameObject.transform.parent;
			obj.transform.localPosition = raidMemberWindowPrefab.transform.localPosition;
			obj.transform.localScale = raidMemberWindowPrefab.transform.localScale;

			RaidMemberWindow raidMemberWindow = obj.GetComponent<RaidMemberWindow>();
			// Init runs before the hooks are set and before Open.
			raidMemberWindow.Init(cost, userRaidAppearData, userFriend, dataCatLeaderSkill);
			raidMemberWindow.OnOpen = () =>
			{
				gameObject.SetActive(false);
			};
			raidMemberWindow.OnClose = () =>
			{
				// The window is reactivated before the empty-list check, so with no friends Close
				// runs its OnClose with the window active and then destroys it.
				gameObject.SetActive(true);
				if (raidFriendWindowItemList.Count == 0)
				{
					Close();
				}
			};
			raidMemberWindow.Open();
		}
	}
}
