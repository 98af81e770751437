using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

// Jobs E6-E8 (shared/jobs.md): the shop and the exchange, from home's shop button, through the
// player and the server stand-in. The player has 1000 bells, fewer gold bells than a room costs (50) and 5 fish.
public class ShopTests
{
    const string Boot = "wait 200";

    // A returning player past the home and shop tutorials; the commands run in the shop.
    internal static Play Shop(out string output, params string[] commands)
    {
        var play = new Play();
        play.Run(Boot);
        foreach (string t in new[] { "OPENING_BATTLE", "HOME_NADE", "HOME_NADE_2", "HOME_PARTY", "TUTORIAL_SHOP", "TUTORIAL_SHOP_2", "TUTORIAL_SHOP_3", "CAMERA_GACHA" })
            play.SetPref("tutorial_" + t, 1);
        output = play.Run(InShop(commands));
        return play;
    }

    internal static string[] InShop(string[] commands) =>
        new[] { Boot, "tap titleMain", "wait 300", "tap ButtonShop", "wait 100" }.Concat(commands).ToArray();

    [Fact]
    public void E6_UnpaidPurchaseEndsCancelledAndGivesThePayloadBack()
    {
        using var play = Shop(out string output, "screen", "tap buy1", "screen", "press DialogPopup.onYes", "wait 10", "tap buy1", "screen");
        Assert.Contains("LabelPrice: 120円", output);
        Assert.Contains("labelMessage: キャンセルしたにゃ！", output);
        // The buttons come back: a second try asks the store again.
        Assert.Equal(2, Regex.Matches(play.ServerLog, "Shop/deletePayloadID 200").Count);
        Assert.DoesNotContain("Shop/BuyItemForAndroid", play.ServerLog);
    }

    [Fact]
    public void E7_BellsAndFishBuyACanAndBoxRoom_TooFewGoldBellsAreRefused()
    {
        using var play = Shop(out string output, "tap ButtonDoor", "wait 60", "tap buy3", "screen", "press DialogPopup.onYes", "wait 30", "screen",
            "press DialogPopup.onYes", "tap tab2", "tap buy5", "screen", "press DialogPopup.onYes",
            "tap tab3", "tap buy6", "press DialogPopup.onYes", "wait 30", "screen");
        Assert.Contains("labelMessage: 鈴と猫缶×1を\n交換するのにゃ？", output);
        Assert.Contains("labelMessage: 金の鈴が足りません", output);
        Assert.Equal(2, Regex.Matches(play.ServerLog, "Shop/ExchangeItem 200").Count);
        string screen = Play.LastScreen(output);
        Assert.Contains("labelMessage: 交換したにゃ", screen);
        Assert.Contains("bell: 700", screen);
        Assert.Contains("fish: 2", screen);
    }

    [Fact]
    public void E7_TooFewFishForTheCameraOpensTheQuickShop()
    {
        // 3 of the 5 fish go for a bigger box; 11 shots need 4.
        using var play = Shop(out string output, "tap ButtonDoor", "wait 60", "tap tab3", "tap buy6", "press DialogPopup.onYes", "wait 30",
            "press DialogPopup.onYes", "tap ShopButtonHome", "wait 300", "tap ButtonCamera", "wait 100", "press CameraGachaMain.right", "wait 60",
            "tap ButtonCameraGachaMulti", "screen", "press DialogPopup.onYes", "wait 30", "screen", "tap buy1", "wait 10", "press DialogPopup.onYes",
            "tap btnClose", "wait 10", "screen");
        Assert.Contains("labelMessage: おさかなが足りないにゃ！おみせで買うにゃ？", output);
        string shop = output.Substring(output.IndexOf("> press DialogPopup.onYes\n", output.IndexOf("> tap ButtonCameraGachaMulti")));
        Assert.Contains("scene: cameraGacha", shop);
        Assert.Contains("LabelItem: おさかな×10", shop);
        Assert.Equal(2, Regex.Matches(play.ServerLog, "Shop/getSceneStartData 200").Count);
        // Its items go to the store (which does not take the money here).
        Assert.Contains("Shop/deletePayloadID 200", play.ServerLog);
        // Closing it shows the cameras again.
        Assert.DoesNotContain("LabelItem", Play.LastScreen(output));
        Assert.Contains("rareMultiTitle: 11回撮影", Play.LastScreen(output));
    }

    [Fact]
    public void E8_DetailLegalPagesAndClerks_NoOfferWallOrLegalPagesAtTheExchange()
    {
        using var play = Shop(out string output, "tap detail2", "tap detail2", "screen", "tap ButtonShopItemDetailWindowClose", "wait 5", "screen",
            "tap ButtonTokuteiSyouhou", "tap ButtonShikinKessai", "tap ButtonHakase", "wait 80", "tap ButtonSayo", "wait 80",
            "tap ButtonOffer", "tap ButtonDoor", "wait 60", "tap ButtonTokuteiSyouhou");
        string detail = output.Substring(output.IndexOf("> screen"));
        // One window however often the picture is tapped.
        Assert.Single(Regex.Matches(detail.Substring(0, detail.IndexOf("> tap ButtonShopItemDetailWindowClose")), "detailLabel: おさかな60匹、おとくにゃ"));
        Assert.DoesNotContain("detailLabel", Play.LastScreen(output));
        Assert.Equal(2, Regex.Matches(output, "Application.OpenURL: http").Count);
        Assert.Contains("obj:007_003 (AudioClip)", output.Substring(output.IndexOf("> tap ButtonHakase")));
        Assert.Contains("obj:028_003 (AudioClip)", output.Substring(output.IndexOf("> tap ButtonSayo")));
        // Noah answers that it has no offer wall on this device: the button stays hidden.
        Assert.Contains("nyanko_noah : OnConnect result = CONNFAILED", output);
        Assert.Contains("error: no active object ButtonOffer", output);
        Assert.EndsWith("error: no active object ButtonTokuteiSyouhou", output.TrimEnd());
    }
}

// E6 paid: the player's Program run in this process with a store that takes the money (the only
// test that runs the game in-process, alone after the others: the engine keeps static state).
[CollectionDefinition("InProcessPlayer", DisableParallelization = true)]
public class InProcessPlayer { }

[Collection("InProcessPlayer")]
public class PaidShopTests
{
    [Fact]
    public void E6_PaidPurchaseGrantsTheFish()
    {
        using var play = ShopTests.Shop(out _);
        foreach (var kv in play.Settings) System.Environment.SetEnvironmentVariable(kv.Key, kv.Value);
        string commands = Path.GetTempFileName();
        File.WriteAllLines(commands, ShopTests.InShop(new[] { "tap buy1", "wait 30", "screen" }));
        var store = new PaidStore();
        TextWriter console = Console.Out;
        var output = new StringWriter();
        GooglePlayBilling.Store = store;
        Console.SetOut(output);
        try { PlayerMain().Invoke(null, new object[] { new[] { commands } }); }
        finally { Console.SetOut(console); File.Delete(commands); }
        string screen = Play.LastScreen(output.ToString());
        Assert.Contains("labelMessage: おさかな×10を購入したにゃ", screen);
        Assert.Contains("fish: 15", screen);
        Assert.Contains("Shop/BuyItemForAndroid 200", play.ServerLog);
        Assert.Empty(store.Owned);
    }

    // The player program's Main, from its build output.
    static MethodInfo PlayerMain() =>
        Assembly.LoadFrom(Play.Built("stubs/Player")).GetType("Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);

    // A store where every purchase is paid; its receipt carries the product and the payload.
    class PaidStore : IGooglePlayStore
    {
        public readonly List<GooglePlayPurchase> Owned = new();

        public GooglePlayBilling.Response Purchase(string productId, string developerPayload, out GooglePlayPurchase purchase)
        {
            purchase = new GooglePlayPurchase
            {
                productId = productId, developerPayload = developerPayload, signature = "test-signature",
                originalJson = System.Text.Json.JsonSerializer.Serialize(new { productId, developerPayload, purchaseState = 0 }),
            };
            Owned.Add(purchase);
            return GooglePlayBilling.Response.OK;
        }

        public GooglePlayPurchase[] GetOwnedPurchases() => Owned.ToArray();

        public GooglePlayBilling.Response Consume(string productId) =>
            Owned.RemoveAll(o => o.productId == productId) > 0 ? GooglePlayBilling.Response.OK : GooglePlayBilling.Response.ItemNotOwned;
    }
}
