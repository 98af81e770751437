// Stands in for the battle scene (not in the repository): battleMain with its Animator and that
// Animator's controller, and the prefabs the battle instantiates, with the parts its flow needs.
using System;
using UnityEngine;

static class BattleScene
{
    public static void Build()
    {
        // Until the opening battle is over (its PlayerPref), the battle is the opening battle.
        Type script = PlayerPrefs.GetInt(Tutorial.getOpeningBattlePlayerPrefs(), 0) == 0 ? typeof(OpeningBattleMain) : typeof(BattleMain);
        Scenes.QuickShopPanel();
        GameObject root = Engine.CreateRoot("battleMain", script, typeof(Animator), typeof(BattleAnimators));
        BattleMain main = root.GetComponent<BattleMain>();
        main.partyPrefab = Unit("cat", typeof(CatBattleAnimation));
        main.enemyPrefab = Unit("dog", typeof(DogAnimation));
        main.bigCatPrefab = Prefab("bigCatPrefab", typeof(BigCat), typeof(BigCatClip));
        // A dropped cat flies to the drop count when its appearing clip ends.
        main.enemyPrefab.AddComponent<Dog>().dropPrefab = Clip(Prefab("dropCat", typeof(DropCat), typeof(BattleAnimators)), "moveStart");
        // A star stroked out of the big cat: once its clip ends it flies to the gauge and fills it.
        main.partyPrefab.AddComponent<Cat>().starPrefab = Prefab("star", typeof(NadePopStar));
        Clip(Engine.CreateChild(main.partyPrefab.GetComponent<Cat>().starPrefab, "gaugeStar", typeof(NadeGaugeStar), typeof(BattleAnimators)), "AnimeFinish");
        main.stageStart = Prefab("stageStart", typeof(StageEffect));
        main.stageStart.GetComponent<StageEffect>().labelPrefab = Prefab("stageLabel", typeof(StageLabel));
        main.startButtonPrefab = Prefab("startButton", typeof(AttackStartButton));
        main.attackPhase = Prefab("attackPhase");
        Clip(Engine.CreateChild(main.attackPhase, "phase", typeof(AttackPhase), typeof(BattleAnimators)), "animeFinish");
        main.sntStartPrefab = Clip(Prefab("sntStart", typeof(SntStart), typeof(BattleAnimators)), "animeFinish");
        main.sntFinishPrefab = Clip(Prefab("sntFinish", typeof(SntFinish), typeof(BattleAnimators)), "animeFinish");
        // The battle's UI: auto on/off and the pause menu (back, option, retire).
        main.UIPrefab = Prefab("UI");
        GameObject auto = Engine.CreateChild(main.UIPrefab, "auto", typeof(AutoBattleMain));
        Engine.CreateChild(auto, "buttonAutoOn", typeof(ButtonAutoOn));
        Engine.CreateChild(auto, "buttonAutoOff", typeof(ButtonAutoOff));
        ButtonBattleMenu menu = Engine.CreateChild(main.UIPrefab, "buttonBattleMenu", typeof(ButtonBattleMenu)).GetComponent<ButtonBattleMenu>();
        menu.battleManuPrefab = Prefab("battleMenu");
        GameObject window = Engine.CreateChild(menu.battleManuPrefab, "window");
        Engine.CreateChild(window, "buttonBack", typeof(ButtonBattleMenuBack));
        Engine.CreateChild(window, "buttonOption", typeof(ButtonBattleMenuOption));
        Engine.CreateChild(window, "buttonRetire", typeof(ButtonBattleMenuRetire));
        // A cat's skill window: use (shown once the cat's count is 0; its cut-in applies the skill),
        // not yet, close. The buttons wake when shown, after the window knows its cat.
        main.skillPrefab = Prefab("skill", typeof(Skill));
        Skill skill = main.skillPrefab.GetComponent<Skill>();
        GameObject skillWindow = Engine.CreateChild(main.skillPrefab, "window");
        skill.buttonUse = Engine.CreateChild(skillWindow, "buttonUse", typeof(ButtonSkillUse));
        skill.buttonUse.GetComponent<ButtonSkillUse>().cutinPrefab = Clip(Prefab("skillCutin", typeof(SkillCutin), typeof(BattleAnimators)), "animeFinish");
        skill.buttonDisable = Engine.CreateChild(skillWindow, "buttonDisable");
        skill.buttonUse.SetActive(false);
        skill.buttonDisable.SetActive(false);
        Engine.CreateChild(skillWindow, "buttonClose", typeof(ButtonSkillClose));
        main.continuePrefab = Prefab("continue", typeof(Continue));
        main.losePrefab = Prefab("lose", typeof(Lose));
        // The continue: the stock left, one panel (can, fish or buy fish), yes (rebirth) and no (the lose).
        GameObject popup = Engine.CreateChild(main.continuePrefab, "popup");
        Engine.CreateChild(popup, "num", typeof(UILabel));
        foreach (string panel in new[] { "continueCan", "continueFish", "buyFish" }) Engine.CreateChild(popup, panel).SetActive(false);
        Engine.CreateChild(popup, "buttonYes", typeof(ButtonContinueYes));
        Engine.CreateChild(popup, "buttonNo", typeof(ButtonContinueNo)).GetComponent<ButtonContinueNo>().losePrefab = main.losePrefab;
        main.clearPrefab = Prefab("clear", typeof(Clear));
        // The win: the clear reward, the friend request (yes / no) and the result windows.
        Clear clear = main.clearPrefab.GetComponent<Clear>();
        clear.resultPrefab = Prefab("result", typeof(Result));
        clear.friendPrefab = Prefab("friendRequest", typeof(FriendRequestWindow));
        clear.rewardPrefab = Prefab("clearReward", typeof(ClearRewardWindow));
        clear.rewardPrefab.GetComponent<ClearRewardWindow>().friendPrefab = clear.friendPrefab;
        clear.rewardPrefab.GetComponent<ClearRewardWindow>().resultPrefab = clear.resultPrefab;
        // The request's window is not blank: it is no scroll window (its friend button stays put).
        GameObject request = new GameObject("window");
        request.transform.parent = clear.friendPrefab.transform;
        Engine.CreateChild(request, "buttonYes", typeof(ButtonFriendRequestYes)).GetComponent<ButtonFriendRequestYes>().resultPrefab = clear.resultPrefab;
        Engine.CreateChild(request, "buttonNo", typeof(ButtonFriendRequestNo)).GetComponent<ButtonFriendRequestNo>().resultPrefab = clear.resultPrefab;
    }

    static GameObject Prefab(string name, params Type[] scripts)
    {
        GameObject go = (GameObject)Resources.Load(name, typeof(GameObject));
        foreach (Type t in scripts) go.AddComponent(t);
        return go;
    }

    // A cat or dog: its picture ("pic") holds the Animator, its controller and the clips' events.
    static GameObject Unit(string unit, Type animation)
    {
        GameObject go = Prefab(unit);
        Engine.CreateChild(go, "pic", typeof(Animator), animation, typeof(BattleAnimators)).GetComponent<BattleAnimators>().unit = unit;
        return go;
    }

    static GameObject Clip(GameObject go, string end)
    {
        go.GetComponent<BattleAnimators>().clipEnd = end;
        return go;
    }
}
