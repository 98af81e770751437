/*
 * One row of the raid enemy list, showing an enemy's name, level, icon, HP, discoverer, a
 * countdown of its remaining appearance time and a state label. Init stores the data and fills the
 * static labels once. Update then lowers the countdown by the real UTC time elapsed and refreshes
 * the timer and state labels every frame. The userRaidAppearData getter returns a fresh copy that
 * carries the live remaining time, and RaidEnemyWindow passes that copy to the cost window.
 */
using UnityEngine;
using System;

public class RaidEnemyWindowItem : scrollButton
{
	/// <summary>
	/// Initialized when the component is created, so the first decrement in Update covers the time
	/// since then, not since Init.
	/// </summary>
	private DateTime lastTime = DateTime.UtcNow;
	private float appearLeftTime;
	private UserRaidAppearData userRaidAppear;

	public UserRaidAppearData userRaidAppearData
	{
		get
		{
			// Copies every field but replaces appear_left_time with the live countdown truncated
			// to whole seconds, so each call yields a new snapshot; with 59.8 seconds left it
			// carries 59.
			UserRaidAppearData urad = new UserRaidAppearData(userRaidAppear.user_id, userRaidAppear.area_id,
			                                                 userRaidAppear.raid_name, userRaidAppear.raid_lv,
			                                                 userRaidAppear.max_hp, userRaidAppear.left_hp,
			                                                 (int)appearLeftTime, userRaidAppear.discover_name);
			return urad;
		}
		private set
		{
			this.userRaidAppear = value;
		}
	}

	public bool IsWin
	{
		get
		{
			return userRaidAppearData.left_hp <= 0;
		}
	}

	public bool IsTimeOut
	{
		get
		{
			return appearLeftTime <= 0;
		}
	}

	protected override void Awake()
	{
		base.Awake();
	}

	public void Init(UserRaidAppearData userRaidAppearData)
	{
		this.userRaidAppearData = userRaidAppearData;

		UILabel appearNameLabel = gameObject.transform.FindChild("appearNameText").gameObject.GetComponent<UILabel>();
		appearNameLabel.text = userRaidAppearData.raid_name;

		UILabel appearLvLabel = gameObject.transform.FindChild("appearLvText").gameObject.GetComponent<UILabel>();
		appearLvLabel.text = "Lv" + userRaidAppearData.raid_lv;

		UI2DSprite appearIcon = gameObject.transform.FindChild("appearIcon").gameObject.GetComponent<UI2DSprite>();
		Util.getEventRaidIcon(userRaidAppearData.area_id, (Sprite sp) =>
		{
			appearIcon.sprite2D = sp;
		});

		UILabel hpLabel = gameObject.transform.FindChild("hpText").gameObject.GetComponent<UILabel>();
		hpLabel.text = userRaidAppearData.left_hp + "/" + userRaidAppearData.max_hp;

		UI2DSprite hpImage = gameObject.transform.FindChild("hp_for").gameObject.GetComponent<UI2DSprite>();
		// The float cast avoids integer division: 30 of 120 gives 0.25 rather than 0.
		hpImage.fillAmount = (float)userRaidAppearData.left_hp / userRaidAppearData.max_hp;

		UILabel appearFlagLabel = gameObject.transform.FindChild("findNameText").gameObject.GetComponent<UILabel>();
		appearFlagLabel.text = userRaidAppearData.discover_name;

		appearLeftTime = userRaidAppearData.appear_left_time;
		SetAppearLeftTime((int)appearLeftTime);

		// Clears any earlier callback, so an owner that wants a click action must assign
		// CALLBACK_ACTION after Init.
		CALLBACK_ACTION = delegate (GameObject obj)
		{

		};

		Debug.Log("stageID:" + userRaidAppearData.stage_id);
	}

	protected override void Update()
	{
		base.Update();

		// Once the countdown reaches zero, neither it nor lastTime advances again.
		if (appearLeftTime > 0)
		{
			appearLeftTime -= (float)(DateTime.UtcNow - lastTime).TotalSeconds;

			// The countdown is clamped to zero when it overshoots, and forced to zero when HP is
			// gone, so a defeated enemy also shows 00:00.
			if (appearLeftTime < 0 || userRaidAppearData.left_hp <= 0)
			{
				appearLeftTime = 0;
			}

			lastTime = DateTime.UtcNow;
		}
		SetAppearLeftTime((int)appearLeftTime);

		// Defeat is checked before timeout, so an enemy at zero HP shows the win state even though
		// its timer was also zeroed.
		if (userRaidAppearData.left_hp <= 0)
		{
			UILabel stateLabel = gameObject.transform.Find("stateText").GetComponent<UILabel>();
			stateLabel.text = "勝利";
			stateLabel.color = Color.red;
		}
		else if (appearLeftTime <= 0)
		{
			UILabel stateLabel = gameObject.transform.Find("stateText").GetComponent<UILabel>();
			stateLabel.text = "逃走";
			stateLabel.color = Color.blue;
		}
		else
		{
			UILabel stateLabel = gameObject.transform.Find("stateText").GetComponent<UILabel>();
			stateLabel.text = string.Empty;
		}
	}

	private void SetAppearLeftTime(int time)
	{
		UILabel labelLeftTime = gameObject.transform.FindChild("timeText").gameObject.GetComponent<UILabel>();
		// Only minutes and seconds within the hour are shown. For 3725: 3725 % 3600 = 125, 125 /
		// 60 = 2, and 3725 % 60 = 5, giving "02:05"; whole hours are dropped.
		string min = Util.fillZero(Mathf.FloorToInt((time % 3600) / 60), 2);
		string sec = Util.fillZero(time % 60, 2);
		labelLeftTime.text = min + ":" + sec;
	}
}
