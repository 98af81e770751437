/*
 * Holds one discovered raid as read-only values taken from the constructor. stage_id is not passed
 * in but is derived from the area and raid level.
 */
using UnityEngine;

/// <summary>
/// レイド発見者データ。
/// </summary>
public class UserRaidAppearData
{
    public int user_id { get; private set; }
    public int area_id { get; private set; }
    public int stage_id { get; private set; }
    public string raid_name { get; private set; }
    public int raid_lv { get; private set; }
    public int max_hp { get; private set; }
    public int left_hp { get; private set; }
    public int appear_left_time { get; private set; }
    public string discover_name { get; private set; }

    public UserRaidAppearData(int user_id_, int area_id_, string raid_name_, int raid_lv_, int max_hp_, int left_hp_, int appear_left_time_, string discover_name_)
    {
        this.user_id = user_id_;
        this.area_id = area_id_;
        this.raid_name = raid_name_;
        this.raid_lv = raid_lv_;
        this.max_hp = max_hp_;
        this.left_hp = left_hp_;
        this.appear_left_time = appear_left_time_;
        this.discover_name = discover_name_;
        // The stage is offset from the area by the raid level, counting from 1: area 10 at level 3
        // gives stage 12, and level 1 gives the area ID itself.
        this.stage_id = this.area_id + this.raid_lv - 1;
    }
}
