/*
 * Shows the raid nikukyu point count (0 to MAX_NIKUKYU_POINT) and a countdown to the next point,
 * and owns the raid enemy window. Awake loads the count and the wait from raid data, then creates
 * the enemy window hidden. Update counts the wait down each frame and adds a point when it runs
 * out, and OnApplicationPause makes up for paused time using UTC timestamps. OpenRaidEnemyWindow
 * hands the current count to the enemy window and shows it, and the cost window calls it again
 * when it closes.
 */
using UnityEngine;
using System;

public class RaidInfoPanel : MonoBehaviour
{
	private const int MAX_NIKUKYU_POINT = 3;
	/// <summary>
	/// Seconds needed per point, 1800 being 30 minutes.
	/// </summary>
	private const float MAX_NIKUKYU_HEAL_TIME = 1800f;

	public GameObject raidEnemyWindowPrefab;

	private GameObject raidEnemyWindowObj;

	/// <summary>
	/// Seconds left until the next point; it is held at MAX_NIKUKYU_HEAL_TIME while the count is at
	/// the cap.
	/// </summary>
	private float healWaitTime;
	private int currentNikukyuPoint;
	/// <summary>
	/// Stamped when the app pauses and read on resume.
	/// </summary>
	private DateTime lastTime = DateTime.UtcNow;

	private void Awake()
	{
		SetupRaidNPWindow();
		SetupRaidEnemyWindow();
	}

	private void OnApplicationPause(bool isPause)
	{
		if (!isPause)
		{
			float deltaTime = (float)(DateTime.UtcNow - lastTime).TotalSeconds;
			// Adds the time already spent in the current cycle to the paused time, then splits the
			// total into whole points and a remainder. With 600 left (1200 spent) and 2000 paused:
			// 3200 in total gives 1 point, and the new wait is 1800 - (3200 - 1800) = 400.
			float perfixHealTime = (MAX_NIKUKYU_HEAL_TIME - healWaitTime) + deltaTime;
			int deltaNikukyuPoint = (int)(perfixHealTime / MAX_NIKUKYU_HEAL_TIME);
			healWaitTime = MAX_NIKUKYU_HEAL_TIME - (perfixHealTime - MAX_NIKUKYU_HEAL_TIME * deltaNikukyuPoint);

			currentNikukyuPoint += deltaNikukyuPoint;
			// Whole points earned while paused are added even at the cap, then clamped to
			// MAX_NIKUKYU_POINT.
			if (currentNikukyuPoint > MAX_NIKUKYU_POINT) { currentNikukyuPoint = MAX_NIKUKYU_POINT; }
		}
		else
		{
			lastTime = DateTime.UtcNow;
		}
	}

	private void Update()
	{
		if (currentNikukyuPoint < MAX_NIKUKYU_POINT)
		{
			healWaitTime -= Time.deltaTime;
			// The wait goes below zero before a point is added, and the overshoot is dropped when
			// it resets to the full 1800.
			if (healWaitTime < 0)
			{
				currentNikukyuPoint++;
				healWaitTime = MAX_NIKUKYU_HEAL_TIME;
			}

			SetHealTime((int)(healWaitTime));
			SetNikukyuPoint(currentNikukyuPoint);
		}
		else
		{
			// At the cap the wait is pinned to the full period and the label shows 00:00.
			healWaitTime = MAX_NIKUKYU_HEAL_TIME;
			SetHealTime(0);
			SetNikukyuPoint(currentNikukyuPoint);
		}
	}

	public void SetNikukyuPoint(int currentNikukyuPoint)
	{
		// This method also overwrites the field, so outside callers can set the count directly.
		this.currentNikukyuPoint = currentNikukyuPoint;
		// Dot n shows when the count is at least n, so counts above 3 still show three dots.
		gameObject.transform.Find("scale/pointList/point1").gameObject.SetActive(currentNikukyuPoint > 0);
		gameObject.transform.Find("scale/pointList/point2").gameObject.SetActive(currentNikukyuPoint > 1);
		gameObject.transform.Find("scale/pointList/point3").gameObject.SetActive(currentNikukyuPoint > 2);
	}

	public void SetHealTime(int time)
	{
		UILabel labelHealTime = gameObject.transform.FindChild("scale/time").gameObject.GetComponent<UILabel>();
		// Same minutes:seconds format as the enemy rows; 1800 shows "30:00".
		string min = Util.fillZero(Mathf.FloorToInt((time % 3600) / 60), 2);
		string sec = Util.fillZero(time % 60, 2);
		labelHealTime.text = min + ":" + sec;
	}

	public void OpenRaidEnemyWindow()
	{
		RaidEnemyWindow raidEnemyWindow = raidEnemyWindowObj.GetComponent<RaidEnemyWindow>();
		// Init runs before Open, so the enemy window's click handler uses the current count.
		raidEnemyWindow.Init(currentNikukyuPoint);
		raidEnemyWindow.Open();
	}

	private void SetIcon(RaidDiscoverState raidDiscoverState)
	{
		// Any state other than USER or FRIEND hides both icons.
		gameObject.transform.FindChild("scale/findIcon/findIconForUser").gameObject.SetActive(raidDiscoverState == RaidDiscoverState.USER);
		gameObject.transform.FindChild("scale/findIcon/findIconForFriend").gameObject.SetActive(raidDiscoverState == RaidDiscoverState.FRIEND);
	}

	private void SetupRaidNPWindow()
	{
		currentNikukyuPoint = LoadDataBase<HomeData>.Instance.raidData.userRaidNPData.nikukyu_point;
		SetNikukyuPoint(currentNikukyuPoint);

		// The stored use_left_time becomes the starting wait.
		healWaitTime = LoadDataBase<HomeData>.Instance.raidData.userRaidNPData.use_left_time;
		SetHealTime((int)healWaitTime);

		SetIcon(LoadDataBase<HomeData>.Instance.raidData.raidDiscoverState);
	}

	private void SetupRaidEnemyWindow()
	{
		// Instantiating an active prefab runs the enemy window's Awake at once, and that Awake
		// looks this panel up by the name "raidInfoPanel(Clone)", so this object must have that
		// name already.
		raidEnemyWindowObj = Instantiate(raidEnemyWindowPrefab) as GameObject;
		raidEnemyWindowObj.name = "raidEnemyWindow";
		raidEnemyWindowObj.transform.parent = gameObject.transform;
		raidEnemyWindowObj.transform.localPosition = raidEnemyWindowPrefab.transform.localPosition;
		raidEnemyWindowObj.transform.localScale = raidEnemyWindowPrefab.transform.localScale;

		RaidEnemyWindow raidEnemyWindow = raidEnemyWindowObj.GetComponent<RaidEnemyWindow>();
		raidEnemyWindow.OnOpen = () =>
		{
			raidEnemyWindowObj.SetActive(true);
		};
		raidEnemyWindow.OnClose = () =>
		{
			raidEnemyWindowObj.SetActive(false);
		};

		// The window stays hidden until OpenRaidEnemyWindow shows it through its OnOpen hook.
		raidEnemyWindowObj.SetActive(false);
	}
}
