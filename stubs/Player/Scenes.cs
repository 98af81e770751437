// Stands in for the game's scenes (not in the repository): each scene the code loads, as the root
// objects its code finds (by name or by type) and the scripts they hold. The rest of a scene is
// blank placeholders made by the engine.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Scenes
{
    static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
    {
        ["mediaPlayer"] = () => Root("mediaPlayerMain", typeof(MediaPlayerMain)),
        ["title"] = () => Root("titleMain", typeof(TitleMain)),
        ["load"] = () => { Root("UI", typeof(NowLoading)); Root("specView"); },
        ["home"] = () =>
        {
            // The information window's field has no "Prefab" in its name: its prefab is made here.
            GameObject info = (GameObject)Resources.Load("informationWindow", typeof(GameObject));
            BuildPrefab("HomeMain.informationWindow", info);
            Engine.CreateRoot("homeMain", typeof(HomeMain)).GetComponent<HomeMain>().informationWindow = info;
        },
        ["story"] = StoryScene.Build,
        ["battle"] = BattleScene.Build,
        ["scenario1"] = () => Root("scenarioMain", typeof(ScenarioMain), typeof(Utage.AdvEngineStarter)),
        ["birth"] = () =>
        {
            // The birth prefab: its clip's events flash, then show the cat's name and words.
            GameObject birth = (GameObject)Resources.Load("birth", typeof(GameObject));
            birth.AddComponent<Birth>();
            birth.AddComponent<EffectClip>().events = new[] { "displayWhite", "displayText" };
            Engine.CreateRoot("birthMain", typeof(BirthMain)).GetComponent<BirthMain>().birthPrefab = birth;
        },
        ["birthConnect"] = () => Root("birthConnectMain", typeof(BirthConnectMain)),
        ["shop"] = ShopScene.Build,
        ["deck"] = CatScenes.BuildDeck,
        ["catList"] = CatScenes.BuildCatList,
        ["detail"] = GrowthScenes.Detail,
        ["nekonabe"] = GrowthScenes.Nekonabe,
        // friend, mission and camera have no SceneBase of their own: the empty rankingMain, on an
        // object of its own (their main scripts destroy themselves on leaving), holds the scene's
        // server access; "UI1" is what their main script destroys.
        ["friend"] = () =>
        {
            Root("friendMain", typeof(FriendMain)); Root("rankingMain", typeof(rankingMain)); Root("UI1");
            Root("sceneList", typeof(SceneFriendList)); Root("sceneDetail", typeof(SceneFriendDetail)); Root("sceneSearch", typeof(SceneFriendSearch));
        },
        ["friendHome"] = () => Root("friendHomeMain", typeof(FriendHomeMain)),
        ["mission"] = () => { Root("missionMain", typeof(MissionMain)); Root("rankingMain", typeof(rankingMain)); Root("UI1"); },
        // The camera's picture is one, for CameraMain and the shutter button.
        ["camera"] = () =>
        {
            QuickShopPanel();
            Root("cameraMain", typeof(CameraMain)); Root("rankingMain", typeof(rankingMain)); Root("UI1");
            Root("cameraTexture", typeof(CameraTexture)); Root("TakePhotoButton", typeof(TakePhotoButton));
        },
        ["cameraGacha"] = () => { QuickShopPanel(); Root("CameraGachaMain", typeof(CameraGachaMain)); Root("cameraGachaController", typeof(CameraGachaController)); },
        ["accessoryGacha"] = AccessoryScenes.Gacha,
        ["AccessoryGachaResult"] = AccessoryScenes.Result,
        ["accessoryBox"] = AccessoryScenes.Box,
        ["album"] = AlbumScene.Build,
    };

    // The parts of the prefabs that the code instantiates from an inspector field ("Script.field"),
    // each named after its script.
    static readonly Dictionary<string, Type[]> prefabs = new Dictionary<string, Type[]>
    {
        ["HomeMain.UIPrefab"] = new[]
        {
            typeof(HomePlayerName), typeof(HomePlayerLv), typeof(HomePlayerExp), typeof(HomePlayerBell),
            typeof(HomePlayerFish), typeof(HomePlayerCan), typeof(MilkNum), typeof(HomePresentNum),
            typeof(HomeMissionItemNum), typeof(HomeNoticeNum), typeof(HomeFriendRequestNum),
            typeof(ButtonBattle),
            typeof(ButtonPresent), typeof(ButtonMission),
            typeof(ButtonMoveNext), typeof(ButtonMoveBack), typeof(ButtonHomeAdvertisement),
            typeof(ButtonCat), typeof(ButtonShop), typeof(ButtonCamera),
            typeof(ButtonAccessoryGacha), typeof(ButtonAccessoryBox),
            typeof(ButtonAlbum), typeof(ButtonRanking), typeof(ButtonVoteList),
            typeof(ButtonMenu), typeof(ButtonNotice),
        },
        ["ButtonMenu.menuPrefab"] = new[]
        {
            typeof(ButtonMenuClose), typeof(ButtonMenuRename), typeof(ButtonMenuOption), typeof(ButtonMenuHelp), typeof(ButtonMenuFriend),
            typeof(ButtonMenuExchange), typeof(ButtonMenuCode), typeof(ButtonMenuDeviceChange), typeof(ButtonMenuInvite),
        },
        ["ButtonMenuOption.optionPrefab"] = new[] { typeof(ButtonOptionClose) },
        ["ButtonBattleMenuOption.optionPrefab"] = new[] { typeof(ButtonOptionClose) },
        ["NoticeMain.uniWebViewerWindowPrefab"] = new[] { typeof(ButtonUniWebViewerWindowClose) },
        ["HelpMain.uniWebViewerWindowPrefab"] = new[] { typeof(ButtonUniWebViewerWindowClose) },
        ["HomeMain.spreadPrefab"] = new[] { typeof(ButtonSpread) },
        ["ButtonSpread.spreadWindowPrefab"] = new[] { typeof(ButtonSpreadExec), typeof(ButtonSpreadClose) },
        ["HomeMain.informationWindow"] = new[] { typeof(ButtonInformationClose) },
        ["HomeMain.partyPrefab"] = new[] { typeof(ButtonUseCan) },
        ["CameraGachaMain.cameraNGachaPrefab"] = new[] { typeof(ButtonCameraGachaSelf) },
        ["CameraGachaMain.cameraRGachaPrefab"] = new[] { typeof(ButtonCameraGachaOne), typeof(ButtonCameraGachaMulti), typeof(ButtonCameraGachaList_Rare) },
        ["CameraGachaMain.cameraSRGachaPrefab"] = new[] { typeof(ButtonCameraGachaSR), typeof(ButtonCameraGachaList_SR) },
        ["ButtonCameraGachaList_Rare.listPrefab"] = new[] { typeof(cameraGachaListButtonExit) },
        ["ButtonCameraGachaList_SR.listPrefab"] = new[] { typeof(cameraGachaListButtonExit) },
        ["CameraMain.cameraGachaListPrefab"] = new[] { typeof(cameraGachaListButtonExit) },
        ["ButtonPresent.presentPrefab"] = new[] { typeof(GiftListArea), typeof(ButtonCollectAllGifts) },
        ["ButtonMenuCode.serialCodePrefab"] = new[] { typeof(ButtonSerialCodeSubmit) },
        ["ButtonMenuDeviceChange.deviceChangePasswordPrefab"] = new[] { typeof(ButtonIdCopytoClipboard), typeof(ButtonDeviceChangePasswordSubmit) },
        ["TitleMain.deviceChangeCodeInputPrefab"] = new[] { typeof(ButtonDeviceChangeCodeSubmit), typeof(ButtonDeviceChangeClose) },
        ["HomeMain.birthDayPrefab"] = new[] { typeof(ButtonBirthdayPopupClose) },
        ["FriendHomeMain.UIPrefab"] = new[]
        {
            typeof(FriendHomeName), typeof(FriendHomeLv), typeof(ButtonFriendHomeBack), typeof(ButtonFriendRoomMoveNext), typeof(ButtonFriendRoomMoveBack),
        },
        ["ButtonFriendRoomMoveNext.roomMovePrefab"] = new[] { typeof(RoomMoveAnimation) },
        ["ButtonFriendRoomMoveBack.roomMovePrefab"] = new[] { typeof(RoomMoveAnimation) },
        ["ButtonCat.catSelectPrefab"] = new[] { typeof(ButtonCatSelectDeck), typeof(ButtonCatSelectList), typeof(ButtonCatSelectPot) },
        ["ButtonMoveNext.roomMovePrefab"] = new[] { typeof(RoomMoveAnimation) },
        ["ButtonMoveBack.roomMovePrefab"] = new[] { typeof(RoomMoveAnimation) },
        ["HomeMain.nekojarasiPrefab"] = new[] { typeof(NekojarasiStartButton), typeof(NekojarasiUseNormal), typeof(NekojarasiUseMofuMofu) },
    };

    // Scripts on a prefab's root object; the parts' fields of their type point at them.
    static readonly Dictionary<string, Type[]> prefabRoots = new Dictionary<string, Type[]>
    {
        ["HomeMain.nekojarasiPrefab"] = new[] { typeof(NekojarasiMain) },
        ["ButtonCat.catSelectPrefab"] = new[] { typeof(HomeCatSelect) },
        ["ButtonPresent.presentPrefab"] = new[] { typeof(GiftMain) },
        ["GiftListArea._giftPrefab"] = new[] { typeof(GiftPrefab) },
        ["MissionMain.jobPrefabPrototype"] = new[] { typeof(MissionPrefab) },
        ["FriendList.prefab"] = new[] { typeof(Friend) },
        ["ButtonMenuCode.serialCodePrefab"] = new[] { typeof(SerialCodeMain) },
        ["ButtonMenuInvite.invitePrefab"] = new[] { typeof(InviteCodeMain) },
        ["ButtonMenuDeviceChange.deviceChangePasswordPrefab"] = new[] { typeof(DeviceChangePasswordInputMain) },
        ["TitleMain.deviceChangeCodeInputPrefab"] = new[] { typeof(DeviceChangeCodeInputMain) },
        ["HomeMain.birthDayPrefab"] = new[] { typeof(BirthdayPopup) },
        ["ButtonMenu.menuPrefab"] = new[] { typeof(HomeMenu) },
        ["ButtonMenuOption.optionPrefab"] = new[] { typeof(OptionMain) },
        ["ButtonBattleMenuOption.optionPrefab"] = new[] { typeof(OptionMain) },
        ["ButtonNotice.noticePrefab"] = new[] { typeof(NoticeMain) },
        ["EventBanner.noticePrefab"] = new[] { typeof(NoticeMain) },
        ["ButtonMenuHelp.helpPrefab"] = new[] { typeof(HelpMain) },
        ["ButtonSpread.spreadWindowPrefab"] = new[] { typeof(SpreadWindow) },
        ["HomeMain.informationWindow"] = new[] { typeof(HomeInformation) },
        ["ButtonVoteList.votePrefab"] = new[] { typeof(voteController) },
    };

    // Fields of prefab roots that src sets itself ("Script.field"): their placeholder stays inactive.
    static readonly string[] setByCode = { "GiftPrefab._main" };

    // Parts that src finds by a name of their own (FindChild), not their script's.
    static readonly Dictionary<Type, string> partNames = new Dictionary<Type, string>
    {
        [typeof(ButtonUseCan)] = "buttonCan",
        [typeof(ButtonVoteList)] = "buttonVoteList",
        // "a/b": b under a blank a (a close button destroys its parent's parent)
        [typeof(ButtonSpread)] = "root/button",
        [typeof(ButtonMenuClose)] = "frame/ButtonMenuClose",
        [typeof(ButtonInformationClose)] = "frame/ButtonInformationClose",
        [typeof(ButtonBirthdayPopupClose)] = "frame/ButtonBirthdayPopupClose",
    };

    // Prefabs whose clones src finds by name ("homeUI(Clone)").
    static readonly Dictionary<string, string> prefabNames = new Dictionary<string, string>
    {
        ["HomeMain.UIPrefab"] = "homeUI", ["HomeMain.spreadPrefab"] = "buttonSpread", ["ButtonSpread.spreadWindowPrefab"] = "spreadWindow",
        ["HomeMain.eventBannerManagerPrefab"] = "EventBannerManager", ["HomeMain.eventBannerPrefab"] = "EventBanner",
    };

    static void Root(string name, params Type[] scripts) { Engine.CreateRoot(name, scripts); }

    // NGUI's UI root of a scene with the quick shop (InstantShop): 360 UI units a world unit, as
    // the shop's touch tests count, its origin 375 units right of the screen's centre, where the
    // quick shop's offset centres it.
    public static void QuickShopPanel()
    {
        GameObject.Find("Panel").transform.localScale = Vector3.one / 360f;
        GameObject.Find("Panel").transform.localPosition = new Vector3(375f / 360f, 0f, 0f);
    }

    // Engine.PrefabBuilder.
    public static void BuildPrefab(string field, GameObject prefab)
    {
        Type[] parts, roots;
        string name;
        GrowthScenes.Prefab(field, prefab);
        ShopScene.FillPrefab(field, prefab);
        AlbumScene.Prefab(field, prefab);
        RaidScene.Prefab(field, prefab);
        if (prefabNames.TryGetValue(field, out name)) prefab.name = name;
        if (!prefabRoots.TryGetValue(field, out roots)) roots = Type.EmptyTypes;
        foreach (Type t in roots)
        {
            Component root = prefab.AddComponent(t);
            foreach (string code in setByCode)
                if (code.StartsWith(t.Name + "."))
                {
                    System.Reflection.FieldInfo f = t.GetField(code.Substring(t.Name.Length + 1));
                    if (f.GetValue(root) == null) f.SetValue(root, Engine.CreateChild(prefab, f.Name, f.FieldType).GetComponent(f.FieldType));
                    ((Component)f.GetValue(root)).gameObject.SetActive(false);
                }
        }
        // The story's and the raid's party icons: each picks its own party.
        if (field.EndsWith(".DeckSelectInterfacePrefab"))
            for (int i = 1; i <= 4; i++)
                Engine.CreateChild(prefab, "RoomIcon" + i, typeof(DeckSelectButton)).GetComponent<DeckSelectButton>().NextRoom = i;
        // A friend row: its select button hangs under a plain object, no scroll window for the
        // button to make of it (the row stays in the list's grid).
        if (field == "FriendList.prefab")
        {
            GameObject row = new GameObject("row");
            row.transform.parent = prefab.transform;
            prefab.GetComponent<Friend>().selectFriendButton.transform.parent = row.transform;
        }
        // The gacha's and camera's naming window: its parent is left empty in the inspector (a
        // destroyed object reads as Unity's None), so it opens under Panel.
        if (field.EndsWith(".userCatNameInputWindowPrefab"))
        {
            GameObject none = new GameObject("None");
            UnityEngine.Object.DestroyImmediate(none);
            prefab.AddComponent<UserCatNameInputWindow>().parentGameObject = none;
        }
        if (prefabs.TryGetValue(field, out parts))
            foreach (Type t in parts)
            {
                if (!partNames.TryGetValue(t, out name)) name = t.Name;
                int slash = name.LastIndexOf('/');
                GameObject parent = slash < 0 ? prefab : prefab.transform.Find(name.Substring(0, slash)).gameObject;
                Component part = Engine.CreateChild(parent, name.Substring(slash + 1), t).GetComponent(t);
                // A window's close button destroys the window.
                if (t.GetField("closePrefab") != null) t.GetField("closePrefab").SetValue(part, prefab);
                foreach (System.Reflection.FieldInfo f in t.GetFields())
                    if (Array.IndexOf(roots, f.FieldType) >= 0)
                    {
                        UnityEngine.Object.DestroyImmediate(((Component)f.GetValue(part)).gameObject);
                        f.SetValue(part, prefab.GetComponent(f.FieldType));
                    }
                // and the roots' fields of the part's type at the part
                foreach (Type r in roots)
                    foreach (System.Reflection.FieldInfo f in r.GetFields())
                        if (f.FieldType == t)
                        {
                            Component blank = (Component)f.GetValue(prefab.GetComponent(r));
                            if (blank != null) UnityEngine.Object.DestroyImmediate(blank.gameObject);
                            f.SetValue(prefab.GetComponent(r), part);
                        }
            }
    }

    // Engine.SceneBuilder: every scene has the NGUI panel prefabs go under and a main camera
    // (the additive "load" scene joins the scene that has them).
    public static void Build(string name)
    {
        Action build;
        if (!table.TryGetValue(name, out build))
        {
            Console.WriteLine("error: no scene named " + name);
            return;
        }
        if (name != "load")
        {
            Root("Panel");
            Root("Main Camera", typeof(Camera));
        }
        build();
    }
}
