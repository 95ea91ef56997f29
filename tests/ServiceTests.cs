/*
 * Exercises the services that need a network or a store: ad readiness and rewarded ads, the banner
 * layout, store purchases, the rate prompt and leaderboards. Tests that need a network start
 * WebServer, a local listener that HttpClient's default proxy points at, and close its socket when
 * the using block ends. RunUntil advances game time in 0.02-second steps until a condition holds
 * or ten seconds of wall time pass.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : GameTest
{
    /// <summary>A web server on this machine that answers every request; the ad check reaches it as its proxy.</summary>
    static TcpListener WebServer()
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint to build
        // the proxy address.
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        Task.Run(async () =>
        {
            // Each connection gets one read of up to 4096 bytes, whose content is not inspected,
            // and then the same 200 answer with a two-byte body, after which the connection
            // closes.
            while (true)
                using (TcpClient client = await server.AcceptTcpClientAsync())
                {
                    NetworkStream stream = client.GetStream();
                    int read = await stream.ReadAsync(new byte[4096], 0, 4096);
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                    await stream.WriteAsync(answer, 0, answer.Length);
                }
        });
        // Setting the process-wide default proxy routes later HttpClient requests that use the
        // default proxy through this listener.
        HttpClient.DefaultProxy = new WebProxy("http://localhost:" + ((IPEndPoint)server.LocalEndpoint).Port);
        return server;
    }

    static void RunUntil(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        // The wall-clock limit ends the loop even if done() never becomes true, and the final
        // assertion then fails. The 1 ms sleep yields time to the server task.
        while (!done() && clock.Elapsed.TotalSeconds < 10)
        {
            Run(0.02f);
            System.Threading.Thread.Sleep(1);
        }
        Assert.True(done());
    }

    [Fact]
    public void WithoutANetworkNoAdIsReady()
    {
        GameManager gm = StartIsland();
        // Twenty seconds without a server leave ads uninitialized, and an ad request answers with
        // the no-video notice.
        Run(20);
        gm.ShowRewardedAd();
        Assert.Equal("No video is ready right now. Try again later.", Notice());
        Assert.False(Advertisement.isInitialized);
    }

    [Fact]
    public void OnceTheAdCheckReachesAServerTheAdQuestIsOfferedAndPaysItsGold()
    {
        using (WebServer().Server)
        {
            GameManager gm = StartIsland();
            RunUntil(() => Advertisement.isInitialized);
            // Three hundred seconds of play after initialization bring up the ad quest offer.
            Run(300);
            Assert.True(Shown("Canvas/AdQuestPanel"));
            Assert.Equal("Watch a short video and get 1200 gold?", Text("AdQuestPanel/Text"));
            gm.ShowRewardedAd();
            Assert.Contains("[ad] rewardedVideo played to its end", Printed);
            // The starting 5000 plus the offered 1200 gives 6200. After the offer is rejected, a
            // later ad pays the shop's 400, giving 6600.
            Assert.Equal(6200, Gold());
            gm.RejectRewardedAdQuest();
            Assert.False(Shown("Canvas/AdQuestPanel"));
            Assert.Equal(1f, Time.timeScale);
            gm.ShowRewardedAd();
            Assert.Equal(6600, Gold());
        }
    }

    [Fact]
    public void ABannerLoadedOnOneStartGivesTheNextTheBannerLayout()
    {
        using (WebServer().Server)
        {
            GameManager gm = StartIsland();
            // The first start has no banner loaded, so it uses the no-banner layout. Once a banner
            // has loaded, the next Reload starts in the banner layout, including the Banner
            // variants of the marketplace list and the town info.
            Assert.True(Shown("Canvas/TabsNoBanner") && !Shown("MarketplacePanel/ScrollViewBanner"));
            RunUntil(() => AdMobBanner.instance.bannerLoaded);
            gm = Reload();
            Assert.True(gm.ShowingBanner);
            Assert.True(Shown("Canvas/TabsBanner") && !Shown("Canvas/TabsNoBanner"));
            gm.MarketplacePanel();
            Assert.True(Shown("MarketplacePanel/ScrollViewBanner") && !Shown("MarketplacePanel/ScrollViewNoBanner"));
            Assert.Equal("Unlocks at 20000 income", Text("ScrollViewBanner/ScrollPanel/Salt/LockedPanel"));
            gm.MarketplacePanel();
            gm.TownClick(Town("Town2"));
            Assert.True(Shown("MapPanel/Town2InfoBanner") && !Shown("MapPanel/Town2Info"));
            // Clearing ShowingBanner and calling TurnBannerUIOnOff switches back to the no-banner
            // layout without a reload.
            gm.ShowingBanner = false;
            gm.TurnBannerUIOnOff();
            Assert.True(Shown("Canvas/TabsNoBanner") && !Shown("Canvas/TabsBanner"));
        }
    }

    [Fact]
    public void TheShopShowsGoldForWaresAndTheStoreDeclinesEveryPurchase()
    {
        GameManager gm = StartIsland();
        gm.SwitchGoldShopPanel();
        Assert.True(Shown("Canvas/GoldShopPanel"));
        Assert.Equal("12000", Text("Tier I Button/Text"));
        Assert.Equal("200000", Text("Tier IV Button/Text"));
        Assert.Equal("400", Text("Show Ad Button/Text"));
        // Every store purchase is declined here, so gold stays at the starting 5000, and neither a
        // product key nor the thank-you panel appears.
        gm.IAP_BuyGoldTier1();
        gm.IAP_Buy100ChanceToFlee();
        gm.IAP_BuyMercenariesBooster50();
        gm.IAP_BuyChanceToFindNormalBooster();
        gm.IAP_BuyDoubleIncome();
        gm.IAP_BuyCaravanSpeedBooster();
        Assert.Equal(5000, Gold());
        Assert.False(PlayerPrefs.HasKey("ProductBoughtChanceToFlee100"));
        Assert.False(Shown("Canvas/ThankYouPanel"));
        gm.RestorePurchases();
        gm.SwitchGoldShopPanel();
        Run(0.7f);
        Assert.False(Shown("Canvas/GoldShopPanel"));
    }

    [Fact]
    public void APaidPurchaseReachesItsAnswerThanksAndRemovesTheBanner()
    {
        GameManager gm = StartIsland();
        // Approving gold_tier2 adds 28000 to the starting 5000.
        UnityPurchasing.Approve("gold_tier2");
        Assert.Equal(33000, Gold());
        Assert.True(Shown("Canvas/ThankYouPanel"));
        Assert.True(PlayerPrefs.HasKey("ProductBoughtRemoveBanner"));
        gm.CloseThankYouScreen();
        // The flee booster forces 100% and ticks the first enchanted slot, and buying it again
        // only brings the already-owned notice.
        UnityPurchasing.Approve("enchanted_chance_to_flee_100_booster");
        Assert.Equal("100%", Text("Canvas/ChanceToAvoidText"));
        Assert.Equal("tick", Obj("EnchantedItemsPanel/ScrollPanel/Item (1)/Image").GetComponent<Image>().sprite.name);
        gm.IAP_Buy100ChanceToFlee();
        Assert.Equal("You already own this.", Notice());
        UnityPurchasing.Approve("caravan_speed_booster");
        // The speed booster multiplies the default 0.6 by 1.5.
        Assert.Equal(0.9f, float.Parse(Text("Canvas/CaravanSpeedText")), 5);
    }

    [Fact]
    public void TheRatePanelOpensAfterMinutesOfProfitablePlayAndNeverAgainWhenAsked()
    {
        StartIsland();
        GameManager gm = Reload(() => PlayerPrefs.SetInt("OverallProfit", 5000));
        // The prompt is still hidden after 170 seconds and shown by 370, with time paused. Once
        // RateNever is chosen, a fresh run sees no prompt even after 400 seconds.
        Run(170);
        Assert.False(Shown("Canvas/RatePanel"));
        Run(200);
        Assert.True(Shown("Canvas/RatePanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("You have earned 5000 gold so far. Would you rate the game?", Text("RatePanel/Text"));
        gm.Rate();
        // Rate logs the store page with an [open] prefix and closes the panel.
        Assert.Contains("[open] https://play.google.com/store/apps/details?id=YOUR_APP_ID", Printed);
        Assert.False(Shown("Canvas/RatePanel"));
        gm.RateNever();
        Restart();
        StartIsland();
        Run(400);
        Assert.False(Shown("Canvas/RatePanel"));
    }

    [Fact]
    public void LeaderboardsSignInAtStartAndShowTheReportedProfit()
    {
        StartIsland();
        // Signing in at start records wasloggedbefore as 1, and showing the leaderboards reports
        // the reloaded OverallProfit for the local player.
        Assert.Equal(1, PlayerPrefs.GetInt("wasloggedbefore"));
        Reload(() => PlayerPrefs.SetInt("OverallProfit", 1234)).ShowLeaderboards();
        Assert.Contains("[leaderboard YOUR_LEADERBOARD_ID] local player: 1234", Printed);
    }
}
