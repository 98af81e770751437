/*
 * When created, attaches itself under "Panel" and adds one friend entry built from BattleData's
 * resultFriendData. The entry is placed under the "window" child. Each field is read by key, with
 * 0 as the default where one is given, and rarity and element are cast from ints to their enums.
 */
using UnityEngine;

public class FriendRequestWindow : MonoBehaviour {

    //プレファブ
    public GameObject friendPrefab;

    // Use this for initialization
    void Awake()
    {
        transform.parent = GameObject.Find("Panel").transform;

        GameObject brank = Instantiate(friendPrefab) as GameObject;
        // player_name is the only field read without a default value; the other six fall back to
        // 0.
        brank.GetComponent<SelectFriendButton>().setParam(LoadDataBase<BattleData>.Instance.resultFriendData.getValue<int>("user_id", 0),
                                                     LoadDataBase<BattleData>.Instance.resultFriendData.getValue<string>("player_name"),
                                                     LoadDataBase<BattleData>.Instance.resultFriendData.getValue<int>("player_lv", 0),
                                                     LoadDataBase<BattleData>.Instance.resultFriendData.getValue<int>("cat_id", 0),
                                                     (RarityConst)LoadDataBase<BattleData>.Instance.resultFriendData.getValue<int>("cat_rarity", 0),
                                                     (ElementConst)LoadDataBase<BattleData>.Instance.resultFriendData.getValue<int>("element", 0),
                                                     LoadDataBase<BattleData>.Instance.resultFriendData.getValue<int>("cat_lv", 0),
                                                     false, false);
        brank.transform.parent = transform.FindChild("window").transform;
        // Assigning the parent keeps the world transform and so changes localScale; this resets x
        // and y to 1 and leaves z at 0.
        brank.transform.localScale = new Vector3 (1, 1);
    }
}
