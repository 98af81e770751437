/*
 * Window for picking the cost of joining a raid set up by a given user. Init fills in the cost
 * labels, the target item and a scroll list of that user's damage entries, and sets the help
 * button. Update keeps the scroll window parented here and greys out the cost and help buttons
 * once the target reports a win or timeout. The min and max cost buttons check nikukyuPoint: when
 * there are too few points they offer a can heal, otherwise they fetch friend data and open a
 * friend window with cost 1 or 3. Close raises OnClose and destroys the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaidCostWindow : MonoBehaviour {

	public GameObject confirmPopupPrefab;
	public GameObject raidFriendWindowPrefab;

	public ScrollGameObjectWindow scrollGameObjectWindow;

	//狩猟対象プレファブ
	public GameObject raidEnemyItemPrefab;

	//レイドダメージラベルプレファブ
	public GameObject raidDamageLabelPrefab;
		
	//プレイヤーの肉球ポイント
	private int nikukyuPoint;

	//レイド仕掛け情報
	private UserRaidAppearData userRaidAppearData;

	//レイドダメージラベルリスト
	private List<GameObject> raidDamageLabelList = new List<GameObject>();

	//ホーム画面
	private HomeMain homeMain;

	//レイドインフォパネル
	private RaidInfoPanel raidInfoPanel;

	//レイド対象ウィンドウアイテム
	private RaidEnemyWindowItem raidEnemyWindowItem;

	//開く時のイベント
	public System.Action OnOpen = () => {};

	//閉じた時のイベント
	public System.Action OnClose = () => {};
	
	//初期化
	void Awake() {

		// Both objects are found by name in the scene, so they must exist when this window wakes.
		// The info panel is looked up by its instantiated clone name.
		homeMain = GameObject.Find("homeMain").GetComponent<HomeMain>();
		raidInfoPanel = GameObject.Find("raidInfoPanel(Clone)").GetComponent<RaidInfoPanel>();
	}

	/// <summary>
	/// Must run before the first Update, which reads raidEnemyWindowItem. The stored nikukyuPoint
	/// decides whether the cost buttons open the friend window or the heal prompt.
	/// </summary>
	public void Init(int nikukyuPoint, UserRaidAppearData userRaidAppearData) {
		
		//肉球ポイント
		this.nikukyuPoint = nikukyuPoint;

		//レイド仕掛け情報
		this.userRaidAppearData = userRaidAppearData;

		//最小コスト
		transform.Find("costMin/Label").gameObject.GetComponent<UILabel>().text
			= LoadDataBase<HomeData>.Instance.raidData.minRaidBattleCount.ToString() + "カウント";

		//最大コスト
		transform.Find("costMax/Label").gameObject.GetComponent<UILabel>().text
			= LoadDataBase<HomeData>.Instance.raidData.maxRaidBattleCount.ToString() + "カウント";

		//対象情報の表示
		var instance = Instantiate(raidEnemyItemPrefab) as GameObject;
		// The parent is set before the local position and scale so those values are relative to
		// this window; the target item sits at local y 365.
		instance.transform.parent = gameObject.transform;
		instance.transform.localPosition = new Vector3(0.0f, 365.0f, 0.0f);
		instance.transform.localScale = raidEnemyItemPrefab.transform.localScale;
		raidEnemyWindowItem = instance.GetComponent<RaidEnemyWindowItem>();
		raidEnemyWindowItem.Init(userRaidAppearData);

		//レイドダメージリストの取得
		foreach (UserRaidDamageData userRaidDamageData in LoadDataBase<HomeData>.Instance.raidData.userRaidDamageDataList) {

			// Only damage entries whose user_id matches the raid's owner are listed; all others
			// are skipped.
			if(userRaidDamageData.user_id != userRaidAppearData.user_id) {
				continue;
			}

			//addしていくGameObjectの生成
			GameObject _Object = Instantiate(raidDamageLabelPrefab) as GameObject;

			//親に設定した後にLocalの座標と大きさを設定しないと変になる
			_Object.transform.parent = scrollGameObjectWindow.gameObject.transform;
			// Each label starts at the scroll window's origin with the prefab's scale.
			_Object.transform.localPosition = Vector3.zero;
			_Object.transform.localScale = raidDamageLabelPrefab.transform.localScale;

			RaidDamageLabel raidDamageLabel = _Object.GetComponent<RaidDamageLabel>();
			raidDamageLabel.Init(userRaidDamageData);

			raidDamageLabelList.Add(_Object);
			
		}
		
		//ScrollGameObjectWindowの初期化
		scrollGameObjectWindow.InitWindow (ScrollGameObjectWindow.SCROLL.VERTICAL,
		                                     new Vector2(0,0),
		                                     200,
		                                     raidDamageLabelList.ToArray () ,
		                                     false      
		                                     );
		
		// The clip region is 1000 by 200 with a 20-unit soft edge vertically, and ResetPosition
		// moves the view back to its start after the content is set.
		scrollGameObjectWindow.TOUCH_ENABLE = true;
		scrollGameObjectWindow.PANEL.baseClipRegion = new Vector4(0.0f, 0.0f, 1000.0f, 200.0f);
		scrollGameObjectWindow.PANEL.clipSoftness = new Vector2(0.0f, 20.0f);
		scrollGameObjectWindow.GetComponent<UIScrollView>().ResetPosition();

		// The help button is usable only when the raid status is 2 and the viewer is the user who
		// set this raid.
		EnableHelpButton(LoadDataBase<HomeData>.Instance.raidData.userRaidStatus == 2 && SceneBase.userID == userRaidAppearData.user_id);
	}

	// Update
	void Update() {

		//親を子に戻す
		if(scrollGameObjectWindow.transform.parent != gameObject.transform && raidDamageLabelList.Count > 0) {

			//値を保存
			Vector3 localPosition = scrollGameObjectWindow.transform.localPosition;
			// Unity keeps world position when the parent changes, so the local position and scale
			// read here are written back afterwards. This only happens once labels exist and
			// something else has taken the scroll window.
			Vector3 localScale = scrollGameObjectWindow.transform.localScale;

			//親を戻す
			scrollGameObjectWindow.transform.parent = gameObject.transform;

			//値を戻す
			scrollGameObjectWindow.transform.localPosition = localPosition;
			scrollGameObjectWindow.transform.localScale = localScale;

			// 再表示する
			for(int i = 0 ; i < raidDamageLabelList.Count ; i++) {
				raidDamageLabelList[i].SetActive(true);
				// Labels are re-enabled and stacked 65 units apart going down: index 0 at y 0,
				// index 2 at y -130.
				raidDamageLabelList[i].transform.localPosition = new Vector3(0, -65 * i, 0);
			}
			scrollGameObjectWindow.GetComponent<UIScrollView>().ResetPosition();
		}	

		// Checked every frame, so once the target is won or timed out the cost buttons and the
		// help button stay disabled.
		if(raidEnemyWindowItem.IsWin || raidEnemyWindowItem.IsTimeOut) {

			//各画像の取得
			GameObject min = gameObject.transform.Find("costMin").gameObject;
			GameObject max = gameObject.transform.Find("costMax").gameObject;
			
			//ボタンを無効化
			min.GetComponent<BoxCollider>().enabled = false;
			max.GetComponent<BoxCollider>().enabled = false;

			//色をグレーに
			min.GetComponent<UI2DSprite>().color = Color.gray;
			max.GetComponent<UI2DSprite>().color = Color.gray;

			EnableHelpButton(false);
		}
	}

	/// <summary>
	/// 開く
	/// </summary>
	public void Open() {

		OnOpen();
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close() {

		OnClose();

		// OnClose runs before the destroy, so listeners can still reach this window.
		Destroy(gameObject);
	}

	/// <summary>
	/// 友達応援送信
	/// </summary>
	public void SendHelpForFriend() {

		// The loading indicator is hidden in the response callback.
		NowLoading.setVisible(true);

		//送信データの設定
		Hashtable data = new Hashtable() 
		                              {
			{"uniqueID", SceneBase.UUID},
			{"areaID", userRaidAppearData.area_id},
		};
		
		SceneBase.dbAccesser.loadStart ("sendRaidHelpForFriend",
		                                "Home",
		                                data,
		                                (DBResult res) => {
			
			NowLoading.setVisible(false);
			
			DBResult ret = res.getNestResult ("result");

			// Stores the server's status, defaulting to 0 if absent, then disables the help
			// button.
			LoadDataBase<HomeData>.Instance.raidData.userRaidStatus = ret.getValue<int>("UserRaidStatus", 0);
			EnableHelpButton(false);

			DialogPopup.popup(confirmPopupPrefab,
			                  "フレンドに応援を送ったにゃ！",
			                  string.Empty,
			                  null,
			                  null,
			                  DialogPopup.Type.OK);
		}, true);
	}

	/// <summary>
	/// フレンドウィンドウオープン
	/// </summary>
	public void OpenRaidFriendWindowForMinCost() {

		// Min cost needs at least 1 point. At 0 or below, a heal is offered instead of opening the
		// friend window.
		if(nikukyuPoint <= 0) {
			DialogPopup.popup(confirmPopupPrefab,
			                  "にくきゅうポイントが" + nikukyuPoint + "だにゃ！" + "\n" + "猫缶を使って回復するかにゃ？" ,
			                  "確認",
			                  () => {

				// A heal is requested only when the player owns cans; otherwise a prompt offers
				// the shop in exchange mode.
				if(homeMain.playerSts.can > 0) {
					NowLoading.setVisible(true);
					
					//送信データの設定
					Hashtable data = new Hashtable() 
					                              {
						{"uniqueID", SceneBase.UUID},
						{"areaID", userRaidAppearData.area_id},
					};
					
					SceneBase.dbAccesser.loadStart ("raidCanHeal",
					                                "Home",
					                                data,
					                                (DBResult res) => {
						
						NowLoading.setVisible(false);
						
						DBResult ret = res.getNestResult ("result");
						
						// After healing, points become 3 both here and on the info panel, the heal
						// time becomes 0, and the can count is taken from the server's can_num.
						nikukyuPoint = 3;
						homeMain.setCanNum(ret.getValue<int>("can_num", 0));
						raidInfoPanel.SetNikukyuPoint(3);
						raidInfoPanel.SetHealTime(0);
						UtilSound.playVolumeSE(SEConst.SE_HEAL);
					}, true);			

				} else {
					DialogPopup.popup(homeMain.confirmPopupPrefab,
						                  "猫缶がないのにゃあ\n購入するにゃ？",
						                  "確認",
						                  () => {
						LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Exchange);
					                  },
					                  () => {},
					                  DialogPopup.Type.IIE_HAI);				
				}
			},() => {},
			DialogPopup.Type.IIE_HAI);
		} else {			
			// Cost 1 is passed to the friend window for the minimum option.
			OpenRaidFriendWindow(1, userRaidAppearData);
		}
	}

	/// <summary>
	/// フレンドウィンドウオープン
	/// </summary>
	public void OpenRaidFriendWindowForMaxCost() {
		
		// Max cost needs 3 points, so 0 to 2 triggers the heal prompt. For example, 2 points is
		// enough for min cost but not here.
		if(nikukyuPoint < 3) {
			DialogPopup.popup(confirmPopupPrefab,
			                  "にくきゅうポイントが" + nikukyuPoint + "だにゃ！" + "\n" + "猫缶を使って回復するかにゃ？" ,
			                  "確認",
			                  () => {
				
				if(homeMain.playerSts.can > 0) {
					NowLoading.setVisible(true);
					
					//送信データの設定
					Hashtable data = new Hashtable() 
					                              {
						{"uniqueID", SceneBase.UUID},
						{"areaID", userRaidAppearData.area_id},
					};
					
					SceneBase.dbAccesser.loadStart ("raidCanHeal",
					                                "Home",
					                                data,
					                                (DBResult res) => {
						
						NowLoading.setVisible(false);
						
						DBResult ret = res.getNestResult ("result");
						nikukyuPoint = 3;
						homeMain.setCanNum(ret.getValue<int>("can_num", 0));
						raidInfoPanel.SetNikukyuPoint(3);
						raidInfoPanel.SetHealTime(0);
						UtilSound.playVolumeSE(SEConst.SE_HEAL);
					}, true);
					
				} else {
					DialogPopup.popup(homeMain.confirmPopupPrefab,
					                  "猫缶がないのにゃあ\n購入するにゃ？",
					                  "確認",
					                  () => {
							LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Exchange);
					},
					                  () => {},
					                  DialogPopup.Type.IIE_HAI);				
				}
			},() => {},
			DialogPopup.Type.IIE_HAI);
			
		} else {
			// Cost 3 is passed to the friend window for the maximum option.
			OpenRaidFriendWindow(3, userRaidAppearData);
		}
	}

	/// <summary>
	/// Does nothing when an active GameObject named raidFriendWindow is already in the scene.
	/// </summary>
	private void OpenRaidFriendWindow(int cost, UserRaidAppearData userRaidAppearData) {

		//ウィンドウの取得
		if (GameObject.Find ("raidFriendWindow") == null) {

			NowLoading.setVisible(true);

			//送信データの設定
			Hashtable data = new Hashtable() {
				{"uniqueID", SceneBase.UUID},
			};

			SceneBase.dbAccesser.loadStart ("getRaidFriendInfo",
			                                "Home",
			                                data,
			                                (DBResult res) => {
				
				NowLoading.setVisible(false);
				
				DBResult ret = res.getNestResult ("result");

				//データを取得
				List<object> friendList = (List<object>)ret ["FriendData"];
				// A null FriendData entry leaves this list empty, and the same holds for the
				// leader-skill list below.
				List<storyMain.USER_FRIEND> sorce_user_friend = new List<storyMain.USER_FRIEND>();
				if (friendList != null) {
					foreach (object fd in friendList) {
						storyMain.USER_FRIEND usf = new storyMain.USER_FRIEND (fd);
						sorce_user_friend.Add(usf);
					}
				}

				//データを取得
				List<object> leaderSkillList = (List<object>)ret ["FriendLeaderSkillData"];
				List<DeckEditDB.DATA_CAT_LEADER_SKILL> sorce_leaderSkill = new List<DeckEditDB.DATA_CAT_LEADER_SKILL>();
				if (leaderSkillList != null) {
					foreach (object ld in leaderSkillList) {
						DeckEditDB.DATA_CAT_LEADER_SKILL usf = new DeckEditDB.DATA_CAT_LEADER_SKILL (ld);
						sorce_leaderSkill.Add(usf);
					}
				}
				
				// Instantiate a game object
				GameObject instance = Instantiate (raidFriendWindowPrefab) as GameObject;
				// Named so the existence check at the start of this method can find it.
				instance.name = "raidFriendWindow";
				
				// Parented beside this window, not under it, because OnOpen deactivates this
				// window and would otherwise hide the friend window too.
				instance.transform.parent = gameObject.transform.parent;
				instance.transform.localPosition = raidFriendWindowPrefab.transform.localPosition;
				instance.transform.localScale = raidFriendWindowPrefab.transform.localScale;
				
				RaidFriendWindow raidFriendWindow = instance.GetComponent<RaidFriendWindow>();

				// This window is hidden while the friend window is open and shown again when it
				// closes.
				raidFriendWindow.OnOpen = () => {

					gameObject.SetActive(false);
				};
				
				raidFriendWindow.OnClose = () => {

					gameObject.SetActive(true);
				};
				
				// Init receives the chosen cost and the fetched lists before Open runs.
				raidFriendWindow.Init(cost, userRaidAppearData, sorce_user_friend, sorce_leaderSkill);
				raidFriendWindow.Open();

			}, true);

		}
	}
	
	/// <summary>
	/// ヘルプボタンを有効化する
	/// </summary>
	private void EnableHelpButton(bool isEnable) {
		
		//各画像の取得
		GameObject helpObject = gameObject.transform.Find("helpButton").gameObject;
		
		//色をグレーに
		helpObject.GetComponent<UI2DSprite>().color = isEnable ? Color.white : Color.gray;
		
		//ボタンを無効化
		helpObject.GetComponent<BoxCollider>().enabled = isEnable;
	}
}
