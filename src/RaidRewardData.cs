/// <summary>
/// レイド討伐報酬情報一時格納用
/// </summary>
public class RaidRewardData
{
    public int area_id { get; private set; }
    public int raid_lv { get; private set; }
    public int reward_type { get; private set; }
    public int reward_id { get; private set; }
    public int reward_num { get; private set; }
    public string reward_name { get; private set; }

    /// <summary>
    /// Copies each argument into the property of the same name; the setters are private, so the
    /// values are fixed once the reward entry has been constructed.
    /// </summary>
    public RaidRewardData(int area_id_, int raid_lv_, int reward_type_, int reward_id_, int reward_num_, string reward_name_)
    {
        this.area_id = area_id_;
        this.raid_lv = raid_lv_;
        this.reward_type = reward_type_;
        this.reward_id = reward_id_;
        this.reward_num = reward_num_;
        this.reward_name = reward_name_;
    }
}
