/*
 * Turns a server result into cat profiles, a list of their cat IDs, a comic count and a list of
 * tip strings, which the loading overlay later reads to pick what to show.
 */
using UnityEngine;
using System.Collections.Generic;

public class DB_LOADING_DATA : DataStore
{
	public int			cat_id;
	public string		cat_name;
	public string		cat_detail;
	
	public override void storeValue(Dictionary<string, object> data)
	{
		cat_id			= DataStore.ToInt(data["cat_id"]);
		cat_name		= data["cat_name"].ToString();
		cat_detail		= data["cat_detail"].ToString();
	}
}

public class LoadingData : LoadDataBase<LoadingData>
{
	public Dictionary<int, DB_LOADING_DATA> catDetailData;
	
	public List<int> 					catIDList;
	public int							comicNum;
	public List<string>					tipsData;
	
	public void initLoadingData(DBResult res)
	{
		catDetailData	= Util.fixParseTable<DB_LOADING_DATA> (res["loadingDetail"], string.Empty);
		
		catIDList = new List<int>();
		foreach(var item in catDetailData)
		{
			catIDList.Add(item.Value.cat_id);
		}
		
		// NowLoading.setVisible picks no new content while this is 0, and otherwise draws a comic
		// number from 1 to comicNum.
		comicNum = res.getValue("loadingComicNum", 1);
		
		tipsData = new List<string>();
		// The cast throws if loadingTips does not hold a List<object>.
		List<object> l = (List<object>)res["loadingTips"];
		foreach(object obj in l)
		{
			tipsData.Add(obj.ToString());
		}
	}
}
