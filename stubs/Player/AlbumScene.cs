// Stands in for the album scene and the ranking prefabs (not in the repository): albumMain with a
// page of card slots (a button and its label each), the card detail and a home button; the
// ranking reward table (home's ranking button) and the story's ranking buttons (the ranking list,
// the reward table).
using UnityEngine;

static class AlbumScene
{
    public static void Build()
    {
        AlbumMain main = Engine.CreateRoot("albumMain", typeof(AlbumMain)).GetComponent<AlbumMain>();
        main.cards = new UIButton[8];
        for (int i = 0; i < main.cards.Length; i++)
            main.cards[i] = Engine.CreateChild(main.gameObject, "card" + (i + 1), typeof(UIButton), typeof(UILabel)).GetComponent<UIButton>();
        Engine.CreateRoot("sceneCardDetail", typeof(SceneCardDetail));
        Engine.CreateRoot("ButtonHome", typeof(ButtonHome));
    }

    // Engine.PrefabBuilder's part for the ranking prefabs.
    public static void Prefab(string field, GameObject prefab)
    {
        if (field == "ButtonRanking.rankingPrefab") RewardTable(prefab);
        if (field != "storyMain.rankingButtonPrefab") return;
        RankingInfoButtons buttons = prefab.AddComponent<RankingInfoButtons>();
        buttons.rewardButton = Engine.CreateChild(prefab, "rewardButton", typeof(StoryButtonRanking));
        buttons.rewardButton.GetComponent<StoryButtonRanking>().rankingPrefab = RewardTable((GameObject)Resources.Load("rankingInfo", typeof(GameObject)));
        GameObject list = (GameObject)Resources.Load("ranking", typeof(GameObject));
        list.AddComponent<rankingController>().itemDataPrefab = (GameObject)Resources.Load("rankingPersonalItem", typeof(GameObject));
        list.GetComponent<rankingController>().itemDataPrefab.AddComponent<rankingPersonalItem>();
        Engine.CreateChild(prefab, "StoryButtonRanking", typeof(StoryButtonRanking)).GetComponent<StoryButtonRanking>().rankingPrefab = list;
    }

    static GameObject RewardTable(GameObject prefab)
    {
        prefab.AddComponent<rankingInfoController>().itemDataPrefab = (GameObject)Resources.Load("rankingInfoItem", typeof(GameObject));
        prefab.GetComponent<rankingInfoController>().itemDataPrefab.AddComponent<rankingInfoItem>();
        return prefab;
    }
}
