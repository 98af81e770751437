/*
 * Loads another user's home for display: homeInit shows the loading screen and requests the
 * FriendHome init data, and gotoFriendHome, its callback, stores the user and deck results, queues
 * sprite loads on a TaskAsset and queues the move to the friendHome scene after them. Each queued
 * load calls task.delete() from its completion callback. The callback passed to homeInit is kept
 * in a field and runs only when execCallback is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ふれんど情報を取得してきます。
/// </summary>
public class FriendHomeData : LoadDataBase<FriendHomeData>
{
    public DBResult userData = null;
    public DBResult deckData = null;
    public VoidCallback callback = null;
    /// <summary>
    /// Background IDs indexed by room number from zero; room_max decides how many are loaded.
    /// </summary>
    int[] idList = new int[]{1,2,3,4};
    
    /// <summary>
    /// homeMainの初期化。
    /// </summary>
    /// <returns>The init.</returns>
    public void homeInit(int roomUserID, VoidCallback callback_ = null)
    {
		NowLoading.setVisible(true, true); // ローディング画面を表示
		NowLoading.fadeIn();
        this.callback = callback_;
        
        Hashtable parameter = new Hashtable{
			{"uniqueID", SceneBase.UUID},
			{"roomUserID", roomUserID},
		};

        SceneBase.dbAccesser.loadStart("init", "FriendHome", parameter, this.gotoFriendHome, true, false);
    }

    public void gotoFriendHome(DBResult res){
        DBResult result = res.getNestResult("result");

        this.userData = result.getNestResult("UserData");
        DBResult userCatData = result.getNestResult("UserCatData");
        this.deckData  = userCatData;
        
        TaskAsset task = new TaskAsset();

        for (int i = 0; i < HomeMain.PARTY_MAX; i++) {
            // Decks are keyed deckNo1 up to deckNo followed by PARTY_MAX; a missing key reads as
            // null through the DBResult indexer and that deck is skipped.
            IDictionary<string, object> userDeck = (IDictionary<string, object>)this.deckData["deckNo" + (i+1)];
            if(userDeck != null)
            {
                // Entries are read by position, so a deck with three entries reads deckOrder1
                // through deckOrder3.
                for (int j = 0; j < userDeck.Count; j++) {
                    Debug.Log((IDictionary<string, object>)userDeck["deckOrder"+(j+1)]);
                    DBResult catRes = new DBResult((IDictionary<string, object>)userDeck["deckOrder"+(j+1)]);
                    task.add(()=>{
                        Util.getBaseCatSprite(catRes.getValue("cat_id",0), catRes.getValue("cat_color",0),delegate(Sprite[] obj){
                            task.delete();
                        });
                    });

                    // Accessory sprites are queued only for the first deck.
                    if( i == 0)
                    {
                        // アクセサリーの読み込み
                        List<object> dbUserAccessoryList = (List<object>)catRes["accessory"];
                        if( dbUserAccessoryList != null )
                        {
                            foreach( Dictionary<string, object> dict in dbUserAccessoryList )
                            {
                                var data = dict;
                                task.add(()=>{
                                Util.getAccessorySprite(int.Parse(data["accessory_id"].ToString()), delegate(Sprite obj){
                                        task.delete();
                                    }, "m");
                                });
                            }
                        }
                    }
                }
            }
        }

        // A room_max of 2 queues backgrounds 1 and 2 from idList.
        int maxRoom = this.userData.getValue("room_max",0);

        for (int i = 0; i < maxRoom;i++) {
            var id = idList[i];
            task.add(()=>{
                Util.getHomeBgSprite(id,delegate(Sprite obj){
                    task.delete();
                });
            });
        }

        // Queued last, after every sprite load.
        task.add(()=>{
            SceneBase.moveScene("friendHome");
            task.delete();
        });
        NowLoading.setVisible(true, true); // ローディング画面を表示
        task.exec();
    }
    
    /// <summary>
    /// 画像の取得終わりにコールバック
    /// </summary>
    public void execCallback()
    {
        if(this.callback != null) callback();
    }
}
