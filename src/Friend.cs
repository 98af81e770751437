/*
 * One row of the friend list. setData fills the SelectFriendButton and shows the button set for
 * the relationship Type. Each action forwards the stored friendId to SceneFriendList, or, for
 * gotoFriendHome, loads that friend's home. Every action first checks the tap height so taps
 * outside the visible band are ignored.
 */
using UnityEngine;

public class Friend : MonoBehaviour
{
    public SelectFriendButton selectFriendButton;
    public ActiveManager activeManager;
    public SceneFriendList scene;

    int friendId;

    /// <summary>
    /// Lower limit of the accepted tap band, in the scaled units used by the actions below.
    /// </summary>
    const float disablePosY = -460;

    const float startPosY = 560;

    /// <summary>
    /// Values start at 1 because setData subtracts 1 to index activeManager.targets, e.g.
    /// FRIEND_NOT (3) shows targets[2].
    /// </summary>
    public enum Type
    {
        OTHER_REQUEST_I = 1,
        FRIEND_NOW = 2,
        FRIEND_NOT = 3
    }

    public void setData(FriendPrefabData data, Type type)
	{
        friendId = data.friendID;
        // The last argument is true only for current friends.
        selectFriendButton.setParam(data.friendID, data.friendName, data.friendLv, data.catID, data.catRarity, data.catElement, data.catLv, type == Type.FRIEND_NOW);
        activeManager.setUnique(activeManager.targets[(int)type - 1], true);
	}

    public void toDetail()
    {
        // Scales the hit's y by 360, and only values strictly between -460 and 560 count. For
        // example, y 1.5 gives 540 and is accepted, while 1.6 gives 576 and is ignored.
        float tapPosY = Util.hitPos.y * 360;

        if (tapPosY > disablePosY && tapPosY < startPosY)
        {
            scene.toDetail(friendId);
        }
    }

    public void delete()
    {
        float tapPosY = Util.hitPos.y * 360;

        if (tapPosY > disablePosY && tapPosY < startPosY)
        {
            scene.delete(friendId);
        }
    }

    public void acceptApply()
    {
        float tapPosY = Util.hitPos.y * 360;

        if (tapPosY > disablePosY && tapPosY < startPosY)
        {
            scene.acceptApply(friendId);
        }
    }

    public void rejectApply()
    {
        float tapPosY = Util.hitPos.y * 360;

        if (tapPosY > disablePosY && tapPosY < startPosY)
        {
            scene.rejectApply(friendId);
        }
    }

    /// <summary>
    /// フレンドの家へ遷移
    /// </summary>
    public void gotoFriendHome()
    {
        float tapPosY = Util.hitPos.y * 360;

        if (tapPosY > disablePosY && tapPosY < startPosY)
        {
            // Once the friend's home data loads, the callback refetches the friend list data.
            LoadDataBase<FriendHomeData>.Instance.homeInit(friendId, () =>
            {
                // フレンドリストのデータを再取得する
                LoadDataBase<FriendData>.Instance.friendInit();
            });
        }
    }
}
