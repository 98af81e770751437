using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Jobs C1-C5 (shared/jobs.md): the party, the cat list, farewells, locks and a cat's card, from
// home's cat button, through the player and the server stand-in. The player owns タマ (1) and
// クロ (2) in deck 1, シロ (3) in deck 2, and in reserve シロ (4, Lv3) and クロ (5, Lv2, rare).
public class CatTests
{
    const string Boot = "wait 200";

    static readonly string[] Tutorials =
    {
        "OPENING_BATTLE", "HOME_NADE", "HOME_NADE_2", "HOME_PARTY", "HOME_PARTY_2", "PARTY_EDIT_2", "PARTY_EDIT_3",
        "CAT_MOOD", "CAT_LIST", "CAT_BYE", "CAT_DETAIL", "CAT_DETAIL_BACK", "PARTY_EDIT_HOME",
    };

    // A returning player past the tutorials opens the deck or the cat list from home's cat button.
    static (Play play, string output) Open(string button, params string[] commands)
    {
        var play = new Play();
        play.Run(Boot);
        foreach (string t in Tutorials) play.SetPref("tutorial_" + t, 1);
        return (play, play.Run(new[] { Boot, "tap titleMain", "wait 300", "tap ButtonCat", "tap " + button, "wait 30" }.Concat(commands).ToArray()));
    }

    static int Count(string log, string api) => Regex.Matches(log, Regex.Escape(api)).Count;

    [Fact]
    public void C1_InsertSwapSwitchSortAutoFillRemove_HomeShowsTheSavedDecks()
    {
        var (play, output) = Open("ButtonCatSelectDeck", "tap cat4", "tap catPos3", "tap catPos1", "tap deckButton2",
            "tap buttonOpenSortMenuPrefab(Clone)", "tap sortLEVEL_ASC", "tap editAutoButtonPrefab(Clone)",
            "tap catPos1", "tap removeButton", "tap buttonHomePrefab(Clone)", "wait 200", "screen");
        using (play)
        {
            Assert.Equal(4, Count(play.ServerLog, "DeckEdit/setPlayerCatDeckParam 200"));
            // Home/init's decks as the client reads them: deck 1 シロ, クロ, タマ; deck 2 クロ.
            Assert.Equal("3,2,1,2", HomeDecks(output));
            Assert.Contains("scene: home", Play.LastScreen(output));
        }
    }

    // The cat ids of Home/init's decks as the client reads them, deck by deck.
    static string HomeDecks(string output)
    {
        string home = output.Substring(output.LastIndexOf("op=init"));
        home = home.Substring(0, home.IndexOf("Loading scene home"));
        return string.Join(",", Regex.Matches(home, @"^cat_id:(\d+)", RegexOptions.Multiline).Select(m => m.Groups[1].Value));
    }

    // Deck 2 (シロ) auto-filled from the reserve, which holds a second シロ: it takes クロ and one シロ.
    [Fact]
    public void C1_AutoFillTakesACatOnlyOnce()
    {
        var (play, output) = Open("ButtonCatSelectDeck", "tap deckButton2", "tap editAutoButtonPrefab(Clone)", "wait 20",
            "tap buttonHomePrefab(Clone)", "wait 200");
        using (play)
            Assert.Equal("1,2,2,3", HomeDecks(output));
    }

    // The room on screen at home (the second) loses its only cat, シロ, in the party; home opens on it.
    [Fact]
    public void C1_HomeOpensOnARoomWhosePartyWasEmptied()
    {
        var (play, output) = Play.Home(Tutorials, "wait 300", new[] { "tap ButtonMoveNext", "wait 90", "tap ButtonCat",
            "tap ButtonCatSelectDeck", "wait 30", "tap deckButton2", "tap catPos1", "tap removeButton", "wait 20",
            "tap buttonHomePrefab(Clone)", "wait 200", "screen" });
        using (play)
        {
            Assert.Contains("scene: home", Play.LastScreen(output));
            Assert.DoesNotContain("Exception", output);
        }
    }

    [Fact]
    public void C1_TheSameCatTwiceInADeckIsRefused()
    {
        var (play, output) = Open("ButtonCatSelectDeck", "tap deckButton2", "tap cat4", "screen");
        using (play)
        {
            Assert.Contains("おなじにゃんこが存在します", Play.LastScreen(output));
            Assert.DoesNotContain("setPlayerCatDeckParam", play.ServerLog);
        }
    }

    [Fact]
    public void C2_C3_C4_SortLockAndSayFarewellForBells()
    {
        // Sorted by level up, the last cat is シロ Lv3 (4), which gets locked.
        var (play, output) = Open("ButtonCatSelectList", "screen", "tap buttonOpenSortMenuPrefab(Clone)", "tap sortLEVEL_ASC",
            "tap btnLock", "tap BtnRemove", "tap cat4", "tap cat5", "screen", "tap btnOK", "screen", "press DialogPopup.onYes", "wait 20", "screen");
        using (play)
        {
            Assert.Contains("LabelNumCat: 5 / 50", output);
            Assert.Contains("DeckEdit/setLockStatus 200", play.ServerLog);
            string[] screens = output.Split("> screen");
            Assert.Contains("LabelSelectNum: 1 / 10", screens[2]);
            Assert.Contains("LabelBell: 330", screens[2]);
            Assert.Contains("1人とお別れしていいのにゃ？\nレアが含まれています", screens[3]);
            string last = Play.LastScreen(output);
            Assert.Contains("1人のにゃんことお別れして\n金の鈴1個と、鈴330個を手に入れました", last);
            Assert.Contains("LabelNumCat: 4 / 50", last);
        }
    }

    // シロ Lv3 (4) with her camera bonus (20 + 10): a tenth of it in gold bells, as the summary shows.
    [Fact]
    public void C3_AFarewellGivesTheCameraBonusInGoldBells()
    {
        var (play, output) = Open("ButtonCatSelectList", "tap BtnRemove", "tap cat4", "screen", "tap btnOK", "press DialogPopup.onYes", "wait 20", "screen");
        using (play)
        {
            Assert.Contains("LabelBellGold: 3", output.Split("> screen")[1]);
            Assert.Contains("金の鈴3個", Play.LastScreen(output));
        }
    }

    // クロ (5) made ultra rare, a rarity the server gives no farewell rate for, is still chosen.
    [Fact]
    public void C3_AnUltraRareCatIsChosenForAFarewell()
    {
        var (play, output) = Play.Home(Tutorials, "wait 300", new[] { "tap ButtonCat", "tap ButtonCatSelectList", "wait 30", "tap BtnRemove", "tap cat5", "screen" },
            Play.With("master.json", m => m["cats"]["2"]["cat_rarity"] = 4));
        using (play) Assert.Contains("LabelSelectNum: 1 / 10", Play.LastScreen(output));
    }

    [Fact]
    public void C3_ACatInADeckCannotBeSentOff()
    {
        var (play, output) = Open("ButtonCatSelectList", "tap BtnRemove", "tap cat1", "tap btnOK", "screen");
        using (play)
        {
            Assert.Contains("LabelSelectNum: 0 / 10", Play.LastScreen(output));
            Assert.DoesNotContain("[dialog", Play.LastScreen(output));
            Assert.DoesNotContain("exchangeCatAndBell", play.ServerLog);
        }
    }

    // Job C6 from the party's card (its leader タマ) and the cat list's (タマ's info button).
    [Theory]
    [InlineData("ButtonCatSelectDeck", "hold 70 catPos1")]
    [InlineData("ButtonCatSelectList", "tap btnInfo")]
    public void C6_KatsuobushiFromACardRaiseItsCatsLevel(string button, string card)
    {
        var (play, output) = Open(button, card, "wait 20", "press CardDetailImage.onKyouka", "press ItemUseWindow.backItem",
            "press PowerUpItemUseNum.addNum", "press ItemUseWindow.use", "wait 30", "tap powerUpEffect(Clone)", "tap powerUpEffect(Clone)", "screen");
        using (play)
        {
            Assert.Equal(1, Count(play.ServerLog, "PowerUp/exePowerUp 200"));
            Assert.Contains("lv_after: 10", Play.LastScreen(output));
            Assert.DoesNotContain("Exception", output);
        }
    }

    [Fact]
    public void C5_ALongPressOnTheLeaderShowsItsCardWithVoiceAndComment()
    {
        var (play, output) = Open("ButtonCatSelectDeck", "hold 70 catPos1", "wait 20", "screen",
            "press CardDetailInfo.onVoiceButton", "press CardDetailInfo.onComment", "tap buttonReturnPrefab(Clone)", "screen");
        using (play)
        {
            Assert.Contains("Evolution/getCatEvolutionCondition 200", play.ServerLog);
            string card = output.Split("> screen")[1];
            foreach (string s in new[] { "cat_name: タマ", "cat_atk: 120", "cat_max_hp: 100", "skill: ねこパンチ", "leadSkill: コンボアップ", "cat_birthday: 2月22日", "cat_hobby: ひなたぼっこ" })
                Assert.Contains(s, card);
            // Each button plays a voice of タマ's character (001).
            string voices = output.Substring(output.IndexOf("> press CardDetailInfo.onVoiceButton"));
            Assert.Equal(2, Regex.Matches(voices, @"obj:001_\d+ \(AudioClip\)").Count);
            Assert.DoesNotContain("cat_name: タマ", Play.LastScreen(output));
        }
    }
}
