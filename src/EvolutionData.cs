/*
 * Fetches a cat's evolution state from the Evolution controller and performs the evolution,
 * keeping the latest server answers in public fields. GetCatEvolutionCondition and Evolution each
 * reset condition to UNKNOWN and fill condition and the data fields only when their loadStart
 * callback runs, so until then the fields hold reset or earlier values. The condition response
 * also replaces the shared UserData and AccessoryData state. initCatDetail chains
 * GetCatEvolutionCondition into deck setup and a move to the detail scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 進化データクラス。
/// </summary>
public class EvolutionData : LoadDataBase<EvolutionData> {

    /// <summary>
    /// Server values arrive as integers and are cast directly, so member order must match the
    /// server's numbering; a number with no member stays an undeclared enum value.
    /// </summary>
    public enum Condition
    {
        UNKNOWN = 0,            // 初期値
        OK,                     // 進化可能
        NG_NOT_EXIST_EVOLUTION_ID,  // NG:進化対象のカットIDが存在しない
        NG_GOLD_BELL_SHORTAGE,  // NG:ゴールドベル不足
        NG_NOT_ENOUGH_LEVEL,    // レベル不足（イリスちゃん）
        NG_NOT_ENOUGH_STAGE_PROGRESS,  // NG:クエスト進行状況が進化に達していない
        NG_ITEM_SHORTAGE,       // NG:進化に必要な素材が足りていない
        NG_NOT_ENOUGH_LOVE,     // NG:ふれあいレベル不足
    }

    // member field
    public Condition condition = Condition.UNKNOWN;
    public bool evolutionSucceed = false;   // 進化成功フラグ：進化合成に成功してるか
    public int evolutionCatIDBefore = 0;
    public int evolutionCatIDAfter = 0;

    public object dbUserCatData = null;
    public object dbDataCat = null;
    public object dbDataCatSkill = null;
    public object dbDataCatLeaderSkill = null;
    public object dbUserData = null;
    public object dbUserItem = null;
    public object dbDataStatus = null;
    public DBResult dbDropCat = null;
    
    public void GetCatEvolutionCondition(int userCatID, EvolutionDataCallBack cbFunc = null)
	{
		// Reset first, so code reading condition before the response arrives sees UNKNOWN rather
		// than the previous cat's state.
		this.condition = Condition.UNKNOWN;

        Hashtable parameter = new Hashtable{
			{"uniqueID", SceneBase.UUID},
			{"userCatID", userCatID},
		};

        SceneBase.dbAccesser.loadStart("getCatEvolutionCondition", "Evolution", parameter, delegate(DBResult res) {

            DBResult rs = res.getNestResult("result");

            // getValue infers int from the default 0, so a missing condition maps to UNKNOWN.
            this.condition = (Condition)rs.getValue("condition", 0);
            this.dbUserCatData = rs.getValue<object>("USER_CAT_DATA", null);
            this.dbDataCat = rs.getValue<object>("DATA_CAT", null);
            this.dbDataCatSkill = rs.getValue<object>("CAT_SKILL", null);
            this.dbDataCatLeaderSkill = rs.getValue<object>("CAT_LEADER_SKILL", null);
            this.dbUserData = rs.getValue<object>("USER_DATA", null);
            this.dbUserItem = rs.getValue<object>("USER_ITEM", null);
            this.dbDataStatus = rs.getValue<object>("CAT_STATUS_DATA", null);

            // ユーザーデータ更新
            LoadDataBase<UserData>.Instance.userData = rs.getNestResult("USER_DATA");

            // ネコの装備アクセサリー情報
            LoadDataBase<AccessoryData>.Instance.dbAttachAccessory = (List<object>)rs["AttachAccessory"];
            LoadDataBase<AccessoryData>.Instance.dbUserCatAccessorySlotNum = rs.getValue<int>("accessory_slot_num", 0);
            
            // The callback receives the three data fields just stored, after the shared user and
            // accessory data have been replaced.
            if(cbFunc != null) cbFunc(this.dbDataCat, this.dbDataCatSkill, this.dbDataCatLeaderSkill);
            
        }, true, false);
	}

    public void GetStatusData(VoidCallback func = null)
    {
        Hashtable parameter = new Hashtable{
			{"uniqueID", SceneBase.UUID},
		};
        SceneBase.dbAccesser.loadStart("getCatStatus", "Evolution", parameter, delegate(DBResult res) {

            DBResult rs = res.getNestResult("result");
            // Only the status data is refreshed; every other field keeps its value.
            this.dbDataStatus = rs.getValue<object>("CAT_STATUS_DATA", null);
            if (func != null)
            {
                func();
            }
        }, true, false);
    }

   
    public void Evolution(int userCatID, VoidCallback cbFunc = null)
    {
        this.condition = Condition.UNKNOWN;

        Hashtable parameter = new Hashtable{
			{"uniqueID", SceneBase.UUID},
			{"userCatID", userCatID},
		};

        SceneBase.dbAccesser.loadStart("Evolution", "Evolution", parameter, delegate(DBResult res) {

            DBResult rs = res.getNestResult("result");

            this.condition = (Condition)rs.getValue("condition", 0);
            // evolutionSucceed comes from the response key update and is false when that key is
            // absent.
            this.evolutionSucceed = rs.getValue<bool>("update", false);
            this.dbDropCat = rs.getNestResult("drop_cat");  // ドロップキャット（特殊進化や分岐進化で呼び方が違う）

            DBResult resDataCat = rs.getNestResult("DATA_CAT");
            // The before and after IDs both come from the DATA_CAT entry, as cat_id and
            // evo_after_id.
            this.evolutionCatIDBefore = resDataCat.getValue<int>("cat_id", 0);
            this.evolutionCatIDAfter = resDataCat.getValue<int>("evo_after_id", 0);
            
            if(cbFunc != null) cbFunc();

        }, false, false);
    }


    public void initCatDetail(int userCatId, VoidCallback callbackFunc = null)
    {
        
        // The scene changes only when the condition response supplied both USER_CAT_DATA and
        // DATA_CAT; otherwise callbackFunc is never stored and nothing further happens.
        GetCatEvolutionCondition(userCatId,
            delegate(object dataCat, object dataCatSkill, object dataCatLeaderSkill)
            {
				Debug.Log("==============!!!!!!!!!!!!!!!!! initCatDetail(): call back from GetCatEvolutionCondition()");
                // 必要なデータが揃ってなければ移動させない
                if (this.dbUserCatData != null && this.dbDataCat != null)
                {
                    // 進化の時にバトルリーダーのユーザーキャットIDを参照してしまう為、現在のユーザーキャットIDを参照するように初期化
                    LoadDataBase<UserCatDeckData>.Instance.deckEditInit(delegate()
                    {
                        // The close callback is stored before the scene change is requested.
                        CatDetailMain.callbackClose = callbackFunc;
                        SceneBase.moveScene("detail");
                    },
                    userCatId);
                }
            });
    }
    
}
