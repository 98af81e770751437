/*
 * Holds a user's paw points and remaining use time for one area, fixed at construction.
 */
using UnityEngine;

/// <summary>
/// ユーザー情報を入れる箱型。
/// </summary>
public class UserRaidNPData
{
    public int area_id { get; private set; }
    public int nikukyu_point { get; private set; }
    public int use_left_time { get; private set; }

    public UserRaidNPData(int area_id_, int nikukyu_point_, int use_left_time_)
    {
        this.area_id = area_id_;
        this.nikukyu_point = nikukyu_point_;
        this.use_left_time = use_left_time_;
    }
}
