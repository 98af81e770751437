/*
 * Prepares and holds the data for one battle. The three init methods differ only in their query
 * fields and request name, and every one sends its response to gotoBattle. gotoBattle shows an
 * error popup and stops for statuses 201 and 202. Otherwise it stores the deck, friend, stage and
 * enemy data, sets the raid and retry flags, and points the scenario loader at the stage's TSV. It
 * then queues one loading task for each sprite, effect and background needed, ending with a task
 * that opens either the battle scene or the scenario scene. deleteData resets this state between
 * battles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleData : LoadDataBase<BattleData>
{
    // バトルに必要な情報
    public DBResult deckData;			// バトルに編成されているユニット情報一覧
    public DBResult friendDeckData;		// フレンドが編成しているユニット情報
    public DBResult stageData;			// バトルするステージ情報
    public DBResult enemyData;			// 対戦する敵の情報
    public DBResult enemySkillData;		// 敵のスキルデータ
    public int resultHitNum;			// バトルで行った操作数
    public int resultStarNum;			// バトルで獲得したスター数
    public int areaID;					// エリアID

    public bool isRaid;                             // レイドかどうか
    /// <summary>
    /// Sent as startCnt by battleInit and raidBattleInit. deleteData resets it to 0, and
    /// battleRestartEnable allows a restart only while it is between 1 and 99.
    /// </summary>
    public int battleStartCnt;                      // バトルスタート回数

    public bool isNoContinue;                       //リトライの可否設定

    /// <summary>
    /// A value of -1 marks these raid fields as unset. gotoBattle fills them only for raid stages,
    /// and deleteData puts -1 back.
    /// </summary>
    public int raidUserID = -1;
    public int raidHp = -1;
    public int raidTimerCnt = -1;

    // バトル後にAPIから返される結果
    public DBResult resultBattleData;			// バトル情報
    public List<object> resultDropData;			// バトル中に獲得した猫情報
    public List<object> resultDropItemData;		// バトル中に獲得したアイテム情報
    public DBResult resultCatData;              // ユーザの猫チケット
    public DBResult resultRewardData;			// バトルの報酬情報
    public DBResult resultFriendData;			// 選択されたフレンド情報
    public object resultEventPointData;         // イベントポイント情報
    public List<object> resultEventRewardData;	// イベント宝箱報酬情報

    public DBResult resultRaidResultData;       //レイドの報酬データ
    public DBResult resultRaidRankingData;        //レイドのランキングデータ

    /// <summary>
    /// A response without enemyCatID leaves the previous array in place, and deleteData does not
    /// clear it.
    /// </summary>
    public string[] enemyCatID;					// 敵出現情報

    /// <summary>
    /// オープニング用の初期化処理
    /// </summary>
    public void openingBattleInit()
    {
        // The opening request sends only the user's id, with no deck, stage or friend fields, and
        // uses its own request name.
        NowLoading.setVisible(true, true);
        NowLoading.fadeIn();

        Hashtable query = new Hashtable() {
			{"uniqueID", SceneBase.UUID},
		};
        // スレッドでAPIにリクエストを出す
        SceneBase.dbAccesser.loadStart("opningInit", "Battle", query, gotoBattle);
    }

    /// <summary>
    /// Sends the same "init" request as battleInit plus raidTimeMode and raidUserID, and takes the
    /// same gotoBattle path.
    /// </summary>
    public void raidBattleInit(int deckNo, int stageID, int timeMode, int raidUserID, int friendID = 0)
    {
        NowLoading.setVisible(true, true);
        NowLoading.fadeIn();

        Hashtable query = new Hashtable() {
			{"uniqueID", SceneBase.UUID},
            {"deckNo", deckNo},
            {"stageID", stageID},
            {"raidTimeMode", timeMode},
            {"raidUserID", raidUserID},
            {"friendID", friendID},
            {"startCnt", battleStartCnt}
		};
        // スレッドでAPIにリクエストを出す
        SceneBase.dbAccesser.loadStart("init", "Battle", query, gotoBattle);
    }

    /// <summary>
    /// 通常バトル用の初期化処理
    /// </summary>
    public void battleInit(int deckNo, int stageID, int friendID = 0)
    {

        NowLoading.setVisible(true, true);
        NowLoading.fadeIn();

        Hashtable query = new Hashtable() {
			{"uniqueID", SceneBase.UUID},
			{"deckNo", deckNo},
			{"stageID", stageID},
			{"friendID", friendID},
            {"startCnt", battleStartCnt}
		};

        // スレッドでAPIにリクエストを出す
        SceneBase.dbAccesser.loadStart("init", "Battle", query, gotoBattle);
    }

    /// <summary>
    /// データロード完了後のコールバック
    /// </summary>
    public void gotoBattle(DBResult res)
    {
        // status is read from the outer response, while all stored data comes from the nested
        // "result".
        DBResult result = res.getNestResult("result");

        //選択ステージが対象期間外かどうか
        int status = res.getValue<int>("status", 0);
        // Both error statuses hide the overlay and return before any field is written, so the
        // previous battle data stays as it was. Pressing OK in the popup returns to home through
        // homeInit.
        if (status == 201)
        {
            NowLoading.setVisible(false, false);
            NowLoading.fadeOut();

            // The popup needs a storyMain object in the current scene. Without one, only the
            // overlay closes and the player sees no message.
            GameObject obj0 = GameObject.Find("storyMain");
            if (obj0 != null)
            {
                //選択中クエストが対象外期間なので、先頭に戻してあげる
                storyMain sm = obj0.GetComponent<storyMain>();
                sm.displayPopup("このステージは対象期間外にゃ！", "エラー", () =>
                {
                    HomeData.Instance.homeInit();
                }, null, DialogPopup.Type.OK);
            }
            return;
        }

        if (status == 202)
        {
            string message = res.getValue<string>("text", null);
            NowLoading.setVisible(false, false);
            NowLoading.fadeOut();

            GameObject obj0 = GameObject.Find("storyMain");
            if (obj0 != null)
            {
                storyMain sm = obj0.GetComponent<storyMain>();
                sm.displayPopup(message, "エラー", () =>
                {
                    HomeData.Instance.homeInit();
                }, null, DialogPopup.Type.OK);
            }

            // For status 202 only, homeMain is tried as a fallback when storyMain is missing; with
            // neither object, no popup appears.
            if (obj0 == null)
            {
                //トップに→
                GameObject homeMainObj = GameObject.Find("homeMain");
                if (homeMainObj != null)
                {
                    HomeMain sm = homeMainObj.GetComponent<HomeMain>();
                    sm.displayPopup(message, "エラー", () =>
                    {
                        HomeData.Instance.homeInit();
                    }, null, DialogPopup.Type.OK);
                }
            }
            return;
        }

        // ユーザーデータを保存
        UserData.Instance.userData = result.getNestResult("UserData");
        // ユーザーの持つデッキ情報を保存
        deckData = result.getNestResult("UserCatData");
        // フレンドのデッキ情報を保存
        friendDeckData = result.getNestResult("FriendCatData");
        // プレイしたステージ情報を保存
        stageData = result.getNestResult("StageData");
        // プレイしたステージの敵データ
        enemyData = result.getNestResult("EnemyData");
        // 敵の持つスキルデータ
        enemySkillData = result.getNestResult("EnemySkillData");

        // The overlay is hidden here and shown again just before the asset tasks start.
        NowLoading.setVisible(false, false);

        // プレイしたステージのシナリオを再生する
        int stageID = stageData.getValue<int>("stage_id", 0);

        //レイド戦かどうか
        if (stageData.getValue<int>("is_raid", 0) == 0)
        {
            isRaid = false;
        }
        else
        {
            // Any nonzero is_raid marks a raid. raidUserID ends up holding raid_user_id, and each
            // raid value falls back to 0 when its key is absent.
            isRaid = true;
            raidUserID = stageData.getValue<int>("is_raid", 0);
            raidTimerCnt = stageData.getValue<int>("raid_time", 0);
            raidUserID = stageData.getValue<int>("raid_user_id", 0);
            raidHp = stageData.getValue<int>("raid_left_hp", 0);
        }

        //バトル中のリトライ可否設定
        if (stageData.getValue<int>("no_continue", 0) == 0)
        {
            isNoContinue = false;
        }
        else
        {
            isNoContinue = true;
        }

        // This is set before any task runs, so it is already in place if the final task switches
        // to scenario1.
        Utage.AdvEngineStarter.loadTsvUrl = Util.getScenarioTsvURL(stageID, false);

        // 敵キャラが出現する戦闘No
        areaID = stageData.getValue<int>("area_id", 0);

        string strEnemyCatID = result.getValue<string>("enemyCatID", null);
        if (strEnemyCatID != null)
        {
            // A value such as "12,15" becomes the two strings "12" and "15"; they are not parsed
            // into numbers here.
            enemyCatID = strEnemyCatID.Split(',');
        }

        // オブジェクトのロードはタスクにして管理
        TaskAsset task = new TaskAsset();

        //読み込み必要なキャラの一覧をタスクに追加
        //ユーザ編成キャラ
        DBResult tempDeckData = deckData;
        // Deck cats are read as deckOrder1 through deckOrderN, where N is deckData.count. Each cat
        // adds six sprite loads, an optional skill effect, and one load per accessory. Every task
        // added in this method ends by calling task.delete(), so the add and delete calls stay
        // paired.
        for (int i = 0; i < tempDeckData.count; i++)
        {
            // catRes is declared inside the loop, so each lambda captures its own cat rather than
            // the last one.
            DBResult catRes = tempDeckData.getNestResult("deckOrder" + (i + 1));

            task.add(() =>
            {
                Util.getBigCatSprite(catRes.getValue<int>("cat_id", 0), (Sprite[] obj) =>
                {
                    task.delete();
                });
            });
            task.add(() =>
            {
                Util.getBaseCatSprite(catRes.getValue<int>("cat_id", 0), catRes.getValue<int>("cat_color", 0), (Sprite[] obj) =>
                {
                    task.delete();
                });
            });
            task.add(() =>
            {
                Util.getEscapeCatSprite(catRes.getValue<int>("cat_color", 0), (Sprite[] obj) =>
                {
                    task.delete();
                });
            });
            task.add(() =>
            {
                Util.getSkillCutinSprite(catRes.getValue<int>("cat_id", 0), (Sprite obj) =>
                {
                    task.delete();
                });
            });
            task.add(() =>
            {
                Util.getSkillCatSprite(catRes.getValue<int>("cat_id", 0), (Sprite obj) =>
                {
                    task.delete();
                });
            });
            task.add(() =>
            {
                Util.getResultCatSprite(catRes.getValue<int>("cat_id", 0), (Sprite obj) =>
                {
                    task.delete();
                });
            });

            DBResult skillRes = catRes.getNestResult("skill_status");
            // An effect id of 0 means there is no effect, so no task is added.
            if (skillRes.getValue<int>("cat_skill_effect_id", 0) != 0)
            {
                task.add(() =>
                {
                    Util.getSkillEffectPrefab(skillRes.getValue<int>("cat_skill_effect_id", 0), (GameObject obj) =>
                    {
                        task.delete();
                    });
                });
            }
            // A null accessory list adds no accessory loads. Each item must be a
            // Dictionary<string, object>, or the foreach cast throws.
            List<object> accessoryList = (List<object>)catRes["accessory"];
            if (accessoryList != null)
            {
                foreach (Dictionary<string, object> data in accessoryList)
                {
                    var temp = data;
                    task.add(() =>
                    {
                        int accId = int.Parse(temp["accessory_id"].ToString());
                        Util.getAccessorySprite(accId, (Sprite obj) =>
                        {
                            task.delete();
                        }, "m");
                    });
                }
            }
        }

        //フレンド
        DBResult tempFriendDeckData = friendDeckData;
        // The friend loads the same assets as a deck cat except the result sprite, and only when
        // friendDeckData is not null.
        if (tempFriendDeckData != null)
        {
            task.add(() =>
            {
                Util.getBigCatSprite(tempFriendDeckData.getValue<int>("cat_id", 0), (Sprite[] obj) =>
                {
                    task.delete();
                });
            });
            task.add(() =>
            {
                Util.getBaseCatSprite(tempFriendDeckData.getValue<int>("cat_id", 0), tempFriendDeckData.getValue<int>("cat_color", 0), (Sprite[] obj) =>
                {
                    task.delete();
                });
            });

            task.add(() =>
            {
                Util.getEscapeCatSprite(tempFriendDeckData.getValue<int>("cat_color", 0), (Sprite[] obj) =>
                {
                    task.delete();
                });
            });
            task.add(() =>
            {
                Util.getSkillCutinSprite(tempFriendDeckData.getValue<int>("cat_id", 0), (Sprite obj) =>
                {
                    task.delete();
                });
            });
            task.add(() =>
            {
                Util.getSkillCatSprite(tempFriendDeckData.getValue<int>("cat_id", 0), (Sprite obj) =>
                {
                    task.delete();
                });
            });

            DBResult skillRes = tempFriendDeckData.getNestResult("skill_status");
            if (skillRes.getValue<int>("cat_skill_effect_id", 0) != 0)
            {
                task.add(() =>
                {
                    Util.getSkillEffectPrefab(skillRes.getValue<int>("cat_skill_effect_id", 0), (GameObject obj) =>
                    {
                        task.delete();
                    });
                });
            }
            List<object> accessoryList = (List<object>)tempFriendDeckData["accessory"];
            if (accessoryList != null)
            {
                foreach (Dictionary<string, object> data in accessoryList)
                {
                    var temp = data;
                    task.add(() =>
                    {
                        int accId = int.Parse(temp["accessory_id"].ToString());
                        Util.getAccessorySprite(accId, (Sprite obj) =>
                        {
                            task.delete();
                        }, "m");
                    });
                }
            }
        }

        //出現する犬
        for (int j = stageData.getValue<int>("battle_num", 0), id = 1; id <= j; id++)
        {
            // Waves run from battleID1 to battleIDn, where n is battle_num; a battle_num of 3
            // reads battleID1 to battleID3, and 0 loads no enemies. Each wave's enemies are read
            // as enemyNo1 up to that wave's count.
            DBResult tempEnemyCat = enemyData.getNestResult("battleID" + id);
            for (int i = 0; i < tempEnemyCat.count; i++)
            {

                DBResult dogRes = tempEnemyCat.getNestResult("enemyNo" + (i + 1));
                task.add(() =>
                {
                    Util.getBaseDogSprite(dogRes.getValue<int>("enemy_id", 0), (Sprite[] obj) =>
                    {
                        task.delete();
                    });
                });
                // Only enemies with an enemy_size of 3 also load a unit sprite.
                if (dogRes.getValue<int>("enemy_size", 0) == 3)
                {
                    task.add(() =>
                    {
                        Util.getDogUnitSprite(dogRes.getValue<int>("enemy_id", 0), (Sprite obj) =>
                        {
                            task.delete();
                        });
                    });
                }

                //犬が猫キャラをドロップする設定があるのかを取得
                DBResult drop = dogRes.getNestResult("drop_status");


                //ドロップする猫のSPRITEを取得するのに使うIDは？
                if (drop != null)
                {
                    // A drop_type of 1 loads a cat sprite chosen by color and rarity. Any other
                    // type loads an item sprite chosen by rarity alone.
                    int dropType = drop.getValue<int>("drop_type", 0);
                    //暫定処置
                    if (dropType == 1)
                    {
                        task.add(() =>
                        {
                            Util.getDropCatSprite((CatColorConst)drop.getValue<int>("drop_cat_color", 0), (RarityConst)drop.getValue<int>("drop_cat_rarity", 0), (Sprite obj) =>
                            {
                                task.delete();
                            });
                        });
                    }
                    else // アイテムドロップ
                    {
                        task.add(() =>
                        {
                            Util.getDropItemSprite((RarityConst)drop.getValue<int>("drop_rarity", 0), (Sprite obj) =>
                            {
                                task.delete();
                            });
                        });
                    }
                }
            }
        }

        //バトル背景
        int bgID = stageData.getValue<int>("bg_id", 0);
        task.add(() =>
        {
            Util.getBattleBgSprite(bgID, (Sprite obj) =>
            {
                task.delete();
            });
        });
        // This task is added last and picks the scene. It goes straight to battle when
        // stage_is_proroge is 0, or when clear_num is nonzero and storySkip is 1 (the default when
        // the key is unset). Otherwise it plays the story BGM, using the boss track only when
        // stage_is_boss is 2, and opens scenario1. So a prologue stage played for the first time
        // always shows its scenario.
        task.add(() =>
        {
            bool battled = stageData.getValue<int>("clear_num", 0) != 0;
            bool ssSkip = PlayerPrefs.GetInt("storySkip", 1) == 1;

            if (stageData.getValue<int>("stage_is_proroge", 0) == 0 || (battled && ssSkip))
            {
                SceneBase.moveScene("battle");
            }
            else
            {
                UtilSound.setUtageVolume();
                int bossCheck = stageData.getValue<int>("stage_is_boss", 0);
                if (bossCheck != 2)
                {
                    UtilSound.playVolumeBGM(BGMConst.BGM_STORY, true);
                }
                else
                {
                    UtilSound.playVolumeBGM(BGMConst.BGM_STORY_BOSS, true);
                }

                SceneBase.moveScene("scenario1");
            }

            task.delete();
        });

        // The overlay that was hidden after parsing is shown again for the loading that exec
        // starts.
        NowLoading.setVisible(true, true);
        task.exec();
    }

    /// <summary>
    /// データを破棄する
    /// </summary>
    public void deleteData()
    {
        // Resets every deck, stage, raid and result field to null, 0, false or -1, then unloads
        // the asset bundle cache. enemyCatID is left as it is.
        deckData = null;
        friendDeckData = null;
        stageData = null;
        enemyData = null;
        enemySkillData = null;
        areaID = 0;

        resultHitNum = 0;
        resultStarNum = 0;
        battleStartCnt = 0;

        isRaid = false;
        raidUserID = -1;
        raidHp = -1;
        raidTimerCnt = -1;

        isNoContinue = false;

        resultBattleData = null;
        resultDropData = null;
        resultDropItemData = null;
        resultCatData = null;
        resultRewardData = null;
        resultFriendData = null;
        resultEventPointData = null;
        resultEventRewardData = null;

        resultRaidResultData = null;
        resultRaidRankingData = null;

        //AssetBundleCacheの破棄
        SceneBase.loadAssetbundle.unload(-1);
    }

    public bool battleRestartEnable()
    {

        // Returns true only for 1 to 99 starts. Both 0 (not started, or after deleteData) and 100
        // or more return false.
        if (battleStartCnt > 0 && battleStartCnt < 100)
        {
            return true;
        }

        return false;
    }

}
