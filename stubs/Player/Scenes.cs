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
        ["home"] = () => Root("homeMain", typeof(HomeMain)),
        ["story"] = StoryScene.Build,
        ["battle"] = BattleScene.Build,
        ["scenario1"] = () => Root("scenarioMain", typeof(ScenarioMain), typeof(Utage.AdvEngineStarter)),
        ["birth"] = () => Root("birthMain", typeof(BirthMain)),
        ["birthConnect"] = () => Root("birthConnectMain", typeof(BirthConnectMain)),
        ["shop"] = () =>
        {
            Root("shopMain", typeof(ShopMain));
            Root("ButtonDoor", typeof(ShopButtonDoor));
            Root("Title", typeof(ShopTitle));
            Root("BG", typeof(ShopBg));
            Root("Navi", typeof(ShopNavi));
            Root("ButtonTokuteiSyouhou", typeof(ShopButtonOpenURL));
            Root("ButtonShikinKessai", typeof(ShopButtonOpenURL));
        },
        ["deck"] = CatScenes.BuildDeck,
        ["catList"] = CatScenes.BuildCatList,
        ["detail"] = GrowthScenes.Detail,
        ["nekonabe"] = () => Root("nekonabeEditMain", typeof(NekonabeEditMain)),
        // friend, mission and camera have no SceneBase of their own: the empty rankingMain holds
        // the scene's server access; "UI1" is what their main script destroys.
        ["friend"] = () => { Root("friendMain", typeof(FriendMain), typeof(rankingMain)); Root("UI1"); },
        ["friendHome"] = () => Root("friendHomeMain", typeof(FriendHomeMain)),
        ["mission"] = () => { Root("missionMain", typeof(MissionMain), typeof(rankingMain)); Root("UI1"); },
        ["camera"] = () => { Root("cameraMain", typeof(CameraMain), typeof(rankingMain)); Root("UI1"); },
        ["cameraGacha"] = () => { Root("CameraGachaMain", typeof(CameraGachaMain)); Root("cameraGachaController", typeof(CameraGachaController)); },
        ["accessoryGacha"] = () => Root("accessoryGachaMain", typeof(AccessoryGachaMain)),
        ["AccessoryGachaResult"] = () => Root("accessoryGachaResultMain", typeof(AccessoryGachaResultMain)),
        ["accessoryBox"] = () => Root("accessoryBoxMain", typeof(AccessoryBoxMain)),
        // The album's main class comes with a later issue; until then rankingMain holds its server access.
        ["album"] = () => Root("albumMain", typeof(rankingMain)),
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
            typeof(ButtonMoveNext), typeof(ButtonMoveBack), typeof(ButtonHomeAdvertisement),
            typeof(ButtonCat), typeof(ButtonShop),
        },
        ["HomeMain.partyPrefab"] = new[] { typeof(ButtonUseCan) },
        ["ButtonCat.catSelectPrefab"] = new[] { typeof(ButtonCatSelectDeck), typeof(ButtonCatSelectList) },
        ["ButtonMoveNext.roomMovePrefab"] = new[] { typeof(RoomMoveAnimation) },
        ["ButtonMoveBack.roomMovePrefab"] = new[] { typeof(RoomMoveAnimation) },
        ["HomeMain.nekojarasiPrefab"] = new[] { typeof(NekojarasiStartButton), typeof(NekojarasiUseNormal), typeof(NekojarasiUseMofuMofu) },
    };

    // Scripts on a prefab's root object; the parts' fields of their type point at them.
    static readonly Dictionary<string, Type[]> prefabRoots = new Dictionary<string, Type[]>
    {
        ["HomeMain.nekojarasiPrefab"] = new[] { typeof(NekojarasiMain) },
        ["ButtonCat.catSelectPrefab"] = new[] { typeof(HomeCatSelect) },
    };

    // Parts that src finds by a name of their own (FindChild), not their script's.
    static readonly Dictionary<Type, string> partNames = new Dictionary<Type, string>
    {
        [typeof(ButtonUseCan)] = "buttonCan",
    };

    static void Root(string name, params Type[] scripts) { Engine.CreateRoot(name, scripts); }

    // Engine.PrefabBuilder.
    public static void BuildPrefab(string field, GameObject prefab)
    {
        Type[] parts, roots;
        string name;
        if (!prefabRoots.TryGetValue(field, out roots)) roots = Type.EmptyTypes;
        foreach (Type t in roots) prefab.AddComponent(t);
        if (prefabs.TryGetValue(field, out parts))
            foreach (Type t in parts)
            {
                Component part = Engine.CreateChild(prefab, partNames.TryGetValue(t, out name) ? name : t.Name, t).GetComponent(t);
                foreach (System.Reflection.FieldInfo f in t.GetFields())
                    if (Array.IndexOf(roots, f.FieldType) >= 0)
                    {
                        UnityEngine.Object.DestroyImmediate(((Component)f.GetValue(part)).gameObject);
                        f.SetValue(part, prefab.GetComponent(f.FieldType));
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
