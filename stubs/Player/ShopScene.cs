// Stands in for the shop scene (not in the repository): ShopMain and the scene's buttons (door,
// legal pages, the two clerks), the Noah handler the offer button needs, and the prefabs whose
// parts the shop code finds by name (item window tabs per payment type, the item's buy button
// and picture, the scroll window, the item detail window and its close button).
using UnityEngine;

static class ShopScene
{
    public static void Build()
    {
        // The buttons wake before ShopMain, which gives the door its action.
        Engine.CreateRoot("ButtonDoor", typeof(ShopButtonDoor));
        Engine.CreateRoot("Title", typeof(ShopTitle));
        Engine.CreateRoot("BG", typeof(ShopBg));
        Engine.CreateRoot("Navi", typeof(ShopNavi));
        // 1: the specified commercial transactions page, 2: the payment services page.
        Engine.CreateRoot("ButtonTokuteiSyouhou", typeof(ShopButtonOpenURL)).GetComponent<ShopButtonOpenURL>().mode = 1;
        Engine.CreateRoot("ButtonShikinKessai", typeof(ShopButtonOpenURL)).GetComponent<ShopButtonOpenURL>().mode = 2;
        Engine.CreateRoot("ShopButtonHome", typeof(ShopButtonHome));
        Engine.CreateRoot("ButtonHakase", typeof(ButtonHakase));
        Engine.CreateRoot("ButtonSayo", typeof(ButtonSayo));
        if (GameObject.Find("NoahHandler") == null) Engine.CreateRoot("NoahHandler", typeof(NoahHandler));
        // NGUI's UI root: 360 UI units a world unit, as the scroll windows' touch tests count.
        GameObject.Find("Panel").transform.localScale = Vector3.one / 360f;

        ShopMain main = Engine.CreateRoot("shopMain", typeof(ShopMain)).GetComponent<ShopMain>();
        main.ShopItemWindowPrefab = Prefab("ShopItemWindow");
        ItemWindow(main.ShopItemWindowPrefab);
        main.offerButton = Prefab("ButtonOffer", typeof(ButtonOffer));
    }

    // Engine.PrefabBuilder's part for the quick shop (InstantShop) of the continue, camera and
    // camera gacha screens: the shop's item window.
    public static void FillPrefab(string field, GameObject prefab)
    {
        if (field == "ButtonContinueYes.shopWindowPrefab" || field.EndsWith(".itemWindowPrefab")) ItemWindow(prefab);
    }

    static void ItemWindow(GameObject window)
    {
        window.AddComponent<ShopItemWindow>();
        // tab0 lists what is bought with money, tab1-3 what is exchanged for bells, gold bells, fish.
        for (int i = 0; i < 4; i++)
            Engine.CreateChild(window, "tab" + i, typeof(ShopButtonItemTab), typeof(UI2DSprite), typeof(BoxCollider))
                .GetComponent<ShopButtonItemTab>().paymentType = i + 1;
        Engine.CreateChild(window, "btnClose", typeof(ShopButton), typeof(BoxCollider));
        ShopItemWindow w = window.GetComponent<ShopItemWindow>();
        w.scrollGameObjectWindowPrefab = Prefab("ScrollGameObjectWindow", typeof(ScrollGameObjectWindow), typeof(UIPanel));
        // The list's clip region: the screen's width and the whole list's height.
        w.scrollGameObjectWindowPrefab.GetComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 1280f, 20000f);
        w.shopItemPrefab = Prefab("shopItem", typeof(ShopItem), typeof(ShopItemScreenName));
        GameObject button = Engine.CreateChild(w.shopItemPrefab, "Button", typeof(ShopButtonItemAction), typeof(BoxCollider));
        Engine.CreateChild(button, "ShopMode");
        Engine.CreateChild(button, "ExchangeMode");
        ButtonShopItemDetailWindowOpen open = Engine.CreateChild(w.shopItemPrefab, "SpriteItem", typeof(UI2DSprite), typeof(ButtonShopItemDetailWindowOpen))
            .GetComponent<ButtonShopItemDetailWindowOpen>();
        open.openPrefab = Prefab("ShopItemDetailWindow", typeof(ShopItemDetailWindow));
        Engine.CreateChild(open.openPrefab, "ButtonShopItemDetailWindowClose", typeof(ButtonShopItemDetailWindowClose))
            .GetComponent<ButtonShopItemDetailWindowClose>().closePrefab = open.openPrefab;
    }

    static GameObject Prefab(string name, params System.Type[] scripts)
    {
        GameObject go = (GameObject)Resources.Load(name, typeof(GameObject));
        foreach (System.Type t in scripts) go.AddComponent(t);
        return go;
    }
}
