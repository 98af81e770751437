// Stands in for the raid prefabs (not in the repository): home's raid panel and its windows, each
// with its script on the prefab's root; the parts src finds by path are blank children.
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
    };

    // Engine.PrefabBuilder's part for the raid prefabs (the panel's clone is found by name).
    public static void Prefab(string field, GameObject prefab)
    {
        Type t;
        if (!roots.TryGetValue(field, out t)) return;
        if (t == typeof(RaidInfoPanel)) prefab.name = "raidInfoPanel";
        prefab.AddComponent(t);
    }
}
