// Stands in for the story scene (not in the repository): storyMain, and the prefabs whose parts
// its code lists rather than finds by name (the stage-condition icons of the OK and stage buttons).
using System;
using UnityEngine;

static class StoryScene
{
    static readonly string[] Icons =
    {
        "iconBase", "iconFireCat", "iconWaterCat", "iconWindCat", "iconLightCat", "iconDarkCat", "iconSlashCat", "iconStrikeCat",
        "iconShootCat", "iconMagicCat", "iconBrownCat", "iconGrayCat", "iconPinkCat", "iconBlackCat", "iconBlueCat", "iconWhiteCat",
    };

    public static void Build()
    {
        storyMain main = Engine.CreateRoot("storyMain", typeof(storyMain)).GetComponent<storyMain>();
        Engine.CreateRoot("storyBase");
        // NGUI's UI root: 360 UI units a world unit, as the scroll windows' touch tests count.
        GameObject.Find("Panel").transform.localScale = Vector3.one / 360f;
        main.storyOkButtonPrefab = WithIcons("storyOkButton", typeof(StoryOkButton));
        main.SelectStageButtonPrefab = WithIcons("selectStageButton", typeof(SelectStageButton));
    }

    static GameObject WithIcons(string name, Type script)
    {
        GameObject go = (GameObject)Resources.Load(name, typeof(GameObject));
        go.AddComponent(script);
        GameObject icon = Engine.CreateChild(go, "icon");
        foreach (string i in Icons) Engine.CreateChild(icon, i);
        return go;
    }
}
