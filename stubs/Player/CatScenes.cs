// Stands in for the deck and cat list scenes (not in the repository): their main script and title,
// and the prefabs with the parts their code finds by name or reads from fields (deck and slot
// buttons, the deck cat, element tabs, sort buttons, the reserve cat and its lock, the card's
// accessory slots, the summary zone's tabs and OK button, the card's power-up window).
using System;
using UnityEngine;

static class CatScenes
{
    public static void BuildDeck()
    {
        DeckEditMain main = Engine.CreateRoot("deckEditMain", typeof(DeckEditMain)).GetComponent<DeckEditMain>();
        Engine.CreateRoot("titleDeck");
        main.reserveZonePrefab = ReserveZone();
        main.SortMenuPrefab = SortMenu();
        main.buttonHomePrefab = Prefab("buttonHomePrefab", typeof(DeckEditButtonHome));
        main.buttonReturnPrefab = Prefab("buttonReturnPrefab", typeof(DeckEditButtonReturn));
        main.buttonOpenSortMenuPrefab = Prefab("buttonOpenSortMenuPrefab", typeof(DeckEditOpenSortMenuButton));
        main.accessorySlotPrefab = Prefab("accessorySlotPrefab", typeof(AccessorySlot));
        main.editAutoButtonPrefab = Prefab("editAutoButtonPrefab", typeof(DeckEditButtonAuto));
        main.itemUseWindow = GrowthScenes.ItemUseWindow();
        main.deckZonePrefab = Prefab("deckZonePrefab", typeof(DeckZone));
        main.deckZonePrefab.GetComponent<DeckZone>().DeckCatPrefab = Prefab("DeckCatPrefab", typeof(DeckCat));
        for (int i = 1; i <= 4; i++)
        {
            Engine.CreateChild(main.deckZonePrefab, "deckButton" + i, typeof(DeckEditDeckSelectButton)).GetComponent<DeckEditDeckSelectButton>().deckID = i;
            Engine.CreateChild(main.deckZonePrefab, "catPos" + i, typeof(DeckEditCatPosButton)).GetComponent<DeckEditCatPosButton>().order = i;
        }
        Engine.CreateChild(main.deckZonePrefab, "removeButton", typeof(DeckEditRemoveButton));
    }

    public static void BuildCatList()
    {
        CatListMain main = Engine.CreateRoot("catListMain", typeof(CatListMain)).GetComponent<CatListMain>();
        Engine.CreateRoot("titleCatList");
        main.reserveZonePrefab = ReserveZone();
        main.SortMenuPrefab = SortMenu();
        main.buttonHomePrefab = Prefab("buttonHomePrefab", typeof(DeckEditButtonHome));
        main.buttonReturnPrefab = Prefab("buttonReturnPrefab", typeof(DeckEditButtonReturn));
        main.buttonOpenSortMenuPrefab = Prefab("buttonOpenSortMenuPrefab", typeof(DeckEditOpenSortMenuButton));
        main.accessorySlotPrefab = Prefab("accessorySlotPrefab", typeof(AccessorySlot));
        main.itemUseWindow = GrowthScenes.ItemUseWindow();
        main.CatSummaryZonePrefab = Prefab("CatSummaryZonePrefab", typeof(CatSummaryZone));
        GameObject tab = Engine.CreateChild(main.CatSummaryZonePrefab, "tab");
        Engine.CreateChild(tab, "BtnCatList", typeof(DeckEditButton));
        Engine.CreateChild(tab, "BtnRemove", typeof(DeckEditButton));
        Engine.CreateChild(Engine.CreateChild(main.CatSummaryZonePrefab, "RemoveMode"), "btnOK", typeof(DeckEditButton));
    }

    // The reserve cats' zone: an element tab each, and the reserve cat with its lock button and its check mark, off.
    internal static GameObject ReserveZone()
    {
        GameObject zone = Prefab("reserveZonePrefab", typeof(ReserveZone));
        string[] tabs = { "tabAll", "tabFire", "tabWater", "tabWind", "tabShine", "tabDark" };
        for (int i = 0; i < tabs.Length; i++)
            Engine.CreateChild(zone, tabs[i], typeof(DeckEditElementSelectButton)).GetComponent<DeckEditElementSelectButton>().elementFilter =
                i == 0 ? global::ReserveZone.FILTER_ELEMENT.ALL : (global::ReserveZone.FILTER_ELEMENT)(1 << i);
        GameObject cat = Prefab("reserveCat", typeof(ReserveCat), typeof(ScreenName));
        Engine.CreateChild(cat, "btnLock", typeof(DeckEditLockButton));
        Engine.CreateChild(cat, "Check").SetActive(false);
        zone.GetComponent<ReserveZone>().reserveCatPrefab = cat;
        return zone;
    }

    // The sort menu: a button per order, and the close button.
    static GameObject SortMenu()
    {
        GameObject menu = Prefab("SortMenuPrefab", typeof(DeckEditSortMenu));
        foreach (ReserveZone.SORT_KEY key in Enum.GetValues(typeof(ReserveZone.SORT_KEY)))
            if (key > global::ReserveZone.SORT_KEY.CANCEL)
                Engine.CreateChild(menu, "sortbtn", typeof(DeckEditSortButton), typeof(ScreenName)).GetComponent<DeckEditSortButton>().sort = key;
        Engine.CreateChild(menu, "closeBtn", typeof(DeckEditSortButton)).GetComponent<DeckEditSortButton>().sort = global::ReserveZone.SORT_KEY.IGNORE;
        return menu;
    }

    static GameObject Prefab(string name, params Type[] scripts)
    {
        GameObject go = (GameObject)Resources.Load(name, typeof(GameObject));
        foreach (Type t in scripts) go.AddComponent(t);
        return go;
    }
}
