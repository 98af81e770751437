using static Play;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Jobs F9, D9, D10 and F10 (shared/jobs.md): a returning player from home, through the player and
// the server stand-in.
public class AlbumTests
{
    const string Boot = "wait 200";

    [Fact]
    public void F9_AlbumShowsRatePagesSeasonsAndACardsDetailWithVoice()
    {
        var (play, output) = Home("tap ButtonAlbum", "wait 100", "screen", "press AlbumMain.nextPage", "screen",
            "press AlbumMain.prevPage", "tap card2", "wait 30", "screen", "press CardDetailInfo.onVoiceButton",
            "press AlbumMain.nextSeason", "press AlbumMain.nextSeason", "wait 30", "screen");
        using (play)
        {
            string[] screens = output.Split("> screen");
            // Season 1: 3 of its 10 cats are the player's, 8 cards a page.
            Assert.Contains("card1: No.1\n", screens[1]);
            Assert.Contains("card4: No.4 ？", screens[1]);
            Assert.Contains("collectionRate: 30%", screens[1]);
            Assert.Contains("label: 1/2", screens[1]);
            Assert.Contains("card2: No.10 ？", screens[2]);
            Assert.Contains("label: 2/2", screens[2]);
            Assert.Contains("cat_name: クロ", screens[3]);
            Assert.Contains("maxHp: 120", screens[3]);
            Assert.Contains("skill: ねこバリア", screens[3]);
            // The voice of クロ (chara 2).
            Assert.Matches(@"onVoiceButton\n(.*\n)?obj:002_\d+ \(AudioClip\)", screens[3]);
            // The extra season shows only the cats collected.
            Assert.Contains("card1: No.13", screens[4]);
            Assert.DoesNotContain("card2:", screens[4]);
            Assert.Contains("collectionRate: 50%", screens[4]);
            Assert.Contains("Album/getDetailData 200", play.ServerLog);
        }
    }

    [Fact]
    public void F9_CardsNotCollectedAndPagesBeforeTheFirstOpenNothing()
    {
        var (play, output) = Home("tap ButtonAlbum", "wait 100", "press AlbumMain.prevPage", "tap card4", "wait 30", "screen");
        using (play)
        {
            Assert.Contains("label: 1/2", Play.LastScreen(output));
            Assert.DoesNotContain("cat_name:", Play.LastScreen(output));
            Assert.DoesNotContain("Album/getDetailData", play.ServerLog);
        }
    }

    [Fact]
    public void D9_RankingRewardsNowAndBefore()
    {
        var (play, output) = Home("tap ButtonRanking", "wait 30", "screen", "press rankingInfoController.changeToOldReward", "wait 30", "screen",
            "press rankingInfoController.closeRanking", "screen");
        using (play)
        {
            string[] screens = output.Split("> screen");
            Assert.Contains("m_labelRank: 2位〜10位\n  m_labelReward: 金の鈴30個＋ミルク5個", screens[1]);
            Assert.Contains("m_labelRank: 1位〜3位\n  m_labelReward: 金の鈴20個", screens[2]);
            Assert.DoesNotContain("2位〜10位", screens[2]);
            Assert.DoesNotContain("m_labelRank", screens[3]);
            Assert.Contains("rankingTarget/1", output);
        }
    }

    [Fact]
    public void D9_OnlyTheOtherRankingsButtonIsShown()
    {
        var (play, output) = Home("tap ButtonRanking", "wait 30", "tap m_btnChangeToNowRanking", "press rankingInfoController.changeToOldReward", "wait 30",
            "tap m_btnChangeToOldRanking");
        using (play)
        {
            Assert.Contains("error: no active object m_btnChangeToNowRanking", output);
            Assert.Contains("rankingTarget/1", output);
            Assert.Contains("error: no active object m_btnChangeToOldRanking", output);
        }
    }

    // The story shows the ranking buttons while there is a ranking: its list, the player's page.
    [Fact]
    public void D10_RankingListFromTheStoryAndItsRewards()
    {
        var (play, output) = Home("tap ButtonBattle", "wait 100", "tap StoryButtonRanking", "wait 30", "screen", "tap rewardButton", "wait 30", "screen");
        using (play)
        {
            string[] screens = output.Split("> screen");
            Assert.Contains("m_labelName: ミケ\n  m_labelScore: 900pt", screens[1]);
            Assert.Contains("m_labelRank: 4位\n  m_labelScore: 0pt", screens[1]);
            Assert.Contains("positionType/1", output);
            Assert.Contains("Ranking/getRanking 200", play.ServerLog);
            Assert.Contains("m_labelReward: 金の鈴10個", screens[2]);
        }
    }

    // A tap on the player's own row visits no home.
    [Fact]
    public void D10_OwnRowOpensNothing()
    {
        var (play, output) = Home("tap ButtonBattle", "wait 100", "tap StoryButtonRanking", "wait 30", "tap m_buttonObj", "wait 30", "screen");
        using (play)
        {
            Assert.Contains("scene: story", Play.LastScreen(output));
            Assert.DoesNotContain("FriendHome/init", play.ServerLog);
        }
    }

    // A tap on another player's row visits their home: ハチ's, the last row once the player leads.
    [Fact]
    public void D10_AnotherPlayersRowVisitsTheirHome()
    {
        var (play, output) = Play.Home(Play.HomeTutorials, "wait 300", new[] { "tap ButtonBattle", "wait 100", "tap StoryButtonRanking", "wait 30",
            "tap m_buttonObj", "wait 100", "screen" }, Play.With("player.json", p => p["user"]["ranking_point"] = 1000));
        using (play)
        {
            Assert.Contains("FriendHome/init 200", play.ServerLog);
            Assert.Contains("Label: ハチ", Play.LastScreen(output));
        }
    }

    // With two tickets, one goes to the second cat (タマ) and reaches the first reward tier; the
    // window shows the tickets left and the tier reached; closing it leaves home.
    [Fact]
    public void F10_TheVoteWindowVotesForTheCatChosen()
    {
        var (play, output) = Play.Home(Play.HomeTutorials, "wait 300", new[] { "tap buttonVoteList", "wait 30", "screen", "tap タマ", "wait 30", "screen",
            "press DialogPopup.onYes", "press voteController.close", "screen" }, Play.With("album.json", a => a["vote"]["tickets"] = 2));
        using (play)
        {
            string[] screens = output.Split("> screen");
            Assert.Contains("labelTicketNum: 2", screens[1]);
            Assert.Contains("クロ: クロ\n  タマ: タマ", screens[1]);
            Assert.Contains("1票 金の鈴5個\n", screens[1]);
            Assert.Contains("catCharaId/1", screens[1]);
            Assert.Contains("labelMessage: 投票したにゃ！\n1票 金の鈴5個", screens[2]);
            Assert.Contains("labelTicketNum: 1", screens[2]);
            Assert.Contains("1票 金の鈴5個 達成", screens[2]);
            Assert.DoesNotContain("labelTicketNum", screens[3]);
        }
    }
}
