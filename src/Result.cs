/*
 * Builds the battle result screen. Awake copies the stored battle, cat and drop data into a
 * ResultStatus, then creates the labels, rank sprite, hit count and one ResultCat per deck cat. It
 * also registers each dropped cat with Birth, together with the scene to go to next. Update
 * reveals the scores on fixed frame counts, spawns the drops one every five frames, starts the
 * cats' experience count once all drops are out, and shows the next button when every cat reports
 * finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Result : MonoBehaviour {

	private ResultStatus _resultSts;

	//獲得経験値ラベル
	public GameObject bellLabelPrefab;
	UILabel bellLabel;
	public GameObject bonusLabelPrefab;
	UILabel bonusLabel;
	public GameObject expLabelPrefab;
	UILabel expLabel;

	//中央のランクスプライト
	public Sprite[] rankSprite = new Sprite[4];
	public GameObject rankStarPrefab;
	SpriteRenderer rankRenderer;

	//ドロップ
	public GameObject dropCatPrefab;
	int dropCnt;
	
	//n-hitを表示する
	GameObject resultHitNum;
	ResultHitNum resultHitNumScript;

	public GameObject catResultPrefab;
	ArrayList catResult;
	
	private int effectCnt;	

	//次へボタン
	GameObject button;
	
	public ResultStatus resultSts{

		get {
			return _resultSts;
		}
	}

	// Use this for initialization
	void Awake () {

		List<CatResultStatus> catStatus = new List<CatResultStatus>();
		// Cat entries are nested results keyed deckOrder1, deckOrder2 and so on, one per count;
		// missing fields read as 0.
		for ( int i = 0 ; i < LoadDataBase<BattleData>.Instance.resultCatData.count; i++ ){
			
			DBResult dbCatSts = LoadDataBase<BattleData>.Instance.resultCatData.getNestResult("deckOrder" + (i + 1));
			
			CatResultStatus cat = new CatResultStatus( 
			                                          dbCatSts.getValue<int>("cat_id", 0),
			                                          dbCatSts.getValue<int>("cat_chara_id", 0),
			                                          dbCatSts.getValue<int>("evo_step_num", 0),
			                                          dbCatSts.getValue<int>("cat_pre_lv", 0),
			                                          dbCatSts.getValue<int>("cat_pre_exp", 0),
			                                          dbCatSts.getValue<int>("cat_pre_min_exp", 0),
			                                          dbCatSts.getValue<int>("cat_pre_max_exp", 0),
			                                          dbCatSts.getValue<int>("cat_lv", 0),
			                                          dbCatSts.getValue<int>("cat_exp", 0),
			                                          dbCatSts.getValue<int>("cat_now_min_exp", 0),
			                                          dbCatSts.getValue<int>("cat_now_max_exp", 0)
			                                          );
			catStatus.Add(cat);
		}

		List<DropStatus> dropStatus = new List<DropStatus>();

		for ( int i = 0 ; i < LoadDataBase<BattleData>.Instance.resultDropData.Count; i++ ){
			// Each drop entry is cast to a string-keyed dictionary and wrapped in DBResult for
			// typed reads.
			DBResult dbDropSts = new DBResult((Dictionary<string, object>)LoadDataBase<BattleData>.Instance.resultDropData[i]);
			
			DropStatus drop = new DropStatus(
				dbDropSts.getValue<int>("drop_cat_id", 0 ),
				dbDropSts.getValue<int>("drop_cat_chara_id", 0 ),
				(CatColorConst)dbDropSts.getValue<int>("drop_cat_color", 0 ),
				(RarityConst)dbDropSts.getValue<int>("drop_cat_rarity", 0 ),
				dbDropSts.getValue<string>("drop_cat_name", null ),
				dbDropSts.getValue<string>("drop_cat_words", null ),
				dbDropSts.getValue<int>("drop_cat_love", 0 ),
				dbDropSts.getValue<int>("drop_cat_add_love", 0 ),
				dbDropSts.getValue<int>("drop_cat_feature_id1", 0 )
			);

			dropStatus.Add(drop);
		}

		List<DropItemStatus> dropItemStatus = new List<DropItemStatus>();

		for ( int i = 0 ; i < LoadDataBase<BattleData>.Instance.resultDropItemData.Count; i++ ){
			DBResult dbDropSts = new DBResult((Dictionary<string, object>)LoadDataBase<BattleData>.Instance.resultDropItemData[i]);

			DropItemStatus dropItem = new DropItemStatus(dbDropSts.getValue<int>("drop_id", 0 ),
			                                             dbDropSts.getValue<int>("drop_type", 0 ),
			                                             (RarityConst)dbDropSts.getValue<int>("drop_rarity", 0 ),
			                                             dbDropSts.getValue<string>("drop_name", null )
			                                             );

			dropItemStatus.Add(dropItem);
		}

		/*ステータス*/
		_resultSts = new ResultStatus( 
		                              LoadDataBase<BattleData>.Instance.resultStarNum,
		                              LoadDataBase<BattleData>.Instance.resultBattleData.getValue<int>( "exp", 0 ),
		                              (ResultStatus.ResultRank)LoadDataBase<BattleData>.Instance.resultBattleData.getValue<int>( "rank", 0 ),
									  LoadDataBase<BattleData>.Instance.resultBattleData.getValue<string>( "bonus", null ),
		                              LoadDataBase<BattleData>.Instance.resultBattleData.getValue<int>( "bell", 0 ),
		                              dropStatus,dropItemStatus,
		                              catStatus	);
									  

		//ベル・ボーナス・経験値を表示する
		GameObject Panel = GameObject.Find("Panel").gameObject;

		GameObject tmpBell;
		tmpBell = Instantiate(bellLabelPrefab) as GameObject;
		// The labels are parented to the Panel; bonus and exp stay hidden until Update reveals
		// them.
		tmpBell.transform.parent = Panel.transform;
		bellLabel = tmpBell.transform.FindChild("Label").GetComponent<UILabel>();
		bellLabel.text = "+" + _resultSts.bell;

		GameObject tmpBonus;
		tmpBonus = Instantiate(bonusLabelPrefab) as GameObject;
		tmpBonus.transform.parent = Panel.transform;
		bonusLabel = tmpBonus.transform.FindChild("Label").GetComponent<UILabel>();
		bonusLabel.text = _resultSts.bonus;
		bonusLabel.enabled = false;

		GameObject tmpExp;
		tmpExp = Instantiate(expLabelPrefab) as GameObject;
		tmpExp.transform.parent = Panel.transform;
		expLabel = tmpExp.transform.FindChild("Label").GetComponent<UILabel>();
		expLabel.text = _resultSts.exp.ToString();
		expLabel.enabled = false;

		//リザルトランク
		rankRenderer = transform.FindChild("resultRank").transform.GetComponent<SpriteRenderer>();
		// Rank values start at 1 and map to rankSprite index rank - 1, so the rank must be 1 to 4
		// to index the four sprites.
		rankRenderer.sprite = rankSprite[(int)_resultSts.rank - 1];
		rankRenderer.enabled = false;

		//ドロップキャラ生成
		dropCnt = 0;
		// Only the last drop carries the onward scene; every earlier drop moves to birthConnect.
		// dropCnt counts the registered drops here and is reset afterwards.
		foreach (DropStatus drop in _resultSts.dropStatus) {

			//ドロップが終わったらメインシーンに遷移
			if (dropCnt == _resultSts.dropStatus.Count - 1) {
				int stageID = LoadDataBase<BattleData>.Instance.stageData.getValue<int>("stage_id", 0);
				bool isClear = LoadDataBase<BattleData>.Instance.stageData.getValue<int>("clear_num", 0) != 0;
				bool skip = PlayerPrefs.GetInt("storySkip", 1) == 1;

				Utage.AdvEngineStarter.loadTsvUrl = Util.getScenarioTsvURL(stageID, true);

				// Non-epilogue stages, or cleared stages with storySkip on (it defaults to 1), go
				// straight home. Otherwise the epilogue scenario plays with story BGM, or the boss
				// variant when stage_is_boss is 2.
				if ( LoadDataBase<BattleData>.Instance.stageData.getValue<int>("stage_is_epilogue", 0) == 0 || (isClear && skip)){
					Birth.addParam (drop, LoadDataBase<HomeData>.Instance.homeInit);
				} else {
					Birth.addParam (drop, delegate() {
						UtilSound.setUtageVolume();//音量設定ここから
						//BGM再生
						int isBoss = LoadDataBase<BattleData>.Instance.stageData.getValue<int>( "stage_is_boss", 0 );
						if ( isBoss != 2 ){	
							UtilSound.playVolumeBGM( BGMConst.BGM_STORY, true );
						} else {
							UtilSound.playVolumeBGM( BGMConst.BGM_STORY_BOSS, true );
						}

						SceneBase.moveScene("scenario1");
					});
				}
			} else {
				Birth.addParam (drop, delegate() {
					SceneBase.moveScene("birthConnect");
				});
			}

			dropCnt++;
		}

		//n-hitを表示する
		resultHitNum = transform.FindChild("resultHitNum").gameObject;
		resultHitNumScript = resultHitNum.GetComponent<ResultHitNum>();
		// The hit display receives the star count and stays hidden until frame 60.
		resultHitNumScript.setNum(_resultSts.starNumMax);
		resultHitNum.SetActive( false );

		//猫ステータスをロード
		int cnt = 0;
		catResult = new ArrayList();

		foreach (CatResultStatus catSts in _resultSts.catStatus) {

			//経験値ゲージはAwakeではなくロードして読む
			Vector3 catResultPos = new Vector3(-1.785f, 0.545f - 0.535f * Mathf.Floor(cnt), 0f);
			catResult.Add(ResultCat.Instantiate(catResultPrefab, catResultPos, catSts));
			cnt++;
		}

		//次へボタン
		button = transform.FindChild("buttonNext").gameObject;
		// The button is told how many drop cats were registered; dropCnt is then reset to serve as
		// the spawn index in Update.
		button.GetComponent<ButtonResultNext>().setDropNum(dropCnt);
		button.SetActive( false );
		dropCnt = 0;
	}

	void Update () {

		// effectCnt counts frames, not seconds, so the reveal timing depends on the frame rate.
		if ( !button.activeSelf ) {
			
			effectCnt++;
			//count文スコア表示群
			if (effectCnt == 28) {
				// Frames 28 and 58 play a text sound just before the exp label (frame 30) and the
				// hit count (frame 60) appear.
				UtilSound.playVolumeSE(SEConst.SE_RESULT_TEXT);
			} else if (effectCnt == 30) {
				expLabel.enabled = true;
			} else if (effectCnt == 58) {
				UtilSound.playVolumeSE(SEConst.SE_RESULT_TEXT);
			} else if (effectCnt == 60) {
				//コンボ
				resultHitNum.SetActive ( true );
				
			} else if (effectCnt == 120) {
				//ランク
				UtilSound.playVolumeSE(SEConst.SE_RESULT_RANK);
				bonusLabel.enabled = true;
				rankRenderer.enabled = true;
				// An S rank also spawns the rank star effect.
				if (_resultSts.rank == ResultStatus.ResultRank.RESULT_RANK_S) {
					GameObject.Instantiate(rankStarPrefab);
				}
				
			} else if (effectCnt > 130 && effectCnt % 5 == 0) {
				
				// From frame 135, one drop spawns every fifth frame. Once all cat and item drops
				// are out, each ResultCat is told to start counting, and this call repeats every
				// fifth frame after that.
				dropCatInstantiate();
				
				if (dropCnt >= _resultSts.dropStatus.Count + _resultSts.dropItemStatus.Count ){
					
					foreach ( GameObject cat in catResult ){
						cat.GetComponent<ResultCat>().plusStart();
					}
				}
			}
			
			// The button appears once every cat panel reports finished; with no cat panels, this
			// is true on the first frame.
			int tmpCatNumCnt = 0;
			foreach ( GameObject cat in catResult) {
				if (cat.GetComponent<ResultCat>().finishFlg) {
					
					tmpCatNumCnt++;
				}
			}
			
			if (tmpCatNumCnt == catResult.Count) {
				button.SetActive (true);
			}

		} else {
			// After the button shows, any drops not yet spawned appear one per frame.
			dropCatInstantiate();
		}
	}

	void dropCatInstantiate(){
		
		//ドロップキャラ数
		int tmpDropNumCat = _resultSts.dropStatus.Count;
		int tmpDropNumItem = _resultSts.dropItemStatus.Count;
		
		// Cat drops come first and then items, sharing one index so the items continue the same
		// grid.
		if ( dropCnt < tmpDropNumCat ){
			UtilSound.playVolumeSE(SEConst.SE_CAT_DROP);
			// The grid has five columns 0.6 apart and rows 0.7 apart: dropCnt 7 gives column 2 and
			// row 1, so x is 1.15 and y is -1.2.
			Vector3 pos = new Vector3(-0.05f + 0.6f * (dropCnt % 5), -0.5f - 0.7f * Mathf.Floor(dropCnt / 5), 0f);
			DropCat.Instantiate(dropCatPrefab, pos, (DropStatus)_resultSts.dropStatus[dropCnt]);
			dropCnt++;
		} else if ( dropCnt < tmpDropNumCat + tmpDropNumItem ){
			UtilSound.playVolumeSE(SEConst.SE_CAT_DROP);
			// Items sit 0.4 higher than cats in the same cell.
			Vector3 pos = new Vector3(-0.05f + 0.6f * (dropCnt % 5), -0.1f - 0.7f * Mathf.Floor(dropCnt / 5), 0f);
			DropItemStatus tmpDropItem = (DropItemStatus)_resultSts.dropItemStatus[dropCnt - tmpDropNumCat];
			// dropCnt advances at once; the sprite object is built only when the callback delivers
			// the sprite, at the pos captured for this call.
			Util.getRewardSprite(
				(Sprite sp) => {
				// The new GameObject has no parent, so pos acts as its world position, and it is
				// scaled to 0.4.
				GameObject itemObj = new GameObject();
				itemObj.transform.localPosition = pos;
				itemObj.transform.localScale = new Vector3(0.4f, 0.4f);
				SpriteRenderer sRenderer = itemObj.AddComponent<SpriteRenderer>();
				sRenderer.sprite = sp;
				sRenderer.sortingOrder = 3;
				sRenderer.sortingLayerName = "Foreground";
			},
				tmpDropItem.itemType,
				tmpDropItem.itemID,
				"s");


			dropCnt++;
		}
	}
}
