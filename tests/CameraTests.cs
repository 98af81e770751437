/*
 * Drives the camera gacha with scripted input commands and checks the returned transcript and the
 * harness's ServerLog. Every test goes through AtCameraGacha, which boots once, marks five
 * tutorials as read with SetPref, then boots again from the title into the camera gacha with the
 * test's own commands appended. Born expands into the command steps that name each newly born cat,
 * and Count tallies literal matches of an api line in a log. Tests split the output on "> screen",
 * so index n holds the text from the n-th screen dump up to the next one.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Jobs E1 and E2 (shared/jobs.md): the camera lotteries from home, through the player and the
// server stand-in; the player holds 5 fish, an SR ticket and one self-camera shot for today.
public class CameraTests
{
    const string Boot = "wait 200";

    // A returning player past the home and camera-gacha tutorials, at the camera gacha.
    static Play AtCameraGacha(out string output, params string[] commands) => AtCameraGacha(new Play(), out output, commands);

    /// <summary>
    /// Takes a Play built by the caller so a test can change its Settings before any Run; the prefs
    /// are set between the two runs, so they are in place before the second boot that the test's
    /// commands follow.
    /// </summary>
    static Play AtCameraGacha(Play play, out string output, params string[] commands)
    {
        play.Run(Boot);
        foreach (string t in new[] { "OPENING_BATTLE", "HOME_NADE", "HOME_NADE_2", "HOME_PARTY", "CAMERA_GACHA" }) play.SetPref("tutorial_" + t, 1);
        output = play.Run(new[] { Boot, "tap titleMain", "wait 300", "tap ButtonCamera", "wait 100" }.Concat(commands).ToArray());
        return play;
    }

    // A new cat is born (the first time, the love tutorial is read) and keeps its name.
    static string[] Born(int cats, bool first = false) => Enumerable.Range(0, cats).SelectMany(i => new[]
    {
        i == 0 && first ? "tap Tutorial" : "wait 1", "tap buttonNext", "press UserCatNameInputWindow.ToWindowCheckInputUserCatName",
        "press UserCatNameInputConfirmWindow.ToWindowSendInputUserCatName", "press UserCatNameInputResultWindow.Close", "wait 60",
    }).ToArray();

    /// <summary>
    /// Regex.Escape makes the api text match literally, so this counts non-overlapping occurrences;
    /// two successful rare draws give 2.
    /// </summary>
    static int Count(string log, string api) => Regex.Matches(log, Regex.Escape(api)).Count;

    [Fact]
    public void E1_OneElevenAndTicketShotsBringNamedCats_ThenTooFewFishAndNoTicket()
    {
        // The flow is: a single draw whose cat is named ミケ, an eleven-draw named through Born(11),
        // an SR-ticket draw named through Born(1), then an SR tap with no ticket left and a single
        // draw with no fish left.
        string[] commands = new[] { "screen", "press CameraGachaMain.right", "tap ButtonCameraGachaList_Rare", "wait 30", "screen",
                "tap cameraGachaListButtonExit", "tap ButtonCameraGachaOne", "press DialogPopup.onYes", "wait 60", "tap Tutorial", "tap buttonNext",
                "type ミケ", "press UserCatNameInputWindow.ToWindowCheckInputUserCatName", "press UserCatNameInputConfirmWindow.ToWindowSendInputUserCatName",
                "screen", "press UserCatNameInputResultWindow.Close", "wait 60", "tap ButtonCameraGachaMulti", "press DialogPopup.onYes", "wait 60" }
            .Concat(Born(11)).Concat(new[] { "press CameraGachaMain.right", "tap ButtonCameraGachaSR", "press DialogPopup.onYes", "wait 60" })
            .Concat(Born(1)).Concat(new[] { "screen", "tap ButtonCameraGachaSR", "screen", "press DialogPopup.onYes",
                "press CameraGachaMain.left", "tap ButtonCameraGachaOne", "screen" }).ToArray();
        using var play = AtCameraGacha(out string output, commands);
        string[] screens = output.Split("> screen");
        Assert.Contains("gachaName: にゃんこカメラ", screens[1]);
        Assert.Contains("fishNum: 5", screens[1]);
        Assert.Contains("name: タマ", screens[2]);
        Assert.Contains("userCatName: ミケ", screens[3]);
        // One single draw plus one eleven-draw make the two doRareGasya calls.
        Assert.Equal(2, Count(play.ServerLog, "CameraGacha/doRareGasya 200"));
        Assert.Equal(1, Count(play.ServerLog, "CameraGacha/doSRTicketGasya 200"));
        // 1 (ミケ) + 11 + 1 (the ticket cat) = 13 names sent, one per birth.
        Assert.Equal(13, Count(play.ServerLog, "CameraLot/sendUserCatName 200"));
        Assert.Contains("fishNum: 0", screens[4]);
        // screens[5] is dumped right after the SR tap, before its dialog is answered; screens[6]
        // follows the single-draw tap.
        Assert.Contains("SRチケットをもってないにゃ！", screens[5]);
        Assert.Contains("おさかなが足りないにゃ！おみせで買うにゃ？", screens[6]);
    }

    [Fact]
    public void E2_APhotoOfACatBringsACatOfItsColour_ThenTodaysShotsAreUsedUp()
    {
        // A self-camera shot is taken, its gacha list is viewed and closed, the birth is chosen
        // and the cat named; then a second shot is taken and its result confirmed.
        using var play = AtCameraGacha(out string output, "tap ButtonCameraGachaSelf", "wait 100", "tap Tutorial", "tap TakePhotoButton",
            "wait 60", "screen", "press CameraMain.toGachaList", "wait 30", "screen", "tap cameraGachaListButtonExit", "press CameraMain.onDecideBirth",
            "wait 60", "tap Tutorial", "tap buttonNext", "screen", "press UserCatNameInputWindow.ToWindowCheckInputUserCatName",
            "press UserCatNameInputConfirmWindow.ToWindowSendInputUserCatName", "press UserCatNameInputResultWindow.Close", "wait 100",
            "tap TakePhotoButton", "wait 60", "screen", "tap selectConfirm");
        string[] screens = output.Split("> screen");
        // The blank frame is a black cat's face: a black cat (クロ) comes.
        Assert.Contains("scene: camera", screens[1]);
        Assert.Contains("labelColor: 黒", screens[1]);
        Assert.Contains("labelNumToday: 1", screens[1]);
        Assert.Contains("name: クロ", screens[2]);
        Assert.Contains("scene: birth", screens[3]);
        Assert.Contains("label: クロ", screens[3]);
        Assert.Contains("CameraGacha/doSelfCameraGasya 200", play.ServerLog);
        Assert.Contains("CameraLot/sendUserCatName 200", play.ServerLog);
        // Back at the camera, no shot is left today: the result offers no birth.
        Assert.Contains("labelNumToday: 0", screens[4]);
        // selectConfirm is the last command, so its error ends the output when no birth is
        // offered.
        Assert.EndsWith("error: no active object selectConfirm", output.TrimEnd());
    }

    [Fact]
    public void E2_AWhiteFrameIsAWhiteCat_AndTheCameraLeadsHome()
    {
        // This Play is not disposed here; AtCameraGacha returns the same object, and the using
        // below disposes it.
        var white = new Play();
        // Set before the first Run, so the white frame is in place when the shot is taken.
        white.Settings["CAMERA_COLOR"] = "ffffff";
        using var play = AtCameraGacha(white, out string output, "tap ButtonCameraGachaSelf", "wait 100", "tap Tutorial", "tap TakePhotoButton",
            "wait 60", "screen", "press CameraMain.toHome", "wait 100", "screen");
        string[] screens = output.Split("> screen");
        Assert.Contains("labelColor: 白", screens[1]);
        Assert.Contains("scene: home", screens[2]);
    }
}
