/*
 * Runs the friend list screen, which has two tabs (current friends, and requests made to the
 * player) and five sort orders. Changing friendType asks the server for that tab's list; the reply
 * is parsed into friendDatas and localUpdateView redraws the screen. Changing sortType only
 * re-sorts and redraws the list already held. Delete, accept and reject each confirm with a dialog
 * first, then call the server, and on success reload the current tab once the result dialog's yes
 * is pressed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SceneFriendList : MonoBehaviour
{
    /// <summary>
    /// The order of these values matters: localUpdateView uses the ordinal to index
    /// buttonSortType.targets, so LV maps to target 0 and CAT_ID to target 4.
    /// </summary>
    public enum SortType
    {
        LV, RECENT_PLAY, NEW_FRIEND, KANA, CAT_ID,
    }

    public UILabel labelNowFriend;
    public UILabel labelMaxFriend;

    public FriendList friendList;
    public NGUIButtonBase buttonToFriendNow;
    public NGUIButtonBase buttonToFriendOtherRequestMe;
    public GameObject spriteFriendNow;
    public GameObject spriteFriendOtherRequestMe;
    public ActiveManager buttonSortType;
    public FriendMain main;
    public GameObject dialogPopup;

    private Friend.Type _friendType = Friend.Type.FRIEND_NOW;
    /// <summary>
    /// Setting this always refetches from the server, even when the value is unchanged.
    /// </summary>
    public Friend.Type friendType
    {
        get
        {
            return _friendType;
        }
        set
        {
            _friendType = value;
            remoteUpdateView();
        }
    }

    private SortType _sortType;
    /// <summary>
    /// Setting this re-sorts locally without a server call, so friendDatas must already be loaded.
    /// </summary>
    public SortType sortType
    {
        get
        {
            return _sortType;
        }
        set
        {
            _sortType = value;
            localUpdateView();
        }
    }

    /// <summary>
    /// Each sort method only assigns sortType; the setter then sorts and redraws.
    /// </summary>
    public void SortByLv()
    {
        sortType = SortType.LV;
    }

    public void SortByRecentPlay()
    {
        sortType = SortType.RECENT_PLAY;
    }

    public void SortByNewFriend()
    {
        sortType = SortType.NEW_FRIEND;
    }

    public void SortByKana()
    {
        sortType = SortType.KANA;
    }

    public void SortByCatId()
    {
        sortType = SortType.CAT_ID;
    }

    void Awake()
    {
        // The tab buttons only assign friendType; its setter performs the reload.
        EventDelegate.Add(buttonToFriendNow.onClick, new EventDelegate(() =>
        {
            friendType = Friend.Type.FRIEND_NOW;
        }));
        EventDelegate.Add(buttonToFriendOtherRequestMe.onClick, new EventDelegate(() =>
        {
            friendType = Friend.Type.OTHER_REQUEST_I;
        }));

        // The maximum is read once, as a string, and shown unchanged.
        string playerMaxFriend = LoadDataBase<UserData>.Instance.userData.getValue<string>("friend_max_num");
        labelMaxFriend.text = playerMaxFriend;
    }

    public void remoteUpdateView()
    {
        NowLoading.setVisible(true);

        // status sends the tab as its integer value, and the reply is passed to
        // localUpdateViewByDBResult.
        Hashtable param = new Hashtable()
        {
            {"uniqueID", SceneBase.UUID},
            {"status", (int)friendType},
        };
        SceneBase.dbAccesser.loadStart("getFriends", "Friend", param, localUpdateViewByDBResult);
    }

    private List<FriendPrefabData> friendDatas;
    /// <summary>
    /// Builds a fresh list with one entry per server record and swaps it in whole. Convert accepts
    /// numbers or numeric strings; Enum.Parse accepts an enum name or a number as text and throws
    /// on anything else.
    /// </summary>
    public void localUpdateViewByDBResult(DBResult res)
    {
        NowLoading.setVisible(false);

        List<FriendPrefabData> newFriendDatas = new List<FriendPrefabData>();

        List<object> listFriendParams = (List<object>)res["result"];
        foreach (object rawFriendParam in listFriendParams)
        {
            Dictionary<string, object> friendParam = (Dictionary<string, object>)rawFriendParam;
            FriendPrefabData data = new FriendPrefabData();
            data.friendID = Convert.ToInt32(friendParam["friend_id"]);
            data.friendName = Convert.ToString(friendParam["friend_name"]);
            data.friendLv = Convert.ToInt32(friendParam["friend_player_lv"]);
            data.friendLastLoginTime = Convert.ToString(friendParam["friend_last_login_time"]);
            data.meetDate = Convert.ToString(friendParam["last_update_time"]);
            data.catID = Convert.ToInt32(friendParam["cat_id"]);
            data.catLv = Convert.ToInt32(friendParam["cat_lv"]);
            data.catElement = (ElementConst)Enum.Parse(typeof(ElementConst), friendParam["cat_element"].ToString());
            data.catRarity = (RarityConst)Enum.Parse(typeof(RarityConst), friendParam["cat_rarity"].ToString());
            newFriendDatas.Add(data);
        }
        friendDatas = newFriendDatas;

        localUpdateView();
    }
   
    /// <summary>
    /// The friend count label is refreshed only on the current-friends tab, because the other tab
    /// lists requests. The active tab's button is disabled and its marker is shown.
    /// </summary>
    public void localUpdateView()
    {
        if (friendType == Friend.Type.FRIEND_NOW)
        {
            labelNowFriend.text = friendDatas.Count.ToString();
        }
        buttonToFriendNow.isEnabled = friendType != Friend.Type.FRIEND_NOW;
        buttonToFriendOtherRequestMe.isEnabled = friendType != Friend.Type.OTHER_REQUEST_I;
        spriteFriendNow.gameObject.SetActive(friendType == Friend.Type.FRIEND_NOW);
        spriteFriendOtherRequestMe.gameObject.SetActive(friendType == Friend.Type.OTHER_REQUEST_I);

        // Sorts the shared list in place before handing it to the list view, then marks the sort
        // button at the enum's index through setUnique.
        sort(friendDatas, sortType);
        buttonSortType.setUnique(buttonSortType.targets[(int)sortType], true);

        friendList.setData(friendDatas, friendType);
        Debug.Log(sortType);
    }

   
    /// <summary>
    /// Sorts in place. LV negates the comparison so the highest level comes first. The two time
    /// fields compare y with x, so the larger string comes first. Names sort ascending with
    /// culture-aware string comparison, and cat IDs sort ascending. List.Sort is not stable, so
    /// entries with equal keys may change order between calls.
    /// </summary>
    private static void sort(List<FriendPrefabData> datas, SortType t)
    {
        if (t == SortType.LV)
        {
            datas.Sort((x, y) => -x.friendLv.CompareTo(y.friendLv));
        }
        else if (t == SortType.RECENT_PLAY)
        {
            datas.Sort((x, y) => y.friendLastLoginTime.CompareTo(x.friendLastLoginTime));
        }
        else if (t == SortType.NEW_FRIEND)
        {
            datas.Sort((x, y) => y.meetDate.CompareTo(x.meetDate));
        }
        else if (t == SortType.KANA)
        {
            datas.Sort((x, y) => x.friendName.CompareTo(y.friendName));
        }
        else if (t == SortType.CAT_ID)
        {
            datas.Sort((x, y) => x.catID.CompareTo(y.catID));
        }
    }

    /// <summary>
    /// Opens a friend's detail view, passing the current tab type along with the ID.
    /// </summary>
    public void toDetail(int friendID)
    {
        main.toDetail(friendID, friendType);
    }

    /// <summary>
    /// Asks for confirmation first; the server call runs only from the dialog's yes callback.
    /// </summary>
    public void delete(int friendID)
    {
        DialogPopup.popup(dialogPopup, "フレンドを解除するにゃ？", string.Empty, () =>
        {
            NowLoading.setVisible(true);

            Hashtable param = new Hashtable()
            {
                {"uniqueID", SceneBase.UUID},
                {"friendID", friendID},
            };
            SceneBase.dbAccesser.loadStart("deleteFriend", "Friend", param, delegate(DBResult res)
            {
                NowLoading.setVisible(false);
                bool success = res.getNestResult("result").getValue<bool>("success");
                string msg = res.getNestResult("result").getValue<string>("msg");
                if (success)
                {
                    // The count label is updated at once by parsing its own text; the full reload
                    // happens only when the result dialog's yes is pressed.
                    labelNowFriend.text = (int.Parse(labelNowFriend.text) - 1).ToString();
                    DialogPopup.popup(dialogPopup, "フレンドを解除したにゃ！", yesCallback: remoteUpdateView);
                }
                else
                {
                    // On failure the server message is shown and nothing reloads.
                    DialogPopup.popup(dialogPopup, msg);
                }
            });
        }, type: DialogPopup.Type.IIE_HAI);
    }

    public void acceptApply(int friendID)
    {
        DialogPopup.popup(dialogPopup, "フレンド申請を許可するにゃ？", string.Empty, () =>
        {
            NowLoading.setVisible(true);

            Hashtable param = new Hashtable()
            {
                {"uniqueID", SceneBase.UUID},
                {"friendID", friendID},
            };
            SceneBase.dbAccesser.loadStart("acceptFriendApply", "Friend", param, delegate(DBResult res)
            {
                NowLoading.setVisible(false);

                bool success = res.getNestResult("result").getValue<bool>("success");
                string msg = res.getNestResult("result").getValue<string>("msg");
                if (success)
                {
                    // Accepting a request adds a friend, so the current count goes up by one.
                    labelNowFriend.text = (int.Parse(labelNowFriend.text) + 1).ToString();
                    DialogPopup.popup(dialogPopup, "フレンドになったにゃ！", yesCallback: remoteUpdateView);
                }
                else
                {
                    DialogPopup.popup(dialogPopup, msg);
                }
            });
        }, type: DialogPopup.Type.IIE_HAI);
    }

    public void rejectApply(int friendID)
    {
        DialogPopup.popup(dialogPopup, "フレンド申請を拒否するにゃ？", string.Empty, () =>
        {
            NowLoading.setVisible(true);

            Hashtable param = new Hashtable()
            {
                {"uniqueID", SceneBase.UUID},
                {"friendID", friendID},
            };
            SceneBase.dbAccesser.loadStart("denyFriendApply", "Friend", param, delegate(DBResult res)
            {
                NowLoading.setVisible(false);

                bool success = res.getNestResult("result").getValue<bool>("success");
                string msg = res.getNestResult("result").getValue<string>("msg");
                if (success)
                {
                    // Rejecting leaves the friend count unchanged; only the list reloads.
                    DialogPopup.popup(dialogPopup, "拒否したのにゃ！", yesCallback: remoteUpdateView);
                }
                else
                {
                    DialogPopup.popup(dialogPopup, msg);
                }
            });
        }, type: DialogPopup.Type.IIE_HAI);
    }
}
