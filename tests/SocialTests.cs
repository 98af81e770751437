using System.Linq;
using Xunit;

// Jobs F1-F8, A5 and A6 (shared/jobs.md): a returning player's gifts, missions, friends, codes and
// device transfer, through the player and the server stand-in (data/social.json).
public class SocialTests
{
    /// <summary>
    /// The wait used to boot the player in runs after the first, the same one Play.Home uses.
    /// </summary>
    const string Boot = "wait 200";

    // A returning player past the opening battle; the commands run from the home screen.
    static (Play play, string output) Home(params string[] commands) => Play.Home(Play.HomeTutorials.Append("DAIRY_MISSION").ToArray(), "wait 300", commands);

    /// <summary>
    /// The menu path into the friend list; friend tests put it in front of their own commands.
    /// </summary>
    static readonly string[] Friends = { "tap ButtonMenu", "wait 20", "tap ButtonMenuFriend", "wait 60" };

    [Fact]
    public void F1_GiftsAreListedTakenOneThenAllAndTheEmptyBoxSaysSo()
    {
        // One gift is taken through its own button and dialog, then the rest with collect-all;
        // reopening the box after the wait must show it empty.
        var (play, output) = Home("tap ButtonPresent", "wait 20", "screen", "press GiftPrefab.collectGift", "screen",
            "press DialogPopup.onYes", "tap ButtonCollectAllGifts", "screen", "press DialogPopup.onYes", "wait 60",
            "tap ButtonPresent", "screen");
        using (play)
        {
            Assert.Contains("ハチ x 1", output);
            Assert.Contains("ベル x 500", output);
            Assert.Contains("Gift/receiveGift 200", play.ServerLog);
            // Both endpoints must have answered: one for the single gift and one for the batch.
            Assert.Contains("Gift/receiveManyGifts 200", play.ServerLog);
            Assert.Contains("贈り物を受け取ったにゃ！", output);
            Assert.Contains("贈り物はないにゃ！", Play.LastScreen(output));
        }
    }

    [Fact]
    public void F2_AFinishedMissionPaysOnceThenLeadsToItsGoal()
    {
        // The first ButtonAction pays the finished mission. After collect, pressing ButtonAction
        // again no longer pays but asks to go to the mission's goal, and its OK leads home.
        var (play, output) = Home("tap ButtonMission", "wait 20", "screen", "press MissionPrefab.ButtonAction", "screen",
            "press DialogPopup.onYes", "wait 20", "press MissionPrefab.collect", "press MissionPrefab.ButtonAction", "screen",
            "press DialogPopup.onYes", "wait 300", "screen");
        using (play)
        {
            Assert.Contains("ねこをなでる", output);
            Assert.Contains("ごほうびをもらったにゃ！", output);
            Assert.Contains("受け取れないミッション", output);
            // A single match: the second press must not collect again.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(play.ServerLog, "Mission/collect"));
            Assert.Contains("ホームでなでるかにゃ？", output);
            Assert.Contains("scene: home", Play.LastScreen(output));
        }
    }

    [Fact]
    public void F3_F5_AFriendsDetailShowsTheirLeaderAndUnfriendingEmptiesTheList()
    {
        // The detail page is opened from the list, the unfriend is confirmed, and its result
        // dialog is closed before the list shows again.
        var (play, output) = Home("tap ButtonMenu", "wait 20", "tap ButtonMenuFriend", "wait 60", "press Friend.toDetail", "wait 30",
            "screen", "press SceneFriendDetail.delete", "press DialogPopup.onYes", "screen", "press DialogPopup.onYes", "wait 30", "screen");
        using (play)
        {
            Assert.Contains("labelFriendName: ミケ", output);
            Assert.Contains("cat_name: シロ", output);
            Assert.Contains("フレンドを解除したにゃ！", output);
            // Read from the last screen, after the list has reloaded; with the only friend
            // removed, the count is zero.
            Assert.Contains("labelNowFriend: 0", Play.LastScreen(output));
            // The unfriended row is gone; her cat's colour is read (no failed cast).
            Assert.DoesNotContain("playerName: ミケ", Play.LastScreen(output));
            Assert.DoesNotContain("<key=cat_color", output);
        }
    }

    [Fact]
    public void F3_ARequestIsAcceptedAndACancelledUnfriendKeepsTheFriend()
    {
        // Accepts a request from the requests tab. Then, in the friend list, it sorts by recent
        // play and starts an unfriend that is cancelled with No.
        var (play, output) = Home(Friends.Concat(new[] { "tap buttonToFriendOtherRequestMe", "wait 20", "screen",
            "press Friend.acceptApply", "press DialogPopup.onYes", "screen", "press DialogPopup.onYes", "tap buttonToFriendNow", "wait 20",
            "press SceneFriendList.SortByRecentPlay", "press Friend.delete", "press DialogPopup.onNo", "wait 20", "screen" }).ToArray());
        using (play)
        {
            Assert.Contains("playerName: ハチ", output);
            Assert.Contains("フレンドになったにゃ！", output);
            Assert.Contains("RECENT_PLAY", output);
            // The accepted friend joins the one already listed, so two remain after the cancelled
            // unfriend.
            Assert.Contains("labelNowFriend: 2", Play.LastScreen(output));
            Assert.Contains("Friend/acceptFriendApply 200", play.ServerLog);
            Assert.DoesNotContain("Friend/deleteFriend", play.ServerLog);
        }
    }

    [Fact]
    public void F4_AnUnknownIdIsRefusedAndAKnownOneGetsARequest()
    {
        var (play, output) = Home(Friends.Concat(new[] { "press FriendMain.toSearch", "type 999988887777",
            "press SceneFriendSearch.applyFriend", "screen", "press DialogPopup.onYes", "type 400050006000",
            "press SceneFriendSearch.applyFriend", "wait 30", "press SceneFriendDetail.apply", "press DialogPopup.onYes", "screen" }).ToArray());
        using (play)
        {
            Assert.Contains("labelMyPlayerCode: 1000 2000 3000", output);
            Assert.Contains("そのIDのプレイヤーはいないにゃ！", output);
            Assert.Contains("labelFriendName: トラ", Play.LastScreen(output));
            Assert.Contains("フレンドを申請したにゃ！", Play.LastScreen(output));
            Assert.Contains("Friend/applyFriend 200", play.ServerLog);
        }
    }

    [Fact]
    public void F6_AFriendsHomeIsVisitedRoomsMoveAndBackLeadsToTheList()
    {
        // Moves one room forward and back before leaving, so both room moves run before the return
        // to the list.
        var (play, output) = Home(Friends.Concat(new[] { "press Friend.gotoFriendHome", "wait 100", "screen",
            "tap ButtonFriendRoomMoveNext", "wait 90", "tap ButtonFriendRoomMoveBack", "wait 90", "tap ButtonFriendHomeBack", "wait 100", "screen" }).ToArray());
        using (play)
        {
            Assert.Contains("scene: friendHome", output);
            Assert.Contains("Label: ミケ", output);
            Assert.Contains("FriendHome/init 200", play.ServerLog);
            // Only the output after the first room move is checked for exceptions.
            Assert.DoesNotContain("Exception", output.Substring(output.IndexOf("> tap ButtonFriendRoomMoveNext")));
            Assert.Contains("scene: friend", Play.LastScreen(output));
        }
    }

    [Fact]
    public void F7_MyCodeIsShownAndCopiedOwnCodeIsRefusedAnothersPays()
    {
        // The player's own code is typed first and must be refused; after its dialog, another
        // player's code is entered and must pay.
        var (play, output) = Home("tap ButtonMenu", "wait 20", "tap ButtonMenuInvite", "wait 20", "press InviteCodeMain.toWindowMyInvite",
            "press InviteCodeMain.copyToClipboard", "screen", "press InviteCodeMain.toWindowInputInvite", "type 100020003000",
            "press InviteCodeMain.toWindowInputInviteResult", "screen", "press DialogPopup.onYes", "type 200030004000",
            "press InviteCodeMain.toWindowInputInviteResult", "screen");
        using (play)
        {
            Assert.Contains("w11_playerCode: 1000 2000 3000", output);
            // The copied invite code uses dots where the screen shows spaces.
            Assert.Contains("UniPasteBoard: copied 1000.2000.3000", output);
            Assert.Contains("入力したコードが間違ってるにゃ！", output);
            Assert.Contains("w121_num_item: 1000", Play.LastScreen(output));
        }
    }

    [Fact]
    public void F8_AWrongSerialCodeIsRefusedAndARightOnePays()
    {
        // The first code is wrong and the second right; the final wait lets home reload after the
        // reward dialog's OK.
        var (play, output) = Home("tap ButtonMenu", "wait 20", "tap ButtonMenuCode", "wait 20", "type NEKO2025",
            "tap ButtonSerialCodeSubmit", "screen", "press DialogPopup.onYes", "type NEKO2026", "tap ButtonSerialCodeSubmit", "screen",
            "press DialogPopup.onYes", "wait 60");
        using (play)
        {
            Assert.Contains("シリアルコードが間違っているにゃ！", output);
            Assert.Contains("さかな x 5 を受け取ったにゃ！", Play.LastScreen(output));
            // Two home inits: the test expects one more after the reward than the first entry to
            // home.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(play.ServerLog, "Home/init 200").Count);
        }
    }

    // Setting the password needs both inputs typed; the player's `type` reaches only the last one.
    [Fact]
    public void A6_TheTransferIdIsShownAndCopiedAShortOrUnconfirmedPasswordIsRefused()
    {
        // The first submit comes with empty inputs and draws the length error; the second follows
        // a single type, so the two inputs differ.
        var (play, output) = Home("tap ButtonMenu", "wait 20", "tap ButtonMenuDeviceChange", "wait 20", "tap ButtonIdCopytoClipboard",
            "tap ButtonDeviceChangePasswordSubmit", "screen", "press DialogPopup.onYes", "type nekoneko",
            "tap ButtonDeviceChangePasswordSubmit", "screen");
        using (play)
        {
            Assert.Contains("deviceChangeId: 1000 2000 3000", output);
            // Unlike the invite code, the transfer id is copied with spaces.
            Assert.Contains("UniPasteBoard: copied 1000 2000 3000", output);
            Assert.Contains("パスワードの文字数が", output);
            Assert.Contains("パスワードが一致しないにゃ！", Play.LastScreen(output));
            Assert.Contains("DeviceChange/getPlayerCode 200", play.ServerLog);
        }
    }

    [Fact]
    public void A6_A5_APlayerSetsATransferPasswordAndANewDeviceTakesThePlayerOver()
    {
        // Each input is tapped before typing, so both hold the same password.
        var (play, output) = Home("tap ButtonMenu", "wait 20", "tap ButtonMenuDeviceChange", "wait 20",
            "tap deviceChangePassword", "type nekoneko", "tap deviceChangeConfirmPassword", "type nekoneko",
            "tap ButtonDeviceChangePasswordSubmit", "screen", "press DialogPopup.onYes", "wait 20", "screen");
        using (play)
        {
            Assert.Contains("DeviceChange/sendDeviceChangePassward 200", play.ServerLog);
            // The dialog's OK closes the password window.
            Assert.Contains("パスワードの設定が完了したにゃ！", output);
            Assert.DoesNotContain("deviceChangeId", Play.LastScreen(output));
            // A new device: no PlayerPrefs. A wrong password first, then the right one.
            System.IO.File.Delete(play.PrefsFile);
            // Submit, screen and OK, used once for the wrong password and once for the right one.
            string[] transfer = { "tap ButtonDeviceChangeCodeSubmit", "screen", "press DialogPopup.onYes" };
            // No Play.Home here: the run starts at the title's device change, types the id and a
            // wrong password, retypes the right one, and then taps through to home.
            output = play.Run(new[] { Boot, "press TitleMain.onDeviceChange", "wait 10", "tap deviceChangeId", "type 100020003000",
                "tap deviceChangePassword", "type nyanko" }.Concat(transfer)
                .Concat(new[] { "tap deviceChangePassword", "type nekoneko" }).Concat(transfer)
                .Concat(new[] { "wait 10", "tap titleMain", "wait 300", "screen" }).ToArray());
            Assert.Contains("IDかパスワードが間違ってるにゃ！", output);
            Assert.Contains("引き継ぎが完了したにゃ！", output);
            Assert.Contains("scene: home", Play.LastScreen(output));
            // The deleted prefs held the tutorial marks, yet no tutorial must start at home.
            Assert.DoesNotContain("[tutorial", Play.LastScreen(output));
        }
    }
}
