// Stands in for the growth windows and effects of the cat scenes (prefabs not in the repository):
// the window prefabs of inspector fields with the parts their scripts find by name, and the
// effects with their clips' events (EffectClip).
using System;
using System.Linq;
using UnityEngine;

static class GrowthScenes
{
    // The detail scene: catDetailMain and its power-up window.
    public static void Detail()
    {
        Engine.CreateRoot("catDetailMain", typeof(CatDetailMain)).GetComponent<CatDetailMain>().itemUseWindow = ItemUseWindow();
    }

    // A card's power-up window (the detail, deck and cat list scenes): count label, + and - buttons, and its effect.
    public static GameObject ItemUseWindow()
    {
        GameObject window = Prefab("itemUseWindow", typeof(ItemUseWindow));
        foreach (string part in new[] { "listNum", "buttonPlus", "buttonMinus" }) Engine.CreateChild(window, part);
        window.GetComponent<ItemUseWindow>().effectPrefab = Clip(Prefab("powerUpEffect", typeof(PowerUpEffect)), "eatStart", "eatEnd");
        return window;
    }

    // The cat pot scene: nekonabeEditMain, the reserve cats (as the deck's), the pot's two places,
    // the fusion and awakening windows and their effects.
    public static void Nekonabe()
    {
        NekonabeEditMain main = Engine.CreateRoot("nekonabeEditMain", typeof(NekonabeEditMain)).GetComponent<NekonabeEditMain>();
        main.reserveZonePrefab = CatScenes.ReserveZone();
        main.nekonabeZonePrefab = Prefab("nekonabeZonePrefab", typeof(NekonabeZone));
        for (int i = 1; i <= 2; i++)
            Engine.CreateChild(main.nekonabeZonePrefab, "catPos" + i, typeof(DeckEditCatPosButton)).GetComponent<DeckEditCatPosButton>().order = i;
        main.itemUseWindow = Prefab("itemUseWindow", typeof(NekonabeItemUseWindow));
        main.itemUseWindow.GetComponent<NekonabeItemUseWindow>().effectPrefab = Clip(Prefab("nekonabeEffect", typeof(NekonabeEffect)), Goro);
        main.itemUseWindow_Kakusei = Prefab("itemUseWindow_Kakusei", typeof(KakuseiItemUseWindow));
        main.itemUseWindow_Kakusei.GetComponent<KakuseiItemUseWindow>().effectPrefab =
            Clip(Prefab("awakeEffect", typeof(AwakeEffect)), Goro.Concat(new[] { "awakeFinish", "finishEffect" }).ToArray());
    }

    static readonly string[] Goro = { "goroStart", "animeEffect1", "animeEffect2", "animeEffect3", "animeEffect4", "animeEffect5", "animeEffect6" };

    // Engine.PrefabBuilder's part for these prefabs: the cafe menu's fruit-list button and an order
    // button a growth ("ButtonCafeMenuOrderDamageUp" ...), the order window's effect.
    public static void Prefab(string field, GameObject prefab)
    {
        if (field == "ButtonCafe.cafeWindowPrefab")
        {
            Engine.CreateChild(prefab, "ButtonCafeItemList", typeof(ButtonCafeItemList));
            foreach (ButtonCafeMenuOrder.CatCafeOrderType type in Enum.GetValues(typeof(ButtonCafeMenuOrder.CatCafeOrderType)))
                Engine.CreateChild(prefab, "ButtonCafeMenuOrder" + type, typeof(ButtonCafeMenuOrder)).GetComponent<ButtonCafeMenuOrder>().m_OrderType = type;
        }
        if (field == "cafeMenuController.cafeOrderPrefab")
            prefab.AddComponent<cafeOrderController>().m_EffectObj = Clip(Prefab("happyUpEffect", typeof(HappyUpEffect)), "eatStart", "eatEnd");
    }

    static GameObject Prefab(string name, params Type[] scripts)
    {
        GameObject go = (GameObject)Resources.Load(name, typeof(GameObject));
        foreach (Type t in scripts) go.AddComponent(t);
        return go;
    }

    static GameObject Clip(GameObject go, params string[] events)
    {
        go.AddComponent<EffectClip>().events = events;
        return go;
    }
}
