/*
 * Plain data for one friend, filled from server results and passed to list rows and the detail
 * view.
 */
using UnityEngine;

public class FriendPrefabData
{
    public int friendID;
    public string friendName;
    public int friendLv;
    public string friendLastLoginTime;
    public string meetDate;
    public int catID;
    public int catLv;
    public ElementConst catElement;
    public RarityConst catRarity;
}
