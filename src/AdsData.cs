/*
 * One row of UserAdvertisementData: an ad's reward and the percent chance that its button shows.
 */
using System;
using System.Collections.Generic;

public class AdsData
{
	public int adsId;
	public int rewardType;
	public int rewardId;
	public int lotRate;

	public AdsData(object obj)
	{
		Dictionary<string, object> dict = (Dictionary<string, object>)obj;
		adsId = Convert.ToInt32(dict["ads_id"]);
		rewardType = Convert.ToInt32(dict["reward_type"]);
		rewardId = Convert.ToInt32(dict["reward_id"]);
		lotRate = Convert.ToInt32(dict["lot_rate"]);
	}

	public bool Lot()
	{
		return UnityEngine.Random.Range(0, 100) < lotRate;
	}
}
