// Stands in for the accessory gacha, its result and the accessory book scenes (not in the
// repository): their main scripts and the prefabs with the parts their code reads from fields
// (the lottery buttons, the fish window and its buttons, the reveal with its clip's events, the
// lineup list, the book's page buttons).
using System;
using UnityEngine;

static class AccessoryScenes
{
    public static void Gacha()
    {
        AccessoryGachaMain main = Engine.CreateRoot("accessoryGachaMain", typeof(AccessoryGachaMain)).GetComponent<AccessoryGachaMain>();
        main.accessoryGachaLabelPrefab = Prefab("accessoryGachaLabelPrefab", typeof(AccessoryGachaLabel));
        GameObject gacha = main.accessoryGachaPrefab = Prefab("accessoryGachaPrefab", typeof(AccessoryGacha));
        gacha.GetComponent<AccessoryGacha>().normalButton = Engine.CreateChild(gacha, "ButtonAccessoryGachaNormal", typeof(ButtonAccessoryGachaNormal));
        Engine.CreateChild(gacha, "ButtonAccessoryGachaHome", typeof(ButtonAccessoryGachaHome));
        GameObject list = Prefab("listPrefab", typeof(accessoryGachaListController));
        list.GetComponent<accessoryGachaListController>().itemDataPrefab = Prefab("itemDataPrefab");
        Engine.CreateChild(list, "accessoryGachaListButtonExit", typeof(accessoryGachaListButtonExit));
        Engine.CreateChild(gacha, "accessoryGachaButton_Free", typeof(accessoryGachaButton_Free)).GetComponent<accessoryGachaButton_Free>().listPrefab = list;
        Engine.CreateChild(gacha, "accessoryGachaButton_Rare", typeof(accessoryGachaButton_Rare)).GetComponent<accessoryGachaButton_Rare>().listPrefab = list;
        GameObject fish = gacha.GetComponent<AccessoryGacha>().fishWindowPrefab = Prefab("fishWindowPrefab", typeof(AccessoryGachaFishWindow));
        AccessoryGachaFishWindow window = fish.GetComponent<AccessoryGachaFishWindow>();
        window.buttonOK = Engine.CreateChild(fish, "ButtonAccessoryGachaFishWinOK", typeof(ButtonAccessoryGachaFishWinOK)).GetComponent<ButtonAccessoryGachaFishWinOK>();
        window.buttonOK.gachaFishWindow = window;
        Engine.CreateChild(fish, "ButtonAccessoryGachaFishWinClose", typeof(ButtonAccessoryGachaFishWinClose)).GetComponent<ButtonAccessoryGachaFishWinClose>().gachaFishWindow = window;
    }

    // The reveal's clip shows the white flash, then the name and the share panel.
    public static void Result()
    {
        GameObject reveal = Prefab("accessoryGachaResultPrefab", typeof(AccessoryGachaResult));
        reveal.AddComponent<EffectClip>().events = new[] { "displayWhite", "displayText" };
        Engine.CreateRoot("accessoryGachaResultMain", typeof(AccessoryGachaResultMain)).GetComponent<AccessoryGachaResultMain>().accessoryGachaResultPrefab = reveal;
    }

    // The book: its page buttons beside the main script.
    public static void Box()
    {
        Engine.CreateRoot("accessoryBoxMain", typeof(AccessoryBoxMain));
        Engine.CreateRoot("AccessoryBoxButtonPrevPage", typeof(AccessoryBoxButtonPrevPage));
        Engine.CreateRoot("AccessoryBoxButtonNextPage", typeof(AccessoryBoxButtonNextPage));
    }

    static GameObject Prefab(string name, params Type[] scripts)
    {
        GameObject go = (GameObject)Resources.Load(name, typeof(GameObject));
        foreach (Type t in scripts) go.AddComponent(t);
        return go;
    }
}
