/// <summary>
/// Collects a player's raid state in one place: the appear and damage lists start empty, while the
/// reward list, point data and discover state stay null until assigned. isRaidPopAnimation starts
/// false.
/// </summary>
public class RaidData
{
    public System.Collections.Generic.List<UserRaidAppearData> userRaidAppearDataList = new System.Collections.Generic.List<UserRaidAppearData>();
    public System.Collections.Generic.List<UserRaidDamageData> userRaidDamageDataList = new System.Collections.Generic.List<UserRaidDamageData>();
    public UserRaidNPData userRaidNPData;
    public System.Collections.Generic.List<RaidRewardData> raidRewardDataList;
    public RaidDiscoverState raidDiscoverState;
    public int userRaidLv, minRaidBattleCount, maxRaidBattleCount, userRaidStatus;
    public bool isUserRaidWin;
    public bool isRaidPopAnimation = false; // トップに戻って来た時に退却演出を表示するためのフラグ
}
