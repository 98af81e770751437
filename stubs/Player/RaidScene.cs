// Stands in for the raid prefabs (not in the repository): home's raid panel and its windows, the
// battle's raid timer and result windows, each with its script on the prefab's root; the parts src
// finds by path are blank children.
using System;
using System.Collections.Generic;
using UnityEngine;

static class RaidScene
{
    static readonly Dictionary<string, Type> roots = new Dictionary<string, Type>
    {
        ["HomeMain.raidInfoPanelPrefab"] = typeof(RaidInfoPanel),
        ["HomeMain.raidPospAnimationPrefab"] = typeof(RaidPopAnimation),
        ["RaidInfoPanel.raidEnemyWindowPrefab"] = typeof(RaidEnemyWindow),
        ["RaidEnemyWindow.raidEnemyItemPrefab"] = typeof(RaidEnemyWindowItem),
        ["RaidEnemyWindow.raidRewardWindowPrefab"] = typeof(RaidRewardWindow),
        ["RaidRewardWindow.raidRewardItemPrefab"] = typeof(RaidRewardWindowItem),
        ["RaidEnemyWindow.raidCostWindowPrefab"] = typeof(RaidCostWindow),
        ["RaidCostWindow.raidEnemyItemPrefab"] = typeof(RaidEnemyWindowItem),
        ["RaidCostWindow.raidDamageLabelPrefab"] = typeof(RaidDamageLabel),
        ["RaidCostWindow.raidFriendWindowPrefab"] = typeof(RaidFriendWindow),
        ["RaidFriendWindow.raidFriendWindowItemPrefab"] = typeof(RaidFriendWindowItem),
        ["RaidFriendWindow.raidMemberWindowPrefab"] = typeof(RaidMemberWindow),
        ["BattleMain.raidTimerPrefab"] = typeof(RaidTimerLabel),
        ["Clear.raidResultPrefab"] = typeof(RaidResultWindow),
        ["Clear.raidRankingPrefab"] = typeof(RaidRankingWindow),
        ["Lose.raidRankingPrefab"] = typeof(RaidRankingWindow),
    };

    // Engine.PrefabBuilder's part for the raid prefabs (the panel's clone is found by name).
    public static void Prefab(string field, GameObject prefab)
    {
        Type t;
        // The member window's OK button shows no stage-condition icon, only hides its base.
        if (field == "RaidMemberWindow.storyOkButtonPrefab") Engine.CreateChild(Engine.CreateChild(prefab, "icon"), "iconBase");
        if (!roots.TryGetValue(field, out t)) return;
        if (t == typeof(RaidInfoPanel)) prefab.name = "raidInfoPanel";
        // Home's panel is at scale 1: the friend list counts touches in UI units (hit × 360).
        if (t == typeof(RaidFriendWindow)) prefab.transform.localScale = Vector3.one / 360f;
        prefab.AddComponent(t);
    }
}
