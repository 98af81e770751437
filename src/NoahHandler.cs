/*
 * Bridges the Noah ad SDK to the game as a persistent MonoBehaviour: Start sets debug output as
 * configured, connects with the static credentials and registers this handler with NoahManager,
 * and results then arrive through the interface methods. Each callback decodes its string argument
 * as a JSON object, reads a numeric result, logs it as a Noah.ResultState and branches on it. Only
 * OnConnect and OnBannerView change shared state, setting the NoahManager flags that its
 * coroutines poll. Pausing closes the banner and suspends the SDK; resuming reconnects.
 */
using System.Collections;
using UnityEngine;
using NoahUnity;
using System;

/// <summary>
/// Implements NoahHandlerInterface; its static credential fields are also read by NoahManager,
/// which reconnects with them each time a banner or offer wall is opened.
/// </summary>
public class NoahHandler : MonoBehaviour, NoahHandlerInterface
{
	// Noahライブラリにデバッグ情報を出力するか
	public static bool noahDebug = false;

	//アプリ名
	public static string app_name = String.Empty;
	//コンシューマーID
	public static string consumer_key = "YOUR_NOAH_CONSUMER_KEY";
	//シークレットID
	public static string secret_key = "YOUR_NOAH_SECRET_KEY";
	//アクションID
	public static string action_id = "YOUR_NOAH_ACTION_ID";


    public void Awake () {
		// Kept across scene loads because NoahManager holds this instance and starts its
		// coroutines on it; destroying it would stop them.
		DontDestroyOnLoad( transform.gameObject );
	}
	
	/*===============================================================
	 * 開始
	 *===============================================================*/
	// Use this for initialization
	public void Start () 
	{
		// noahDebug is read only here, so it must be set before this Start runs.
		Noah.Instance.SetDebugMode(noahDebug);
		Noah.Instance.Connect(consumer_key, secret_key, action_id);
		// NoahManager's OpenBanner, CloseBanner and OpenOffer start their coroutines on the
		// handler registered here; calling them before this line runs leaves the manager with a
		// null handler.
		NoahManager.Instance.Initialize(this);
	}
	
	/*===============================================================
	 *前後どちらからやってくるフラフラ♪
	 *===============================================================*/
	public void OnApplicationPause(bool flag) {
		// true means the app is going to the background: the banner is closed before the SDK is
		// suspended. On return the SDK resumes and reconnects with the static credentials, and
		// IsOfferClose becomes true, so code polling it sees true after the app comes back.
		if (flag) {
			Noah.Instance.CloseBanner();
			Noah.Instance.Suspend();
		} else {
			Noah.Instance.Resume ();
			Noah.Instance.Connect(consumer_key, secret_key, action_id);
			NoahManager.Instance.IsOfferClose = true;
		}
	}
	
	/*===============================================================
	 * 破壊？
	 *===============================================================*/
	public void OnDestroy() {
		Noah.Instance.Suspend ();
		Noah.Instance.Close ();
	}
	
	/* =============================================================
	 * Unityからハンドラ用の関数をコールする為のインターフェース
	 * =============================================================*/
	public void On15minutes() {
	}

	// commit完了時
	public void OnCommit(string arg) {
		// Every callback below follows this pattern: a failed decode returns silently, but a
		// missing key in a decoded object gives null and its ToString throws, and int.Parse throws
		// on a non-numeric result. The result is converted twice, once for the log line and once
		// for the switch.
		Hashtable debuginfo = NewJSON.JsonDecode(arg) as Hashtable;
		if(debuginfo == null) {
			return;
		}
		
		string result = debuginfo["result"].ToString();
		// This local action_id hides the static field of the same name for the rest of the method.
		string action_id = debuginfo["action_id"].ToString();

		Debug.Log ("nyanko_noah : OnCommit result = " + Noah.ConvertResultState(int.Parse(result)).ToString());
		Debug.Log ("nyanko_noah : OnCommit action_id = " + action_id);
		switch(Noah.ConvertResultState(int.Parse(result))) {
		case Noah.ResultState.CONNFAILED:
			break;
		case Noah.ResultState.NOAHFAILED:
			break;
		case Noah.ResultState.NOAHSUCCESS:
			break;
		case Noah.ResultState.TIMEOUT:
			break;
		}
	}

	// 接続完了時
	public void OnConnect(string arg) {
		Hashtable debuginfo = NewJSON.JsonDecode(arg) as Hashtable;
		if(debuginfo == null) {
			return;
		}
		
		string result = debuginfo["result"].ToString();
		// Set before the result is examined, so a NoahManager coroutine waiting on it resumes
		// after any outcome; that coroutine goes on to show anything only if ConnectSuccess is
		// also set below.
		NoahManager.Instance.ConnectComplete = true;
		
		Debug.Log ("nyanko_noah : OnConnect result = " + Noah.ConvertResultState(int.Parse(result)).ToString());

		switch(Noah.ConvertResultState(int.Parse(result))) {
		case Noah.ResultState.CONNFAILED:
			break;
		case Noah.ResultState.NOAHFAILED:
			break;
		case Noah.ResultState.NOAHSUCCESS:
			// Only a success sets ConnectSuccess and registers SceneBase.UUID as the SDK's GUID;
			// otherwise ConnectSuccess keeps the false the waiting coroutine gave it.
			NoahManager.Instance.ConnectSuccess = true;
			Noah.Instance.SetGUID(SceneBase.UUID);
			break;
		}
	}

	// delete処理完了時
	public void OnDelete(string arg) {
		Hashtable debuginfo = NewJSON.JsonDecode(arg) as Hashtable;
		if(debuginfo == null) {
			return;
		}
		
		string result = debuginfo["result"].ToString();
		
		Debug.Log ("nyanko_noah : OnDelete result = " + Noah.ConvertResultState(int.Parse(result)).ToString());
		
		switch(Noah.ConvertResultState(int.Parse(result))) {
		case Noah.ResultState.CONNFAILED:
			break;
		case Noah.ResultState.NOAHFAILED:
			break;
		case Noah.ResultState.NOAHSUCCESS:
			break;
		}
	}

	// getPoint完了時
	public void OnGetPoint(string arg) {
		Hashtable debuginfo = NewJSON.JsonDecode(arg) as Hashtable;
		if(debuginfo == null) {
			return;
		}
		
		string result = debuginfo["result"].ToString();
		// Also indexes point, so a response without it throws as described in OnCommit.
		string point = debuginfo["point"].ToString();

		Debug.Log ("nyanko_noah : OnGetPoint result = " + Noah.ConvertResultState(int.Parse(result)).ToString());

		switch(Noah.ConvertResultState(int.Parse(result))) {
		case Noah.ResultState.CONNFAILED:
			break;
		case Noah.ResultState.NOAHFAILED:
			break;
		case Noah.ResultState.NOAHSUCCESS:
			break;
		}
	}

	// GUIDが設定された時
	public void OnGUID(string arg) {
		Hashtable debuginfo = NewJSON.JsonDecode(arg) as Hashtable;
		if(debuginfo == null) {
			return;
		}
		
		string result = debuginfo["result"].ToString();

		Debug.Log ("nyanko_noah : OnGUID result = " + Noah.ConvertResultState(int.Parse(result)).ToString());

		switch(Noah.ConvertResultState(int.Parse(result))) {
		case Noah.ResultState.CONNFAILED:
			break;
		case Noah.ResultState.NOAHFAILED:
			break;
		case Noah.ResultState.NOAHSUCCESS:
			break;
		}
	}	

	// IAP完了時
	public void OnPurchased(string arg) {
		Hashtable debuginfo = NewJSON.JsonDecode(arg) as Hashtable;
		if(debuginfo == null) {
			return;
		}
		
		string result = debuginfo["result"].ToString();
		// Also requires a goods_count entry besides result.
		string goods_count = debuginfo["goods_count"].ToString();

		Debug.Log ("nyanko_noah : OnPurchased result = " + Noah.ConvertResultState(int.Parse(result)).ToString());

		switch(Noah.ConvertResultState(int.Parse(result))) {
		case Noah.ResultState.CONNFAILED:
			break;
		case Noah.ResultState.NOAHFAILED:
			break;
		case Noah.ResultState.NOAHSUCCESS:
			break;
		}
	}

	// usePoint完了時
	public void OnUsedPoint(string arg) {
		Hashtable debuginfo = NewJSON.JsonDecode(arg) as Hashtable;
		if(debuginfo == null) {
			return;
		}
		
		string result = debuginfo["result"].ToString();
		string point = debuginfo["point"].ToString();

		Debug.Log ("nyanko_noah : OnUsedPoint result = " + Noah.ConvertResultState(int.Parse(result)).ToString());

		// Besides the shared outcomes, this switch separates NOAHNOPOINT and NOAHPOINTLACK.
		switch(Noah.ConvertResultState(int.Parse(result))) {
		case Noah.ResultState.CONNFAILED:
			break;
		case Noah.ResultState.NOAHFAILED:
			break;
		case Noah.ResultState.NOAHSUCCESS:
			break;
		case Noah.ResultState.NOAHNOPOINT:
			break;
		case Noah.ResultState.NOAHPOINTLACK:
			break;
		}
	}

	// バナー表示完了時
	public void OnBannerView(string arg) {
		Hashtable debuginfo = NewJSON.JsonDecode(arg) as Hashtable;
		if(debuginfo == null) {
			return;
		}
		
		string result = debuginfo["result"].ToString();
		
		Debug.Log ("nyanko_noah : OnBannerView result = " + Noah.ConvertResultState(int.Parse(result)).ToString());
		// Set before branching, so NoahManager's close coroutine, which waits on this flag, is
		// released by any banner result, failures included.
		NoahManager.Instance.BannerComplete = true;
		
		switch(Noah.ConvertResultState(int.Parse(result))) {
		case Noah.ResultState.CONNFAILED:
			break;
		case Noah.ResultState.NOAHFAILED:
			break;
		case Noah.ResultState.NOAHSUCCESS:
			break;
		case Noah.ResultState.NOAHNODATA:
			
			break;
		case Noah.ResultState.NOAHMAINTENANCE:
			break;
		case Noah.ResultState.STILLVALID:
			break;
		}
	}

	// レビュー表示時
	public void OnReview(string arg) {
		Hashtable debuginfo = NewJSON.JsonDecode(arg) as Hashtable;
		if(debuginfo == null) {
			return;
		}
		
		string result = debuginfo["result"].ToString();

		Debug.Log ("nyanko_noah : OnReview result = " + Noah.ConvertResultState(int.Parse(result)).ToString());

		switch(Noah.ConvertResultState(int.Parse(result))) {
		case Noah.ResultState.CONNFAILED:
			break;
		case Noah.ResultState.NOAHFAILED:
			break;
		case Noah.ResultState.NOAHSUCCESS:
			break;
		case Noah.ResultState.NOAHNODATA:
			break;
		case Noah.ResultState.NOAHMAINTENANCE:
			break;
		}
	}

	// リワード完了時
	public void OnRewardView(string arg) {
		Hashtable debuginfo = NewJSON.JsonDecode(arg) as Hashtable;
		if(debuginfo == null) {
			return;
		}
		
		string result = debuginfo["result"].ToString();

		Debug.Log ("nyanko_noah : OnRewardView result = " + Noah.ConvertResultState(int.Parse(result)).ToString());

		switch(Noah.ConvertResultState(int.Parse(result))) {
		case Noah.ResultState.CONNFAILED:
			break;
		case Noah.ResultState.NOAHFAILED:
			break;
		case Noah.ResultState.NOAHSUCCESS:
			break;
		}
	}

	// オファーウォール表示完了時
	public void OnOffer(string arg) {
		Hashtable debuginfo = NewJSON.JsonDecode(arg) as Hashtable;
		if(debuginfo == null) {
			return;
		}
		
		string result = debuginfo["result"].ToString();

		Debug.Log ("nyanko_noah : OnOffer result = " + Noah.ConvertResultState(int.Parse(result)).ToString());

		// Only success and maintenance are listed here and in OnShop; other results pass the
		// switch untouched.
		switch(Noah.ConvertResultState(int.Parse(result))) {
		case Noah.ResultState.NOAHSUCCESS:
			break;
		case Noah.ResultState.NOAHMAINTENANCE:
			break;
		}
	}

	// サブオファーウォール表示完了時
	public void OnShop(string arg) {
		Hashtable debuginfo = NewJSON.JsonDecode(arg) as Hashtable;
		if(debuginfo == null) {
			return;
		}
		
		string result = debuginfo["result"].ToString();

		Debug.Log ("nyanko_noah : OnShop result = " + Noah.ConvertResultState(int.Parse(result)).ToString());

		switch(Noah.ConvertResultState(int.Parse(result))) {
		case Noah.ResultState.NOAHSUCCESS:
			break;
		case Noah.ResultState.NOAHMAINTENANCE:
			break;
		}
	}

	// BannerView完了時
	public void NoahBannerWallViewControllerDidFnish(string arg) {
	}
	
	// OfferView完了時
	public void NoahOfferViewControllerDidDisappear(string arg) {
	}
}
