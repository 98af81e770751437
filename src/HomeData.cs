/*
 * Requests the home-screen payload from the server through the "init"/"Home" call and spreads the
 * reply across shared game state. homeInit sends the request and gotoHome handles the reply: it
 * stores user, deck, camera and event data, then queues sprite preloads and a final scene change
 * to "home" on a TaskAsset. homeReload uses the same call, but its reply goes to reload, which
 * refreshes a smaller set of fields in place and asks the live HomeMain object to redraw. Each
 * Setup helper rebuilds one list or record on LoadDataBase<HomeData>.Instance, so repeated loads
 * replace data instead of appending to it.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class HomeData : LoadDataBase<HomeData> {
	/// <summary>
	/// Background IDs indexed by room slot. gotoHome reads the first room_max entries, so room_max
	/// must not exceed 4.
	/// </summary>
	private int[] idList = new int[] {1, 2, 3, 4};
	public List<object> eventBinary;
	public List<EventData> eventData = new List<EventData>();
	public List<CameraBannerData> cameraBannerDataList = new List<CameraBannerData>();
	public List<FishDeleteWarningData> fishDeleteWarningData = new List<FishDeleteWarningData>();
	public List<InfoNoData> infoNoDataList = new List<InfoNoData>();
	public RaidData raidData = new RaidData();
	public NekojarasiData dbNekojarasiData;
	public DB_VOTE_TIME_DATA dbVoteTimeData;
	public MilkData dbMilkData;
	/// <summary>
	/// Read from selfCameraGachaNum and selfCameraGachaMax, with 0 as the fallback. Only gotoHome
	/// sets them; reload does not.
	/// </summary>
	public int SelfCameraGachaNum, SelfCameraGachaMax;

	public bool isOnceDaily;

	public List<string> birthDayCatName,birthDayCatID;

	public HomeData(){
	}

	/*
	 * Home情報をさせます
	 */
	public void homeInit() {
		// Zeroes the battle start counter on the BattleData singleton before the home request is
		// sent.
		LoadDataBase<BattleData>.Instance.battleStartCnt = 0;
		NowLoading.setVisible(true, true);
		NowLoading.fadeIn();
		// The request carries the device UUID and the local clock in 24-hour form, so 2:05:09 PM
		// is sent as 14:05:09.
		var sendData = new Hashtable() { {"uniqueID", SceneBase.UUID}, {"nowTime", System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")} };
		SceneBase.dbAccesser.loadStart("init", "Home", sendData, gotoHome, true);
	}

	/*
	 * Homeに遷移します
	 */
	public void gotoHome(DBResult res) {
		// All fields sit under the reply's "result" node. The user record is stored first because
		// SceneBase.userID, set from it, is what SetupRaidData compares raid owners against.
		DBResult result = res.getNestResult("result");
		this.isOnceDaily = result.getValue<bool>("loginBonus", false);
		LoadDataBase<UserData>.Instance.userData = result.getNestResult("UserData");
		SceneBase.userID = LoadDataBase<UserData>.Instance.userData.getValue<int>("user_id", 0);
		DBResult userCatDeckData = result.getNestResult("UserCatData");
		LoadDataBase<UserCatDeckData>.Instance.deckData = userCatDeckData;
		CameraMain.CAMERA_NOTICE_1 = result.getValue<string>("camera_notice_1", null);
		CameraMain.CAMERA_NOTICE_2 = result.getValue<string>("camera_notice_2", null);
		CameraMain.CAMERA_NOTICE_3 = result.getValue<string>("camera_notice_3", null);
		CameraMain.CAMERA_NOTICE_4 = result.getValue<string>("camera_notice_4", null);
		CameraMain.CAMERA_NOTICE_5 = result.getValue<string>("camera_notice_5", null);
		CameraMain.CAMERA_NOTICE_100 = result.getValue<string>("camera_notice_100", null);
		this.SelfCameraGachaNum = result.getValue<int>("selfCameraGachaNum", 0);
		this.SelfCameraGachaMax = result.getValue<int>("selfCameraGachaMax", 0);

		string strBirthDayCatName = result.getValue<string>("birthDayCatName", null);
		string strBirthDayCatID = result.getValue<string>("birthDayCatID", null);
		// A missing string gives an empty list. Otherwise each comma-separated part becomes one
		// entry, so "A,B" gives two entries and an empty string gives one empty entry.
		this.birthDayCatName = strBirthDayCatName != null ? strBirthDayCatName.Split(',').ToList<string>() : new List<string>();
		this.birthDayCatID = strBirthDayCatID != null ? strBirthDayCatID.Split(',').ToList<string>() : new List<string>();

		// For the list sections, a missing or mistyped value becomes null through the as cast, and
		// the helper then leaves an empty list.
		SetupEventBanner(result["EventDataAll"] as List<object>);
		SetupCameraBanner(result["CameraBannerData"] as List<object>);
		SetupFishDeleteWarning(result.getNestResult("FishDeleteWarningData"));
		SetupInfoNoDataList(result["InfoNoData"] as List<object>);
		SetupRaidData(result);//レイドデータ
		SetupNekojarasiData(result.getNestResult("Nekojarasi"));
		SetupVoteTimeData(result["VoteTimeData"]);
		SetupMilkData(result.getNestResult("milkData"));

		LoadDataBase<AdvertisementData>.Instance.UpdateAdvertisementData(result["UserAdvertisementData"]);

		// Preloads the sprites the home scene needs. Each queued delegate starts one load and
		// calls task.delete() from that load's callback.
		TaskAsset task = new TaskAsset();
		for(int i = 0; i < HomeMain.PARTY_MAX; i++) {
			// Decks are keyed deckNo1 up to deckNo{PARTY_MAX}. A deck that does not come back as a
			// string-keyed dictionary is skipped.
			IDictionary<string, object> infoDict = LoadDataBase<UserCatDeckData>.Instance.deckData["deckNo" + (i + 1)] as IDictionary<string, object>;
			if(infoDict != null) {
				// Slots are read as deckOrder1 through deckOrder{Count}, so a deck must use
				// exactly those contiguous keys. A deck with three entries reads deckOrder1,
				// deckOrder2 and deckOrder3.
				for(int j = 0; j < infoDict.Count; j++) {
					UnityEngine.Debug.Log(infoDict["deckOrder" + (j + 1)] as IDictionary<string, object>);
					// catRes is declared inside the loop, so each queued delegate captures its own
					// cat and not the last one.
					var catRes = new DBResult(infoDict["deckOrder" + (j + 1)] as IDictionary<string, object>, string.Empty, string.Empty, null);
					task.add(delegate {
						Util.getBaseCatSprite(catRes.getValue<int>("cat_id", 0), catRes.getValue<int>("cat_color", 0), delegate (UnityEngine.Sprite[] obj) {
							task.delete();
						});
					});

					// Accessory sprites, in the "m" variant, are preloaded only for the first
					// deck.
					if(i == 0) {
						var accessoryList = catRes["accessory"] as List<object>;
						if(accessoryList != null) {
							foreach (Dictionary<string, object> data in accessoryList) {
								task.add(delegate {
									int accessoryID = int.Parse(data["accessory_id"].ToString());
									Util.getAccessorySprite(accessoryID, delegate(UnityEngine.Sprite obj) {
										task.delete();
									},"m");
								});
							}
						}
					}
				}
			}
		}

		// One background per room: a room_max of 3 queues IDs 1, 2 and 3 from idList.
		int count = LoadDataBase<UserData>.Instance.userData.getValue<int>("room_max", 0);
		for (int i = 0; i < count; i++) {
			var id = idList[i];
			task.add(delegate {
				Util.getHomeBgSprite(id, delegate(UnityEngine.Sprite obj) {
					task.delete();
				});
			});
		}
		// Added after all the preloads, so the move to the home scene is the last task queued.
		task.add(delegate {
			SceneBase.moveScene("home");
			task.delete();
		});
		NowLoading.setVisible(true, true);
		task.exec();
	}

	/// <summary>
	/// Refreshes home data without leaving the scene. Unlike homeInit, it sends no time and does
	/// not reset the battle counter.
	/// </summary>
	public void homeReload() {
		NowLoading.setVisible(true, false);
		NowLoading.fadeIn();
		Hashtable sendData = new Hashtable() { { "uniqueID", SceneBase.UUID }, };
		SceneBase.dbAccesser.loadStart("init", "Home", sendData, reload, true);
	}

	/// <summary>
	/// Repeats the first part of gotoHome but skips the login bonus, gacha counts, birthdays,
	/// Nekojarasi, vote time, advertisement data and sprite preloading, so those are not refreshed
	/// here.
	/// </summary>
	private void reload(DBResult res) {
		DBResult result = res.getNestResult("result");
		LoadDataBase<UserData>.Instance.userData = result.getNestResult("UserData");
		SceneBase.userID = LoadDataBase<UserData>.Instance.userData.getValue<int>("user_id", 0);
		DBResult userCatDeckData = result.getNestResult("UserCatData");
		LoadDataBase<UserCatDeckData>.Instance.deckData = userCatDeckData;

		CameraMain.CAMERA_NOTICE_1 = result.getValue<string>("camera_notice_1", null);
		CameraMain.CAMERA_NOTICE_2 = result.getValue<string>("camera_notice_2", null);
		CameraMain.CAMERA_NOTICE_3 = result.getValue<string>("camera_notice_3", null);
		CameraMain.CAMERA_NOTICE_4 = result.getValue<string>("camera_notice_4", null);
		CameraMain.CAMERA_NOTICE_5 = result.getValue<string>("camera_notice_5", null);
		CameraMain.CAMERA_NOTICE_100 = result.getValue<string>("camera_notice_100", null);
		
		SetupEventBanner(result["EventDataAll"] as List<object>);
		SetupCameraBanner(result["CameraBannerData"] as List<object>);
		SetupFishDeleteWarning(result.getNestResult("FishDeleteWarningData"));
		SetupInfoNoDataList(result["InfoNoData"] as List<object>);//インフォNOデータを作成します

		SetupRaidData(result);//レイドデータ
		SetupMilkData(result.getNestResult("milkData"));

		NowLoading.fadeOut();
		NowLoading.setVisible(false, false);

		// HomeMain is looked up by object name. If no object named homeMain exists, the data is
		// still updated but nothing is redrawn.
		var homeMain = UnityEngine.GameObject.Find("homeMain");
		if(homeMain != null) {
			homeMain.GetComponent<HomeMain>().updatePlayerData();
		}
	}

	/// <summary>
	/// Rebuilds eventData from scratch, so a reload never duplicates banners. Every element must be
	/// a string-keyed dictionary with all six fields, and destination_type must parse as an
	/// integer, or the call throws.
	/// </summary>
	private void SetupEventBanner(List<object> resultEventData) {
		LoadDataBase<HomeData>.Instance.eventBinary = resultEventData;
		LoadDataBase<HomeData>.Instance.eventData = new List<EventData>();
		if(LoadDataBase<HomeData>.Instance.eventBinary != null) {
			foreach (Dictionary<string, object> data in LoadDataBase<HomeData>.Instance.eventBinary) {
				EventData addData = new EventData(data["banner_url"].ToString(),
												 int.Parse(data["destination_type"].ToString()),
												 data["destination_value1"].ToString(),
												 data["destination_value2"].ToString(),
												 data["event_start_time"].ToString(),
												 data["event_end_time"].ToString());
				LoadDataBase<HomeData>.Instance.eventData.Add(addData);
			}
		}
	}

	private void SetupCameraBanner(List<object> resultCameraBannerData) {
		LoadDataBase<HomeData>.Instance.cameraBannerDataList = new List<CameraBannerData>();
		if (resultCameraBannerData != null) {
			foreach (Dictionary<string, object> data in resultCameraBannerData) {
				CameraBannerData addData = new CameraBannerData(data["banner_url"].ToString(), data["destination_url"].ToString());
				LoadDataBase<HomeData>.Instance.cameraBannerDataList.Add(addData);
			}
		}

		UnityEngine.Debug.Log("resultCameraBannerData = " + resultCameraBannerData);
	}

	/// <summary>
	/// For each key, the first three characters are dropped and the rest is parsed as the entry's
	/// first argument. The key's integer value, defaulting to 0, is the second argument. A key
	/// whose remainder is not numeric throws.
	/// </summary>
	private void SetupFishDeleteWarning(DBResult resultFishDeleteWarningData) {
		LoadDataBase<HomeData>.Instance.fishDeleteWarningData = new List<FishDeleteWarningData>();
		if (resultFishDeleteWarningData != null) {
			foreach (var i in resultFishDeleteWarningData.keys) {
				FishDeleteWarningData addData = new FishDeleteWarningData(int.Parse(i.Remove(0, 3)), resultFishDeleteWarningData.getValue<int>(i, 0));
				LoadDataBase<HomeData>.Instance.fishDeleteWarningData.Add(addData);
			}
		}
	}

	/// <summary>
	/// Replaces infoNoDataList with one entry per element, with info_id and info_no both parsed as
	/// integers.
	/// </summary>
	private void SetupInfoNoDataList(List<object> resultInfoNoData) {
		LoadDataBase<HomeData>.Instance.infoNoDataList = new List<InfoNoData>();
		if (resultInfoNoData != null) {
			foreach (Dictionary<string, object> data in resultInfoNoData) {
				InfoNoData addData = new InfoNoData(int.Parse(data["info_id"].ToString()), int.Parse(data["info_no"].ToString()));
				LoadDataBase<HomeData>.Instance.infoNoDataList.Add(addData);
			}
		}
	}

	/// <summary>
	/// Raid state is refreshed only when UserRaidNPData is present. Otherwise userRaidNPData
	/// becomes null and every other raid field keeps its previous value.
	/// </summary>
	private void SetupRaidData(DBResult result) {
		DBResult userRaidNPData = result.getNestResult("UserRaidNPData");
		var userRaidAppearData = result["UserRaidAppearData"] as List<object>;
		var raidRewardData = result["RaidRewardData"] as List<object>;
		var userRaidDamageData = result["UserRaidDamageData"] as List<object>;

		{//UserRaidNPDataを作ります
			LoadDataBase<HomeData>.Instance.raidData.userRaidNPData = null;
			if (userRaidNPData != null) {
				UserRaidNPData addData = new UserRaidNPData(userRaidNPData.getValue<int>("area_id", 0), userRaidNPData.getValue<int>("nikukyu_point", 0), userRaidNPData.getValue<int>("use_left_time", 0));
				LoadDataBase<HomeData>.Instance.raidData.userRaidNPData = addData;

				LoadDataBase<HomeData>.Instance.raidData.userRaidLv = result.getValue<int>("now_raid_lv", 0);

				LoadDataBase<HomeData>.Instance.raidData.isUserRaidWin = false;

				//レイド情報を作ります
				LoadDataBase<HomeData>.Instance.raidData.userRaidAppearDataList = new List<UserRaidAppearData>();
				if (userRaidAppearData != null) {
					RaidDiscoverState raidDiscoverState = RaidDiscoverState.NONE;//レイドの出現状況
					// A raid counts as live while both appear_left_time and left_hp are above 0.
					// The player's own live raid sets USER and keeps it. A friend's live raid sets
					// FRIEND only while USER is not set, so friend-then-own ends as USER and
					// own-then-friend also stays USER.
					foreach (Dictionary<string, object> data in userRaidAppearData) {
						UserRaidAppearData dataTmp = new UserRaidAppearData(int.Parse(data["user_id"].ToString()), int.Parse(data["area_id"].ToString()), data["raid_name"].ToString(), int.Parse(data["raid_lv"].ToString()), int.Parse(data["max_hp"].ToString()), int.Parse(data["left_hp"].ToString()), int.Parse(data["appear_left_time"].ToString()), data["discover_name"].ToString());
						LoadDataBase<HomeData>.Instance.raidData.userRaidAppearDataList.Add(dataTmp);

						if (dataTmp.user_id == SceneBase.userID) {//自分のレイド

							//まだ倒してないレイドを発見した
							if (dataTmp.appear_left_time > 0 && dataTmp.left_hp > 0) {
								raidDiscoverState = RaidDiscoverState.USER;//自分のレイド発見
							}

							// Any own raid with left_hp exactly 0 marks a win, whatever its
							// appear_left_time.
							if (dataTmp.left_hp == 0) {
								LoadDataBase<HomeData>.Instance.raidData.isUserRaidWin = true;
							}
						} else {

							//友達のレイド発見だが、自分のレイドではまだ倒してない場合は、友達のレイドを優先的に表示
							if (raidDiscoverState != RaidDiscoverState.USER) {
								if (dataTmp.appear_left_time > 0 && dataTmp.left_hp > 0) {
									raidDiscoverState = RaidDiscoverState.FRIEND;//友達のレイド発見
								}
							}
						}
					}
					// Written only when the appear list is present; without it, the previous state
					// stays.
					LoadDataBase<HomeData>.Instance.raidData.raidDiscoverState = raidDiscoverState;
				}

				//ダメージログを保存しておきます
				LoadDataBase<HomeData>.Instance.raidData.userRaidDamageDataList = new List<UserRaidDamageData>();
				if (userRaidDamageData != null) {
					// Damage logs arrive as a list of lists and are flattened, in order, into one
					// list. Null inner lists are skipped.
					foreach (List<object> los in userRaidDamageData) {
						if (los != null) {
							foreach (Dictionary<string, object> data in los) {
								UserRaidDamageData safeData = new UserRaidDamageData(int.Parse(data["user_id"].ToString()), data["user_name"].ToString(), int.Parse(data["damage"].ToString()));
								LoadDataBase<HomeData>.Instance.raidData.userRaidDamageDataList.Add(safeData);
							}
						}
					}
				}

				//報酬表を作ります
				LoadDataBase<HomeData>.Instance.raidData.raidRewardDataList = new List<RaidRewardData>();
				if (raidRewardData != null) {
					foreach (Dictionary<string, object> data in raidRewardData) {
						RaidRewardData safeData = new RaidRewardData(int.Parse(data["area_id"].ToString()),
																	 int.Parse(data["raid_lv"].ToString()),
																	 int.Parse(data["reward_type"].ToString()),
																	 int.Parse(data["reward_id"].ToString()),
																	 int.Parse(data["reward_num"].ToString()),
																	 data["reward_name"].ToString());
						LoadDataBase<HomeData>.Instance.raidData.raidRewardDataList.Add(safeData);
					}
				}

				// These four values fall back to false or 0 when absent.
				LoadDataBase<HomeData>.Instance.raidData.isRaidPopAnimation = result.getValue<bool>("IsRaidPopAnimation", false);
				LoadDataBase<HomeData>.Instance.raidData.minRaidBattleCount = result.getValue<int>("MinRaidBattleCount", 0);
				LoadDataBase<HomeData>.Instance.raidData.maxRaidBattleCount = result.getValue<int>("MaxRaidBattleCount", 0);
				LoadDataBase<HomeData>.Instance.raidData.userRaidStatus = result.getValue<int>("UserRaidStatus", 0);
			}
		}
	}

	/// <summary>
	/// Clears the record when the section is missing. Otherwise all seven keys must exist and the
	/// four numeric ones must parse as integers.
	/// </summary>
	public void SetupNekojarasiData(DBResult resultNekojarasiData) {
		if (resultNekojarasiData == null) {
			LoadDataBase<HomeData>.Instance.dbNekojarasiData = null;
			return;
		}
		LoadDataBase<HomeData>.Instance.dbNekojarasiData = new NekojarasiData(
			int.Parse(resultNekojarasiData["usingItem"].ToString()),
			int.Parse(resultNekojarasiData["endSec"].ToString()),
			int.Parse(resultNekojarasiData["waitSec"].ToString()),
			int.Parse(resultNekojarasiData["mofumofuNum"].ToString()),
			resultNekojarasiData["normalMsg"].ToString(),
			resultNekojarasiData["mofumofuMsg"].ToString(),
			resultNekojarasiData["exchangeMsg"].ToString()
		);
	}

	/// <summary>
	/// Passes the raw reply value on unparsed; only null clears the record.
	/// </summary>
	public void SetupVoteTimeData(object resultVoteTimeData) {
		if (resultVoteTimeData == null) {
			LoadDataBase<HomeData>.Instance.dbVoteTimeData = null;
			return;
		}
		LoadDataBase<HomeData>.Instance.dbVoteTimeData = new DB_VOTE_TIME_DATA(resultVoteTimeData);
	}

	/// <summary>
	/// Unlike the Nekojarasi parser, missing keys here fall back to 0 or null and do not throw.
	/// </summary>
	public void SetupMilkData(DBResult resultMilkData) {
		if (resultMilkData == null) {
			LoadDataBase<HomeData>.Instance.dbMilkData = null;
			return;
		}
		LoadDataBase<HomeData>.Instance.dbMilkData = new MilkData (
			resultMilkData.getValue<int>("item_num" ,0),
			resultMilkData.getValue<string>("item_name",null),
			resultMilkData.getValue<string>("pre_text",null)
		);
	}
}
