/*
 * Holds one gift entry parsed by GiftMain. getSprite asks Util for the small "s" reward sprite by
 * numeric gift type and id.
 */
using System;
using UnityEngine;

public class GiftData {
	public int user_gift_id;
	public GiftType gift_type;
	public int gift_id;
    public string gift_name;
    public int gift_num;
    public string gift_text;

	public GiftData ()
	{
	}

	/// <summary>
	/// These numbers are parsed from "gift_type" and passed to Util.getRewardSprite, so they must
	/// match the server's values.
	/// </summary>
	public enum GiftType : int {
		CAT = 1,
		BELL = 2,
		BELL_GOLD = 3,
		FISH = 4,
		CAN = 5,
		ITEM = 6,
	}

	public void getSprite (Action<Sprite> func) {
		Util.getRewardSprite(func, (int)gift_type, gift_id, "s");
	}

}
