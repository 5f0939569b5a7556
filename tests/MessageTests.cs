/*
 * Tests of the message screen and the ConstantMessages logic behind it: menu lines for missions
 * and gifts, gift timing and offline time, mission progress and rewards, saved switches, and how
 * often ads are shown. Private reads a non-public float field of ConstantMessages by reflection so
 * the timers can be checked directly, and Coins reads GameManager's TempCoins on each use.
 */
using System;
using System.Reflection;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MessageTests : SceneTest
{
    static ConstantMessages Messages { get { return Find<ConstantMessages>(); } }
    static MissionManager Missions { get { return Find<MissionManager>(); } }
    static int Coins { get { return Find<GameManager>().TempCoins; } }
    static float Private(string field)
    {
        // The cast requires a float field; an unknown name makes GetField return null and the call
        // throws, failing the test.
        return (float)typeof(ConstantMessages).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Messages);
    }

    [Fact]
    public void MenuLinesShowTheMissionAfterARun()
    {
        Do("tap Play", "swipe 0 40", "swipe 0 40", "wait 8", "key Cancel", "wait 0.2");
        RunningMission first = Missions.CurrentMissions[0];
        // An accumulative mission keeps the two meters walked; any other is reset to 0 after the
        // run.
        Assert.Equal(first.Acomulative ? 2 : 0, first.CurrentFor);
        Assert.Contains("Line3Text: " + first.CurrentFor + "/" + first.TotalFor + " meters", Screen);
    }

    [Fact]
    public void CollectingTheGiftPaysAndChangesItsLine()
    {
        // The first wait starts at the first launch.
        Assert.Contains("Line2Text: Next gift in\n59s", Screen);
        // Waiting the full minute and restarting makes the gift ready; collecting pays 10 to 40
        // coins and sets the next wait, saved in NextGiftTime, to 120 seconds.
        Do("wait 60");
        Restart();
        Assert.Contains("Line1Text: Your gift is ready!", Screen);
        Do("tap GiftButton(Clone)", "wait 0.1");
        Assert.InRange(Coins, 10, 40);
        Assert.Contains("Line1Text: " + Coins + " coins won!", Screen);
        Assert.Equal(120f, PlayerPrefs.GetFloat("NextGiftTime"));
    }

    [Fact]
    public void CollectingACompletedMissionPaysItsCoinsAndMarksIt()
    {
        Missions.AugmentMission("Mts", 1000);
        Messages.SetMyCurrentMessage();
        Find<MessageScreen>().ActiveLines();
        int reward = Missions.CoinsForMission(0);
        Do("wait 0.1", "tap 0", "wait 0.1");
        Assert.Equal(reward, Coins);
        Assert.Contains(reward + " coins for your mission!", Screen);
        Assert.True(Missions.CurrentMissions[0].CanBeDeleted);
        Messages.DidMission(99);
        Assert.Equal(reward, Coins);
        Missions.ResetMissions();
        Assert.Empty(Missions.CurrentMissions);
    }

    [Fact]
    public void SwitchesAreSavedAndAudioOffSilencesTheGame()
    {
        // Logged(Restart) captures a session's start; after switching audio off, a new session
        // logs no Sound lines and the switches come back in their off state.
        Assert.Contains("Sound: Start", Logged(Restart));
        Do("tap SettingsButton", "tap AudioOn", "tap NotificationsOn");
        Assert.DoesNotContain("Sound:", Logged(Restart));
        Do("tap SettingsButton");
        Assert.True(GameObject.Find("AudioOff") != null);
        Assert.Null(GameObject.Find("AudioOn"));
        Assert.True(GameObject.Find("NotificationsOff") != null);
        Assert.Equal(0, Messages.GetAud());
        Assert.DoesNotContain("Sound:", Log("tap Back", "tap Play", "send GameController LevelUp", "send GameController PlaySound"));
    }

    [Fact]
    public void LineShowsOnlyForItsCountAndLowMessagesAreDropped()
    {
        MessageScreen screen = Find<MessageScreen>();
        // The first ActiveLines shows high above low and leaves the third line off; of the four
        // later messages with importance 0 to 3, m0 is dropped and m1 ends on the third line.
        screen.SetNewMessage(new CustomShowData { ID = "a", Importance = 1, CustomLabelID = "Main", TextToChange = "low" });
        screen.SetNewMessage(new CustomShowData { ID = "b", Importance = 5, CustomLabelID = "Main", TextToChange = "high" });
        screen.ActiveLines();
        Assert.Contains("Line1Text: high", Screen);
        Assert.Contains("Line2Text: low", Screen);
        Assert.DoesNotContain("Line3Text", Screen);
        for (int i = 0; i < 4; i++) screen.SetNewMessage(new CustomShowData { ID = "m" + i, Importance = i, CustomLabelID = "Main", TextToChange = "m" + i });
        screen.ActiveLines();
        Assert.DoesNotContain("m0", Screen);
        Assert.Contains("Line3Text: m1", Screen);
    }

    [Fact]
    public void GiftWaitIsScaledThenMovedToAnotherTimerThenCapped()
    {
        // The first gift sets a 120 second wait; after four the Long timer takes over at 900
        // seconds, and six more reach the 7200 second cap.
        Messages.SetGift();
        Assert.Equal(120f, Private("NextGiftTime"));
        Messages.SetGift();
        Messages.SetGift();
        Messages.SetGift();
        Assert.Equal("Long", PlayerPrefs.GetString("CurrentTimer"));
        Assert.Equal(900f, Private("NextGiftTime"));
        for (int i = 0; i < 6; i++) Messages.SetGift();
        Assert.Equal(7200f, Private("NextGiftTime"));
    }

    [Fact]
    public void OfflineTimeCountsOnlyWhileTheGiftIsNotReady()
    {
        Do("focus off");
        // SavedDate is moved 30 seconds back between focus off and on, so about 30 seconds of
        // absence are counted; once the gift is ready, a further 100 seconds away leaves the
        // counter at 0.
        PlayerPrefs.SetString("SavedDate", DateTime.UtcNow.AddSeconds(-30).ToString());
        Do("focus on");
        Assert.InRange(Private("CurrentSecondsForGift"), 29f, 33f);
        Do("wait 30");
        Assert.Equal(0f, Private("CurrentSecondsForGift"));
        Assert.Equal(1, PlayerPrefs.GetInt("CanReciveGift"));
        Do("focus off");
        PlayerPrefs.SetString("SavedDate", DateTime.UtcNow.AddSeconds(-100).ToString());
        Do("focus on");
        Assert.Equal(0f, Private("CurrentSecondsForGift"));
    }

    [Fact]
    public void MissionProgressIsClampedAndNonAccumulativeOnesResetAfterARun()
    {
        // single is reset by ResetMissions while total keeps its 2, then adding 500 clamps total
        // at 30; after Restart the saved mission keeps 30 and Complete, and the saved Coins type
        // is no longer Locked.
        RunningMission single = new RunningMission { MissionID = "Mts", TotalFor = 10 };
        RunningMission total = new RunningMission { MissionID = "Mts", TotalFor = 30, Acomulative = true, IndexMission = 1 };
        Missions.CurrentMissions = new System.Collections.Generic.List<RunningMission> { single, total };
        Missions.AugmentMission("Mts", 2);
        Missions.ResetMissions();
        Assert.Equal(0, single.CurrentFor);
        Assert.Equal(2, total.CurrentFor);
        Missions.AugmentMission("Mts", 500);
        Assert.Equal(total.TotalFor, total.CurrentFor);
        Assert.True(total.Complete);
        Missions.UnlockMission("Coins");
        Missions.RemoveThisMission(0);
        Restart();
        Assert.Equal(30, Missions.CurrentMissions[0].CurrentFor);
        Assert.True(Missions.CurrentMissions[0].Complete);
        Assert.False(Serialization.UnitySerializer.JSONDeserialize<System.Collections.Generic.List<TypeMission>>(PlayerPrefs.GetString("TakeTypeOfMissions")).Find(t => t.MissionID == "Coins").Locked);
    }

    [Fact]
    public void AdsShowOnEveryThirdCallAtMostTwice()
    {
        // Across nine calls an ad shows on calls 3 and 6 only; UserClose and UserFinish end each
        // one so the next call is judged on its own.
        for (int call = 1; call <= 9; call++)
        {
            Messages.SetAdds();
            bool shown = Chartboost.Showing != null || Advertisement.IsShowing;
            Assert.Equal(call == 3 || call == 6, shown);
            Chartboost.UserClose();
            Advertisement.UserFinish();
        }
    }
}
