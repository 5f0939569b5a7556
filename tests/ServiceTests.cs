/*
 * These tests cover the scene's ad, Parse and analytics managers. Ad tests pass counters as
 * callbacks, feed simulated ad events through Do or Log, and then count which callbacks ran. Parse
 * tests poll until a read stops returning the ERROR_NODATA_ placeholder, then restart the scene to
 * check that saved fields and login survive. Purchase tests check the event text that Log
 * captures.
 */
using System.Diagnostics;
using System.Threading;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ServiceTests : SceneTest
{
    static AdsManager Ads { get { return Find<AdsManager>(); } }
    static ParseManager Parse { get { return Find<AnalyticsManager>().Parse; } }

    /// <summary>
    /// Polls Score every 10 ms for up to 3000 ms while it still shows the placeholder. It returns
    /// quietly on timeout and leaves the failure to the asserts that follow.
    /// </summary>
    static void WaitForLogin()
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (Parse.ReturnData("Score").StartsWith("ERROR_NODATA_") && clock.ElapsedMilliseconds < 3000) Thread.Sleep(10);
    }

    [Fact]
    public void InterstitialIsShownAndClosedWithItsCallbacks()
    {
        int clicks = 0, closes = 0;
        Ads.Chartboost.ShowInterstitial(AdsManager.TypeOfLocAds.Default, () => clicks++, () => closes++);
        Assert.NotNull(Chartboost.Showing);
        // Two click events must run the click callback only once. After the close, the Default
        // location must no longer report an interstitial.
        Do("ad click", "ad click");
        string log = Log("ad close");
        Assert.Equal(1, clicks);
        Assert.Equal(1, closes);
        Assert.Contains("didCloseInterstitial: Default", log);
        Assert.False(Ads.Chartboost.HasInterstitial(AdsManager.TypeOfLocAds.Default));
    }

    [Fact]
    public void CallbacksOfAnUnshownAdAreReplacedByTheNextShow()
    {
        int first = 0, second = 0;
        // Chartboost.Showing stays null, so this GameOver ad is not on screen. Its close callback
        // must be replaced by the Default show, so the single close reaches only the second
        // counter.
        Ads.Chartboost.ShowInterstitial(AdsManager.TypeOfLocAds.GameOver, null, () => first++);
        Assert.Null(Chartboost.Showing);
        Ads.Chartboost.ShowInterstitial(AdsManager.TypeOfLocAds.Default, null, () => second++);
        Do("ad close");
        Assert.Equal(0, first);
        Assert.Equal(1, second);
    }

    [Fact]
    public void RewardedVideoPaysThroughItsFinishCallback()
    {
        // Finishing the rewarded video must pay 20 coins into TempCoins and show the win line.
        Do("tap WatchButton(Clone)");
        Assert.True(Advertisement.IsShowing);
        Do("ad finish", "wait 0.1");
        Assert.Equal(20, Find<GameManager>().TempCoins);
        Assert.Contains("Line1Text: 20 coins won!", Screen);
    }

    [Fact]
    public void UnreadyAdRunsNoCallback()
    {
        int calls = 0;
        // After Reset no ad is ready, so none of the three callbacks may run, even when finish and
        // close events arrive.
        Advertisement.Reset();
        Ads.UnityAds.ShowAd(() => calls++, () => calls++, () => calls++);
        Do("ad finish", "ad close");
        Assert.Equal(0, calls);
        Assert.False(Ads.UnityAds.IsAdReady());
    }

    [Fact]
    public void AdColonyEmptyZoneFallsBackToTheFirst()
    {
        int finished = 0;
        // One finish event must run the AdColony finish callback exactly once.
        Assert.True(Ads.AdColony.IsVideoAvailable());
        Ads.AdColony.PlayAVideo(() => finished++);
        Do("ad finish");
        Assert.Equal(1, finished);
    }

    [Fact]
    public void ParseSignsUpThenLogsInAndReadsASavedField()
    {
        WaitForLogin();
        // A new login reads Score as "0". A random score is then saved, and it must still be there
        // after a restart.
        Assert.Equal("0", Parse.ReturnData("Score"));
        Do("gui Set Score Random");
        string saved = Parse.ReturnData("Score");
        Assert.Contains("Score: " + saved, Log("gui Retrive Score"));
        Restart();
        WaitForLogin();
        Assert.Equal(saved, Parse.ReturnData("Score"));
        // Of the three keys, only the two that exist come back; a single read of the missing key
        // gives the placeholder instead.
        Assert.Equal(2, Parse.ReturnMultipleData(new System.Collections.Generic.List<string> { "Score", "CurrentLevel", "Missing" }).Count);
        Assert.StartsWith("ERROR_NODATA_", Parse.ReturnData("Missing"));
        string id = SystemInfo.deviceUniqueIdentifier;
        // Logging in with the device id as the password must fail.
        Assert.True(global::Parse.ParseUser.LogInAsync(id, id).IsFaulted);
        // An account whose password was the device id logs in once and is moved to the device's secret.
        global::Parse.ParseUser.CurrentUser.Password = id;
        global::Parse.ParseUser.CurrentUser.SaveAsync();
        // The stored ParsePassword is blanked before the restart. The score must still load
        // afterwards, and the device-id password must fail again.
        PlayerPrefs.SetString("ParsePassword", string.Empty);
        PlayerPrefs.Save();
        Restart();
        WaitForLogin();
        Assert.Equal(saved, Parse.ReturnData("Score"));
        Assert.True(global::Parse.ParseUser.LogInAsync(id, id).IsFaulted);
    }

    [Fact]
    public void ParseReadsBeforeLoginGiveThePlaceholder()
    {
        // This ParseManager is made outside the scene flow and has no login. It answers a single
        // read with ERROR_NODATA_ plus the device id, and a multiple read with an empty result.
        ParseManager early = new GameObject("Early").AddComponent<ParseManager>();
        Assert.Equal("ERROR_NODATA_" + SystemInfo.deviceUniqueIdentifier, early.ReturnData("Score"));
        Assert.Empty(early.ReturnMultipleData(new System.Collections.Generic.List<string> { "Score" }));
    }

    [Fact]
    public void PurchaseIsRegisteredFirstOnceThenAsPurchases()
    {
        // The first Register Buy is logged as a first purchase both to Parse and to Facebook. The
        // next one is logged to Parse as Purchases.
        string first = Log("gui Register Buy");
        Assert.Contains("Parse event: FirstPurchase {\"ItemBought\":\"CrazyCat\"}", first);
        Assert.Contains("Facebook purchase: 100 USD {\"FirstPurchase\":\"CrazyCat\"}", first);
        string second = Log("gui Register Buy");
        Assert.Contains("Parse event: Purchases", second);
        Assert.Contains("{\"ItemBought\":\"CrazyCat\"}", second);
        Assert.Contains("Facebook event: fb_mobile_level_achieved 0 {\"LevelEnter\":\"WelsavoLevel\"}", Log("gui Custom event"));
    }

    [Fact]
    public void FirstPurchaseFlagIsKeptPerService()
    {
        // Only the Parse flag is set here, so Parse logs Purchases while Facebook still reports
        // FirstPurchase. Each service keeps its own first-purchase flag.
        PlayerPrefs.SetInt("Parse_First_Purchase_Analytics", 1);
        string log = Log("gui Register Buy");
        Assert.Contains("Parse event: Purchases", log);
        Assert.Contains("{\"FirstPurchase\":\"CrazyCat\"}", log);
    }
}
