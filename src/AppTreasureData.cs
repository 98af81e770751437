/*
 * Game-side entry point to TreasureData logging: Initialize builds the wrapped SDK instance once,
 * SendLogData logs one row into the given table of the game's database and uploads it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppTreasureData {
	private const string TREASURE_DATA_API_KEY = "YOUR_TREASURE_DATA_API_KEY";

	private const string TREASURE_DATA_DATABASE = "YOUR_TREASURE_DATA_DATABASE";

	public static void Initialize(){
		TreasureDataManager.Instance.Initialize(TREASURE_DATA_API_KEY, null, null);
	}

	public static void SendLogData(string table, Dictionary<string, object> data, OnSuccess onSuccess, OnError onError){
		TreasureDataManager.Instance.SendLogData(TREASURE_DATA_DATABASE, table, data, onSuccess, onError);
	}
}
