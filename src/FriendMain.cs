/*
 * Root of the friend scene, switching between the list and detail views and opening search. Start
 * shows the list filled from cached FriendData with no request, while toListReloadData refetches
 * it. toDetail calls "getFriendDetail" and copies the response into a CardDetailData and a
 * FriendPrefabData. It stores the attached accessories in AccessoryData, then hides the list and
 * hands both objects to SceneFriendDetail. toHome starts the home load and destroys this object.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// フレンドシーンのメイン部分
/// </summary>
public class FriendMain : MonoBehaviour
{
    public GameObject confirmDialogPopup;
    public SceneFriendList sceneList;
    public SceneFriendDetail sceneDetail;
    public SceneFriendSearch sceneSearch;
    /// <summary>
    /// フレンド用のデータベースを格納する(Listが全てフレンドのデータ)
    /// </summary>
    List<FriendPrefabData> friendDatas;

    void Start()
    {
        transform.parent = GameObject.Find("Panel").transform;
        // Destroys the object named "UI1" when the scene opens.
        Destroy(GameObject.Find("UI1")); // 邪魔になるのでデストロイする。
        
        toList(); // フレンド画面に表示する。
        // Fills the list from the friend response already cached in FriendData.
        sceneList.localUpdateViewByDBResult( LoadDataBase< FriendData >.Instance.friendsDataRes ); // リストビューに格納。(通信無し)
    }

    /// <summary>
    /// フレンドリストに遷移させて、且つデータベースからリロードしてフレンドリストに表示する。
    /// </summary>
    public void toListReloadData()
    {
        // Switches views first so the list is visible while the refetch runs.
        toList();
        sceneList.remoteUpdateView();
    }

    /// <summary>
    /// Toggles only the list and detail views. Search is a separate popup.
    /// </summary>
    public void toList()
    {
        sceneList.gameObject.SetActive(true);
        sceneDetail.gameObject.SetActive(false);
    }

    /// <summary>
    /// 詳細ビューに遷移
    /// </summary>
    /// <param name="friendId"></param>
    /// <param name="friendType"></param>
    public void toDetail(int friendId, Friend.Type friendType)
    {
        NowLoading.setVisible(true, true);
        var table = new Hashtable()
        {
            {"uniqueID", SceneBase.UUID},
            {"friendID", friendId}
        };
        // The loading indicator is hidden at the start of the handler, before parsing.
        SceneBase.dbAccesser.loadStart("getFriendDetail", "Friend", table, (res) =>
        {
            NowLoading.setVisible(false);

            var result = res.getNestResult("result");

            var data = new CardDetailData();
            var friend = new FriendPrefabData();

            // Every getValue has a fallback for a missing key: ints become 0, strings null,
            // element FIRE and rarity N.
            data.user_cat_id = result.getValue< Int32 >( "user_cat_id", 0 );
            data.cat_id = result.getValue<Int32>("cat_id", 0);
            data.chara_id = result.getValue<Int32>("cat_chara_id", 0);
            data.cat_color = result.getEnumValue< CatColorConst >( "cat_color", 0 );
            data.element = result.getEnumValue<ElementConst>("element", ElementConst.ELEMENT_TYPE_FIRE);
            data.cat_rarity = result.getEnumValue<RarityConst>("cat_rarity", RarityConst.RARITY_N);
            data.cat_name = result.getValue<string>("cat_name", null);
            // 詳細画面用にソートしたArray[]の格納順にないので、インデックスのズレを直しています
            data.weapon_type = CatWeaponNameConst.catWeaponName[ result.getValue< Int32 >( "weapon_type", 0 ) - 1 ];
            data.cat_love = result.getValue<string>("cat_love", null);
            data.cat_lv = result.getValue<string>("cat_lv", null);
            data.cat_max_lv = result.getValue<string>("cat_max_lv", null);
            data.cat_exp = result.getValue<string>("cat_exp", null);
            data.cat_next_exp = result.getValue<string>("cat_next_exp", null);
            data.cat_start_exp = result.getValue<string>("cat_start_exp", null);
            data.cat_max_hp = result.getValue<string>("cat_max_hp", null);
            data.cat_love_max_hp = result.getValue<string>("cat_love_max_hp", null);
            data.cat_love_atk = result.getValue<string>("cat_love_atk", null);
            data.cat_hp = result.getValue<string>("cat_hp", null);
            data.cat_atk = result.getValue<string>("cat_atk", null);
            data.cat_speed = result.getValue<string>("cat_speed", null);
            // The server keys differ from the field names here: "cat_max_hp_camera_plus" and, on
            // the next line, "cat_atk_camera_plus".
            data.cat_camera_bonus_hp = result.getValue<string>("cat_max_hp_camera_plus", null);
            data.cat_camera_bonus_atk = result.getValue<string>("cat_atk_camera_plus", null);
            data.cat_skill_name = result.getValue<string>("cat_skill_name", null);
            data.cat_skill_comment = result.getValue<string>("cat_skill_comment", null);
            data.cat_leader_skill_name = result.getValue<string>("cat_leader_skill_name", null);
            data.cat_leader_skill_comment = result.getValue<string>("cat_leader_skill_comment", null);
            data.cat_age = result.getValue<string>("cat_age", null);
            data.cat_birthday = result.getValue<string>("cat_birthday", null);
            data.cat_hobby = result.getValue<string>("cat_hobby", null);
            data.cat_talent = result.getValue<string>("cat_talent", null);
            data.cat_like = result.getValue<string>("cat_like", null);
            data.cat_hate = result.getValue<string>("cat_hate", null);
            data.cat_detail = result.getValue<string>("cat_detail", null);
            data.cat_comment = result.getValue<string>("cat_comment", null);
            data.cast_name = result.getValue<string>("cast_name", null);
            data.illustrator_name = result.getValue<string>("illustrator_name", null);
            data.evo_step_num = result.getValue<int>("evo_step_num", 0);
            data.cat_combo_max = result.getValue< string >( "combo_max", null );

            // Only ID, name and level are filled in the friend object. They are read through the
            // indexer and Convert, not getValue, so they have no fallback. The remaining fields
            // keep their defaults.
            friend.friendID = Convert.ToInt32(result["user_id"]);
            friend.friendName = Convert.ToString(result["player_name"]);
            friend.friendLv = Convert.ToInt32(result["player_lv"]);

            // Stored in the shared AccessoryData and replaced on each detail request.
            LoadDataBase< AccessoryData >.Instance.dbAttachAccessory = (List<object>)result["AttachAccessory"];

            // The views switch only after the response arrives, so the list stays visible during
            // the request.
            sceneList.gameObject.SetActive(false);
            sceneDetail.gameObject.SetActive(true);
            sceneDetail.setData(data, friend, friendType);
        });
    }

    // フレンド検索ボタンを押した時のMethod
    public void toSearch()
    {
        // Takes the player's own code from user data, turns dots into spaces and passes it to the
        // search popup.
        string str = LoadDataBase< UserData >.Instance.userData.getValue<string>("player_code", null);
        str = str.Replace(".", " ");

        // フレンド検索ボタン
        sceneSearch.popup(str);
    }

    public void toHome()
    {
        // Starts the home load before this scene object is destroyed.
        LoadDataBase<HomeData>.Instance.homeInit();
        
        Destroy(gameObject);
    }

}
