/*
 * Builds the mission list from the mission response already held in MissionData. Each entry
 * becomes a MissionPrefab row in the scroll view, and the row's button is wired back to onCollect
 * or onSceneTransition. Collecting calls the "collect" API. Either result dialog's OK then calls
 * reload, which fetches "clientGetAll" and rebuilds the list through the same reloadCallback. The
 * handlers identify the pressed row through MissionPrefab.current, which the row sets only while
 * the handler runs, so they must read it before returning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ミッションのメインシーンクラス
/// </summary>
public class MissionMain : MonoBehaviour
{
	public GameObject confirmPopupPrefab;
	public GameObject jobPrefabPrototype;
	public ScrollViewWithButton scrollView;

	// チュートリアルプレハブ
	public GameObject tutorialPrefab;
	
	void Start()
	{
		this.transform.parent = GameObject.Find("Panel").transform;
		
		// 遷移前のミッション画面の親オブジェクト(UI1)を削除する
		Destroy(GameObject.Find("UI1"));
		
		// ミッション画面は取得したデータの見せ方が変わるだけなので、取得は行わない
		// 取得した値をもとに表示を更新する
		this.reloadCallback(MissionData.Instance.missionRes);

		// チュートリアル
		if (Tutorial.getEnable(TutorialState.DAIRY_MISSION)) {
			// The tutorial appears only while getEnable reports it. Its completion callback writes
			// 1 under that tutorial's PlayerPrefs key and saves at once, so the value is written
			// to storage right away.
			Tutorial.Instantiate (tutorialPrefab,
				TutorialState.DAIRY_MISSION,
			    () => {
					PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.DAIRY_MISSION), 1);
					PlayerPrefs.Save();
				},
			     TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);
		}
	}

	/// <summary>
	/// ミッション画面を再度取得
	/// </summary>
    void reload()
	{
		// The overlay stays up until reloadCallback hides it when the response arrives.
		NowLoading.setVisible(true);
		
		// パラメータを設定する
		Hashtable param = new Hashtable {
			{"uniqueID", SceneBase.UUID}
		};
		
		SceneBase.dbAccesser.loadStart("clientGetAll", "Mission", param, reloadCallback);
	}
	
	/// <summary>
	/// ミッションデータを取り出した後に表示を作成する
	/// </summary>
	/// <param name="result">DBResult結果</param>
	void reloadCallback(DBResult res)
	{
		NowLoading.setVisible(false);
		
		List<MissionPrefabData> jobDataList = new List<MissionPrefabData>();

		// The response must hold a list of string-keyed dictionaries under "result"; any other
		// shape makes the cast throw.
		List<object> missionList = (List<object>) res["result"];
		
		foreach (object data in missionList) {
			MissionPrefabData mpd = new MissionPrefabData();
			Dictionary<string, object> dict = (Dictionary<string, object>)data;
			mpd.missionId = Convert.ToInt32(dict["mission_id"]);
			mpd.goalByCount = Convert.ToBoolean(dict["goalByCount"]);
			mpd.countFinished = Convert.ToInt32(dict["clear_value"]);
			mpd.countNeed = Convert.ToInt32(dict["mission_value_1"]);
			// A true isNew overrides the server status with NEW. Otherwise mission_status is
			// parsed by name or number, and an unknown value makes Enum.Parse throw.
			mpd.status = Convert.ToBoolean(dict["isNew"])
                    ? MissionStatus.NEW : (MissionStatus)Enum.Parse(typeof(MissionStatus), dict["mission_status"].ToString());
			mpd.missionType = (MissionType)Enum.Parse(typeof(MissionType), dict["mission_type"].ToString());
			mpd.description = Convert.ToString(dict["mission_description"]);
			mpd.itemType = Convert.ToInt32(dict["mission_reward_type"]);
			mpd.itemId = Convert.ToInt32(dict["mission_reward_id"]);
			mpd.numItem = Convert.ToInt32(dict["mission_reward_num"]);
			jobDataList.Add(mpd);
		}
		
		// Select is lazy, so rows are instantiated only when setGameObjects enumerates them, which
		// happens after the old rows have been destroyed.
		var go = jobDataList.Select(data =>
		{
			GameObject job = (GameObject)Instantiate(jobPrefabPrototype);
			// The JobData setter refreshes the row's labels and sprites immediately.
			job.GetComponent<MissionPrefab>().JobData = data;
			job.GetComponent<MissionPrefab>().onCollect = onCollect;
			job.GetComponent<MissionPrefab>().onSceneTransition = onSceneTransition;
			return job;
		});
		
		int count = jobDataList.Count;
		scrollView.setGameObjects(go);
	}

	/// <summary>
	/// 報酬を受け取る
	/// </summary>
	public void onCollect()
	{
		MissionPrefabData jobData = MissionPrefab.current.JobData;
		
		Debug.Log(jobData.missionId);
		// Only FINISH missions can be collected; any other status logs a warning and sends no
		// request.
		if (jobData.status != MissionStatus.FINISH) {
			Debug.LogWarning("受け取れないミッション。コードのロジックが正しくないかも。");
			return;
		}
		
		NowLoading.setVisible(true);
		
		Hashtable param = new Hashtable {
			{ "uniqueID", SceneBase.UUID },
			{ "missionID", jobData.missionId }
		};
		
		SceneBase.dbAccesser.loadStart("collect", "Mission", param, delegate(DBResult res) {
			NowLoading.setVisible(false);
			
			// A missing success value counts as false, so the dialog shows the server's msg
			// instead, or null if msg is absent too.
			bool success = res.getNestResult("result").getValue("success", false);
			if (success) {

				// ミニジングル
				UtilSound.playVolumeSE (SEConst.SE_MINI_FANFARE);

				// Passing reload as the OK callback refreshes the list after the player dismisses
				// either dialog.
				DialogPopup.popup(confirmPopupPrefab,
			                  "ごほうびをもらったにゃ！",
			                  null,
			                  reload,
			                  null,
			                  DialogPopup.Type.OK);
			} else {
				string msg = res.getNestResult("result").getValue("msg", (string)null);
				DialogPopup.popup(confirmPopupPrefab,
				                  msg,
				                  null,
				                  reload,
				                  null,
				                  DialogPopup.Type.OK);
			}
		}, false, false);
	}

	/// <summary>
	/// 任務達成へ
	/// </summary>
	public void onSceneTransition()
	{
		MissionPrefabData jobData = MissionPrefab.current.JobData;
		// Mission types other than SLASH, RESCUE and NADE open no dialog.
		if (jobData.missionType == MissionType.SLASH || jobData.missionType == MissionType.RESCUE) {
			DialogPopup.popup(confirmPopupPrefab,
			                  "ストーリーでバトルするかにゃ？",
			                  null,
			                  toStory,
			                  null,
			                  DialogPopup.Type.IIE_HAI);
		} else if (jobData.missionType == MissionType.NADE) {
			DialogPopup.popup(confirmPopupPrefab,
			                  "ホームでなでるかにゃ？",
			                  null,
			                  toHome,
			                  null,
			                  DialogPopup.Type.IIE_HAI);
		}
	}

	/// <summary>
	/// ホーム画面へ
	/// </summary>
	public void toHome()
	{
		LoadDataBase<HomeData>.Instance.homeInit();
	}

	/// <summary>
	/// ストーリ画面へ
	/// </summary>
	public void toStory()
	{
		HomeMain home = new HomeMain();
		// room_max falls back to 0 when the user data lacks it.
		LoadDataBase<StoryData>.Instance.StoryInit(home.partyNo, LoadDataBase<UserData>.Instance.userData.getValue<int>("room_max", 0));
	}
}
