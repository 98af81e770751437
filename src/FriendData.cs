/*
 * Requests the current user's friend list with status 2 while the loading screen shows, then hides
 * it, keeps the response in friendsDataRes and moves to the friend scene.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ふれんど情報を取得してきます。
/// </summary>

public class FriendData : LoadDataBase<FriendData>
{
    /// <summary>
    /// ふれんど一覧のDB情報を格納。
    /// </summary>
    public DBResult friendsDataRes = null;

    /// <summary>
    /// 初期化。
    /// </summary>
    public void friendInit()
    {
        NowLoading.setVisible(true, true); // ローディング画面を表示

        Hashtable parameter = new Hashtable{
            {"uniqueID",SceneBase.UUID},
            {"status",2},
        };

        SceneBase.dbAccesser.loadStart("getFriends", "Friend", parameter, (DBResult res) =>
        {
            NowLoading.setVisible(false, false); // ローディング画面を非表示
            // The whole response is kept, not its nested result entry.
            this.friendsDataRes = res;
            SceneBase.moveScene("friend");
        }, true, false);
    }

}
