/*
 * Fetches the accessory list for one gacha type and keeps it sorted. initAccessoryGachaList stores
 * the optional callback and sends the request. gotoAccessoryGachaList rebuilds accessoryDataList
 * from "DataAccessory", sorts it, runs the stored callback and then hides the overlay. The
 * callback field is overwritten by every call, so overlapping requests all use the most recent
 * callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// アクセサリガチャ一覧のデータクラス
public class AccessoryGachaListData : LoadDataBase<AccessoryGachaListData>
{
    VoidCallback callback;          // ロード完了時に呼ばれるコールバック関数へのポインタ
    public List<ACCESSORY_GACHA_LIST_ITEM_DATA> accessoryDataList = new List<ACCESSORY_GACHA_LIST_ITEM_DATA>();    //アクセサリ一覧

    public int count
    {
        get { return accessoryDataList.Count; }
    }

    public void initAccessoryGachaList(int gachaType, VoidCallback callback = null)
    {
        NowLoading.setVisible(true, true);
        this.callback = callback;

        Hashtable query = new Hashtable() {
            {"uniqueID", SceneBase.UUID},
            {"gachaType", gachaType},
        };
        SceneBase.dbAccesser.loadStart("initAccessoryGachaList", "AccessoryGacha", query, gotoAccessoryGachaList);
    }

    // アクセサリ一覧ロード完了時処理
    void gotoAccessoryGachaList(DBResult res)
    {
        Debug.Log("gotoAccessoryGachaList");

        DBResult result = res.getNestResult("result");

        TaskAsset task = new TaskAsset();

        List<object> accessoryArray = (List<object>)result["DataAccessory"];
        // The list is replaced rather than cleared, so any reference to the previous list keeps
        // the old items.
        accessoryDataList = new List<ACCESSORY_GACHA_LIST_ITEM_DATA>();
        foreach (object cat in accessoryArray)
        {
            ACCESSORY_GACHA_LIST_ITEM_DATA temp = new ACCESSORY_GACHA_LIST_ITEM_DATA();
            temp.accessory_data = new DB_DATA_ACCESSORY(cat);
            accessoryDataList.Add(temp);
        }
        //デフォルトは並び替えをする
        sortData();
        // The callback runs only when one was given, and it runs before the overlay is hidden.
        if (this.callback != null)
            this.callback();
        NowLoading.setVisible(false, false);
    }

    //アクセサリデータを並び替える
    public void sortData(int type = 0)
    {
        // type is ignored. The sort is always by rarity descending, then accessory_id descending,
        // using the key rarity*10000+id. For example, rarity 3 with id 12 gives 30012, which comes
        // before rarity 2 with id 9999 (29999). This ordering holds only while ids stay below
        // 10000.
        accessoryDataList.Sort((x, y) => sortOrder((int)x.accessory_data.rarity * 10000 + x.accessory_data.accessory_id,
                                       (int)y.accessory_data.rarity * 10000 + y.accessory_data.accessory_id, false));
    }

    /// <summary>
    /// When asc is false it returns y - x, which gives List.Sort a descending order.
    /// </summary>
    int sortOrder(int x, int y, bool asc)
    {
        if (asc == true)
            return x - y;
        else
            return y - x;
    }
}
