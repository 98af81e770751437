using static Play;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Jobs C15, C16 and E3-E5 (shared/jobs.md): the accessory book and the accessory lotteries of a
// returning player (5 fish; owns 赤いリボン, an R accessory and 金の王冠), through the player and the server stand-in.
public class AccessoryTests
{
    const string Boot = "wait 200";

    static int Count(string log, string api) => Regex.Matches(log, Regex.Escape(api)).Count;

    // A reveal: its name shows, a touch goes on.
    static readonly string[] Reveal = { "wait 60", "screen", "tap Main Camera" };

    [Fact]
    public void E3_TheFreeLotteryGivesOneAccessory_ThenItsButtonIsGone()
    {
        var (play, output) = Home(new[] { "tap ButtonAccessoryGacha", "wait 30", "tap ButtonAccessoryGachaNormal", "screen", "press DialogPopup.onYes" }
            .Concat(Reveal).Concat(new[] { "wait 60", "screen", "tap ButtonAccessoryGachaNormal" }).ToArray());
        using (play)
        {
            Assert.Contains("無料アクセサリーガチャをひくかにゃ？", output);
            Assert.Equal(1, Count(play.ServerLog, "AccessoryGacha/playGachaNormal 200"));
            Assert.Matches(@"scene: AccessoryGachaResult\n  Label: \S+", output);
            Assert.Contains("scene: accessoryGacha", Play.LastScreen(output));
            Assert.EndsWith("error: no active object ButtonAccessoryGachaNormal", output.TrimEnd());
        }
    }

    [Fact]
    public void E4_TenForFiveFishRevealsTen_ThenOneMoreLacksFish()
    {
        var (play, output) = Home(new[] { "tap ButtonAccessoryGacha", "wait 30", "press AccessoryGacha.openFishWindowMulti", "screen", "tap ButtonAccessoryGachaFishWinOK" }
            .Concat(Enumerable.Repeat(Reveal, 10).SelectMany(r => r))
            .Concat(new[] { "wait 60", "press AccessoryGacha.openFishWindowOne", "tap ButtonAccessoryGachaFishWinOK", "screen" }).ToArray());
        using (play)
        {
            Assert.Contains("needNum: 5\n  beforeNum: 5\n  afterNum: 0", output);
            Assert.Equal(1, Count(play.ServerLog, "AccessoryGacha/playGachaRare 200"));
            Assert.Equal(10, Regex.Matches(output, @"scene: AccessoryGachaResult\n  Label: \S+").Count);
            string screen = Play.LastScreen(output);
            Assert.Contains("beforeNum: 0", screen);
            Assert.Contains("おさかなが足りないにゃ！", screen);
        }
    }

    [Fact]
    public void E5_TheFishLotteryListsItsAccessories_ExitClosesIt()
    {
        var (play, output) = Home("tap ButtonAccessoryGacha", "wait 30", "tap accessoryGachaButton_Rare", "wait 10", "screen", "tap accessoryGachaListButtonExit", "screen",
            "tap bannerPrefab(Clone)");
        using (play)
        {
            // The gacha's banner opens its page.
            Assert.Contains("UniWebView (no web view on this device): https://member.example/?category_name=gacha", output);
            output = output.Substring(0, output.LastIndexOf("> tap bannerPrefab"));
            Assert.Contains("AccessoryGacha/initAccessoryGachaList 200", play.ServerLog);
            string list = output.Substring(output.IndexOf("> screen"));
            Assert.Contains("rareOneTitle: おさかなガチャ", list);
            Assert.Contains("name: 金の王冠", list);
            Assert.Equal(6, Regex.Matches(list.Substring(0, list.IndexOf("> tap")), "  name: ").Count);
            Assert.DoesNotContain("name: ", Play.LastScreen(output));
        }
    }

    [Fact]
    public void C16_TheBookShowsAnOwnedAccessoryOnPageTwo_NotAnUnownedOne()
    {
        var (play, output) = Home("tap ButtonAccessoryBox", "wait 30", "tap m_AccessoryItemPrefab(Clone)", "screen",
            "tap AccessoryBoxButtonNextPage", "tap m_AccessoryGameObjList5", "screen");
        using (play)
        {
            Assert.Contains("AccessoryBox/init 200", play.ServerLog);
            string first = output.Substring(output.IndexOf("> screen"));
            Assert.Contains("label: 1/2", first);
            Assert.DoesNotContain("[dialog", first.Substring(0, first.IndexOf("> tap")));
            string screen = Play.LastScreen(output);
            Assert.Contains("label: 2/2", screen);
            Assert.Contains("labelTitle: 金の王冠", screen);
        }
    }

    // シロ wears 金の王冠, takes it off, sells it; opens slot 2 with a gold bell, slot 3 costs more than is left.
    [Fact]
    public void C15_AttachRemoveSellAndOpenSlotTwo_SlotThreeLacksGoldBells()
    {
        var (play, output) = Home("hold 230 picParent", "wait 60", "tap Tutorial", "press AccessorySlotItem.PushAccessorySlot", "wait 30", "screen",
            "tap accessoryWindowItemPrefab(Clone)", "press AccessoryEditWindow.pushedBtn_exeAttach", "wait 30",
            "press AccessoryWindow.pushedBtn_RemoveItemFromSlot", "wait 30",
            "press AccessoryWindow.gotoExchangeMode", "press AccessoryWindowItem.pushedExchangeButton", "press DialogPopup.onYes", "wait 30", "screen",
            "press AccessorySlotItem.PushAccessorySlot", "tap okButton", "wait 30", "press AccessorySlotItem.PushAccessorySlot", "tap okButton", "screen");
        using (play)
        {
            Assert.Contains("name: 金の王冠", output);
            foreach (string api in new[] { "init", "exeAttachAccessory", "exeRemoveFromSlot", "exeAccessoryExchange", "exeAccessorySlotUnlock" })
                Assert.Equal(1, Count(play.ServerLog, "Accessory/" + api + " 200"));
            Assert.Contains("金の鈴5個と、鈴1000個\nを手に入れました。", output);
            Assert.Contains("count: 2/50", output);
            Assert.Contains("accessory_slot_num:2", output);
            string screen = Play.LastScreen(output);
            Assert.Contains("labelNeedBell: 30", screen);
            Assert.Contains("金の鈴が足りないにゃ！", screen);
        }
    }
}
