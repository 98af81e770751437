/*
 * Draws three test buttons that call AddEvent, UploadEvents and SendLogData on the shared
 * TreasureDataManager instance, after Start has called Initialize. Each button builds its own
 * callbacks, which only write the outcome to the debug log, and the first and third buttons also
 * pass the same category, action and value map.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasureDataManagerExample : MonoBehaviour {

	void Start () {
		TreasureDataManager.Instance.Initialize("YOUR_TREASURE_DATA_API_KEY", null, null);
	}
	
	void OnGUI () {
		// GUI.Button returns true only on the event pass that handles the click, so each press
		// makes one call.
		if (GUI.Button(new Rect(10,10,200,50), "AddEvent")) {
			string category = "nyanko_test";
			string action = "test";
			Dictionary<string, object> values = new Dictionary<string, object>();
			values["action"] = "send from treasureDataManager";
			// The map's values are typed as object, so strings and boxed ints can share it.
			values["user"] = 10;
			OnSuccess onSuccess = delegate() {
				Debug.Log("AddEvent:Success");
			};
			OnError onError = delegate(string errorCode, string errorMsg) {
				Debug.Log("AddEvent:Error_ErrorCode:" + errorCode + "_ErrorMsg:" + errorMsg);
			};
			TreasureDataManager.Instance.AddEvent(category, action, values, onSuccess, onError);
		}

		// The buttons stack 100 pixels apart, at y 10, 110 and 210.
		if (GUI.Button(new Rect(10,110,200,50), "UploadEvents")) {
			OnSuccess onSuccess = delegate() {
				Debug.Log("UploadEvents:Success");
			};
			OnError onError = delegate(string errorCode, string errorMsg) {
				Debug.Log("UploadEvents:Error_ErrorCode:" + errorCode + "_ErrorMsg:" + errorMsg);
			};
			TreasureDataManager.Instance.UploadEvents(onSuccess, onError);
		}

		if (GUI.Button(new Rect(10,210,200,50), "SendLogData")) {
			string category = "nyanko_test";
			string action = "test";
			Dictionary<string, object> values = new Dictionary<string, object>();
			values["action"] = "send from treasureDataManager";
			values["user"] = 10;
			OnSuccess onSuccess = delegate() {
				Debug.Log("SendRogData:Success");
			};
			OnError onError = delegate(string errorCode, string errorMsg) {
				Debug.Log("SendRogData:Error_ErrorCode:" + errorCode + "_ErrorMsg:" + errorMsg);
			};
			TreasureDataManager.Instance.SendLogData(category, action, values, onSuccess, onError);
		}
	}
}
