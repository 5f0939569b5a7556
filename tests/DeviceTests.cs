/*
 * Tests of device-facing features driven through the scene: the rate-us prompt with its counters
 * kept in PlayerPrefs, the alert buttons that pay coins, the app version check, the gift reminder
 * scheduled on focus changes, screenshots and recording. Each test inherits SceneTest, so it
 * starts on its own saved-data folder. Do sends commands to the running scene, Screen reads what
 * is shown, and Log or Logged capture the console output of the commands. Restart keeps
 * PlayerPrefs, which is how counters are checked across sessions.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DeviceTests : SceneTest
{
    /// <summary>
    /// Looked up again through Find on each use, so after Restart it points at the manager of the
    /// new session.
    /// </summary>
    static RateUsManager RateUs { get { return Find<ExtraManager>().RateUs; } }

    [Fact]
    public void RateUsPromptComesInItsSessionAfterItsDelay()
    {
        // Right after start the prompt is not yet due; the three second wait below is enough to
        // pass its delay in this session.
        Assert.False(RateUs.CanShowRateUs());
        Assert.Contains("gui: NO TIME TO RATE US", Screen);
        Do("wait 3");
        Assert.True(RateUs.CanShowRateUs());
        Assert.Contains("gui: ITS TIME TO SHOW YOUR LOVE", Screen);
        // Log returns only the console output written during those commands, so each check sees
        // only what its own call printed.
        Assert.Contains("Review prompt: RATE US! - PLEASE WE NEED THIS", Log("gui Call RateUs default"));
        Assert.Contains("Opening the store's review page", Log("gui Call RateUs Button"));
    }

    [Fact]
    public void OkPaysOnceAndStopsLaterPrompts()
    {
        Do("wait 3");
        Find<ConstantMessages>().SetRateUsMessage();
        Assert.NotNull(EtceteraAndroid.OpenAlert);
        // The same alert click is sent twice; coins staying at 10 shows the reward is paid once.
        Do("alert Rate now", "alert Rate now");
        Assert.Equal(10, Find<GameManager>().TempCoins);
        Assert.False(RateUs.CanShowRateUs());
        // After accepting, asking for the message again opens no alert.
        Find<ConstantMessages>().SetRateUsMessage();
        Assert.Null(EtceteraAndroid.OpenAlert);
    }

    [Fact]
    public void AlertClicksAreIgnoredWhenNoRateAlertIsOpen()
    {
        Do("wait 3");
        // An alert with another title is open, so a Rate now click on it must neither pay nor end
        // the prompt.
        EtceteraAndroid.showAlert("Other", "question", "Rate now", "Later");
        Do("alert Rate now");
        Assert.Equal(0, Find<GameManager>().TempCoins);
        Assert.True(RateUs.CanShowRateUs());
    }

    [Fact]
    public void RepeatingSessionHoldsTheCounterAndANewVersionResetsIt()
    {
        // Three starts on the same saved data: the first counter reaches 3 while the Stay counter
        // holds at 1.
        Restart();
        Restart();
        Restart();
        Assert.Equal(3, PlayerPrefs.GetInt("RateUsCounter_012234"));
        Assert.Equal(1, PlayerPrefs.GetInt("RateUsCounter_Stay"));
        RateUs.DontAskAgain();
        // A changed Application.version followed by Restart counts as a new version: the counter
        // starts again at 1, NeverRemind set by DontAskAgain is cleared, and "1.1" is stored as
        // the integer 11.
        Application.version = "1.1";
        Restart();
        Assert.Equal(1, PlayerPrefs.GetInt("RateUsCounter_012234"));
        Assert.Equal(0, PlayerPrefs.GetInt("RateUsCounter_NeverRemind"));
        Assert.Equal(11, PlayerPrefs.GetInt("VersionApp"));
    }

    [Fact]
    public void NeverAgainBlocksTheAlertAndRemindLaterRestartsTheCount()
    {
        Do("wait 3");
        RateUs.RemindMeLater();
        Assert.Equal(0, PlayerPrefs.GetInt("RateUsCounter_012234"));
        RateUs.DontAskAgain();
        RateUs.CustomltWindowRateUs("t", "m", "ok", "no");
        Assert.Null(EtceteraAndroid.OpenAlert);
    }

    [Fact]
    public void UnparsableVersionCountsAsZero()
    {
        PlayerPrefs.DeleteKey("VersionApp");
        // With VersionApp deleted beforehand, a version with no digits is stored as 0 and still
        // counts as new.
        Application.version = "beta";
        Restart();
        Assert.True(PlayerPrefs.HasKey("VersionApp"));
        Assert.Equal(0, PlayerPrefs.GetInt("VersionApp"));
        Assert.True(Find<ExtraManager>().NewVersion);
    }

    [Fact]
    public void GiftReminderIsScheduledOnFocusLossAndCancelledOnReturn()
    {
        // Losing focus schedules the reminder 59 seconds ahead; regaining focus cancels it, and
        // once notifications are switched off in Settings nothing is queued.
        Do("focus off");
        Assert.Matches(@"notification \d+ in 59 s: Your gift is ready - Come back for free coins", Screen);
        Do("focus on");
        Assert.Empty(EtceteraAndroid.Pending);
        Do("tap SettingsButton", "tap NotificationsOn", "focus off");
        Assert.Empty(EtceteraAndroid.Pending);
    }

    [Fact]
    public void ScreenshotIsWrittenThenShared()
    {
        Do("send ExtraManager TakeScreenShot");
        string path = DiffusionFuncs.ScreenShotName();
        byte[] png = File.ReadAllBytes(path);
        // The first four bytes are the PNG signature, so the file holds an encoded image.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[0..4]);
        Assert.Contains("Diffusion: share \"Look\" http://example.org " + path, Logged(() => Find<ExtraManager>().Diffusion.ShareScreenShot("Look", "http://example.org")));
    }

    [Fact]
    public void ARunIsRecordedAndSharedFromTheWinLoseScreen()
    {
        // An eight second wait after Play lets the run end on its own, which stops the recording.
        string run = Log("tap Play", "wait 8");
        Assert.Contains("RECORD: True", run);
        Assert.Contains("Everyplay: recording stopped", run);
        Assert.False(Find<ExtraManager>().Everyplay.IsRecording());
        Assert.Contains("sharing the last recording", Log("tap ShareRecord"));
        Find<ExtraManager>().Everyplay.SetMetaData("level", "1");
        Assert.Equal("1", Everyplay.Metadata["level"]);
        // Submit leaves the win/lose screen; with EveryplayUse off, the next run leaves the record
        // button disabled and sharing prints nothing.
        Do("key Submit", "wait 0.2");
        Find<ExtraManager>().EveryplayUse = false;
        Do("tap Play", "wait 8");
        Assert.False(Find<GUIManager>().ButtonRecord[0].isEnabled);
        Assert.DoesNotContain("sharing", Log("tap ShareRecord"));
    }
}
