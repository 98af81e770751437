/*
 * Three record classes, each built from one row of a response: a personal ranking entry, a reward
 * row bounded by lower_rank and upper_rank, and a time row with area, main cat id and start and
 * end strings. Each constructor reads a fixed set of keys from the row and converts them through
 * the inherited toInt and toString helpers.
 */
using UnityEngine;
using System.Collections.Generic;

public class DB_RANKING_PERSONAL_DATA : DATABASE
{
	public int user_id;
	public int rank;
	public int score;
	public string name;
	public int cat_id;
		
	public DB_RANKING_PERSONAL_DATA(object obj)
	{
		// The cast throws InvalidCastException unless obj is a Dictionary<string, object>, and
		// each res[...] below throws KeyNotFoundException if its key is absent; the same holds in
		// the other two constructors, so every listed key must be present in the row.
		Dictionary<string, object> res = (Dictionary<string, object>)obj;
		
		user_id = this.toInt( res["user_id"] );
		rank = this.toInt( res["rank"] );
		score = this.toInt( res["score"] );
		name = this.toString( res["name"] );
		cat_id = this.toInt( res["cat_id"] );
	}
}

public class DB_RANKING_REWARD_DATA : DATABASE
{
	public int ranking_id;
	public int lower_rank;
	public int upper_rank;
	public int cat_id;
	public int accessory_id;
	public int exp_item_num;
	public int gold_bell_num;
	public string reward_range;
	public string reward_desc;
	
	public DB_RANKING_REWARD_DATA(object obj)
	{
		Dictionary<string, object> res = (Dictionary<string, object>)obj;

		ranking_id = this.toInt( res["ranking_id"] );
		lower_rank = this.toInt( res["lower_rank"] );
		upper_rank = this.toInt( res["upper_rank"] );
		cat_id = this.toInt( res["cat_id"] );
		accessory_id = this.toInt( res["accessory_id"] );
		exp_item_num = this.toInt( res["exp_item_num"] );
		gold_bell_num = this.toInt( res["gold_bell_num"] );
		reward_range = this.toString( res["reward_range"] );
		reward_desc = this.toString( res["reward_desc"] );
	}
}

public class DB_RANKING_TIME_DATA : DATABASE
{
	public int ranking_id;
	public int area_id;
	public int main_cat_id;
	public string start_time;
	public string end_time;

	public DB_RANKING_TIME_DATA(object obj)
	{
		Dictionary<string, object> res = (Dictionary<string, object>)obj;
		
		ranking_id = this.toInt( res["ranking_id"] );
		area_id = this.toInt( res["area_id"] );
		main_cat_id = this.toInt( res["main_cat_id"] );
		start_time = this.toString( res["start_time"] );
		end_time = this.toString( res["end_time"] );
	}
}
