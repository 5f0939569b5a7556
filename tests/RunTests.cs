/*
 * Tests of a run in RCGGameController: swipes score meters and the death line ends the run, pause,
 * the continue screen paid with coins, powerups, speed and lane modifiers, buying characters, the
 * first-launch tutorial, movement limits, repeated deaths, level-loading buttons, cars and removal
 * of old lanes. Runner is looked up on each use so it follows the controller of the current scene.
 */
using System.Linq;
using System.Reflection;
using RoadCrossing;
using UnityEngine;
using Xunit;

public class RunTests : SceneTest
{
    static RCGGameController Runner { get { return Object.FindObjectOfType<RCGGameController>(); } }
    static bool Shown(string name) { return GameObject.Find(name) != null; }

    [Fact]
    public void SwipesScoreAndTheDeathLineKills()
    {
        // Three forward swipes take three steps, so meters and x both read 3; waiting 8 seconds
        // lets the death line reach the player, and 3 becomes the saved Record.
        Do("tap Play", "swipe 0 40", "swipe 0 40", "swipe 0 40", "wait 0.5");
        Assert.Contains("Meters: 3", Screen);
        Assert.Contains("player: (3.0, 0.0, 0.0)", Screen);
        Do("wait 8");
        Assert.Contains("player: not on screen", Screen);
        Assert.True(Shown("WinLose"));
        Assert.Contains("FinalScore: 3", Screen);
        Assert.True(Shown("NewDistance"));
        Assert.Equal(3, PlayerPrefs.GetInt("Record"));
    }

    [Fact]
    public void CancelPausesAndResumes()
    {
        // Cancel toggles pause: timeScale 0 with PauseCanvas shown, then 1 with it hidden.
        Do("tap Play", "key Cancel");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("PauseCanvas"));
        Do("key Cancel");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("PauseCanvas"));
    }

    [Fact]
    public void ContinuePaysAndCountsDownThenGivingUpEndsTheRun()
    {
        // 35 coins cover the first continue at 10, leaving 25; one second after Continue the
        // countdown reads 2 and after 3.2 more it is gone.
        Find<GameManager>().AddCoinEconomy(35);
        Do("tap Play", "wait 8");
        Assert.True(Shown("ContinueScreen"));
        Assert.Contains("ContinuePrice: 10", Screen);
        Do("tap Continue", "wait 1");
        Assert.Contains("Countdown: 2", Screen);
        Do("wait 3.2");
        Assert.False(Shown("Countdown"));
        Assert.True(Shown("Player"));
        Assert.Equal(25, Find<GameManager>().TempCoins);
        // The line starts again behind the player and kills him when he stands still.
        Do("wait 8");
        // The second continue costs 20; NoThanks ends the run and the 25 coins carry to the main
        // menu.
        Assert.Contains("ContinuePrice: 20", Screen);
        Do("tap NoThanks");
        Assert.True(Shown("WinLose"));
        Assert.Contains("FinalCoins: 25", Screen);
        Do("key Submit", "wait 0.2");
        Assert.True(Shown("MainMenu"));
        Assert.Contains("MenuCoins: 25", Screen);
    }

    [Fact]
    public void NoContinueWithoutTheCoins()
    {
        // With no coins the continue screen is skipped and the run goes straight to WinLose.
        Do("tap Play", "wait 8");
        Assert.False(Shown("ContinueScreen"));
        Assert.True(Shown("WinLose"));
    }

    [Fact]
    public void PowerupDoublesTheScoreUntilItEnds()
    {
        // With powerup 0 on, one swipe scores 2; 2.5 seconds in, the fill is between 0.3 and 0.5,
        // and once it ends a ChangeScore of 1 adds just 1, giving 3.
        Do("tap Play", "send GameController ActivatePowerup 0", "swipe 0 40", "wait 0.5");
        Assert.True(Shown("PowerupIcon"));
        Assert.Contains("Meters: 2", Screen);
        Vector3 hitbox = Find<RCGPlayer>().GetComponent<BoxCollider>().size;
        Do("wait 2.5");
        Assert.InRange(GameObject.Find("FillAmount").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.3f, 0.5f);
        Do("wait 2.1", "send GameController ChangeScore 1");
        Assert.False(Shown("PowerupIcon"));
        Assert.Equal(3, Runner.score);
        // A second run from the win/lose screen's Home has the same powerup and hitbox.
        Do("wait 8", "tap Home", "tap Play", "send GameController ActivatePowerup 0", "swipe 0 40", "wait 0.5");
        Assert.Contains("Meters: 2", Screen);
        Assert.Equal(hitbox, Find<RCGPlayer>().GetComponent<BoxCollider>().size);
    }

    [Fact]
    public void RunModifiersChangeSpeedsLanesAndHands()
    {
        // SetGameSpeed sets both timeScale and the audio pitch; ChangeLaneChance lowers the first
        // lane's chance from 15 to 14 and ResetLaneChance puts it back.
        Do("tap Play", "send GameController SetGameSpeed 0.5");
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(0.5f, Runner.GetComponent<AudioSource>().pitch);
        Do("send GameController SetPlayerSpeed 2.5");
        Assert.Equal(2.5f, Find<RCGPlayer>().speed);
        Runner.ChangeLaneChance();
        Assert.Equal(14, Runner.lanes[0].laneChance);
        Runner.ResetLaneChance();
        Assert.Equal(15, Runner.lanes[0].laneChance);
        // Tutorial 3 shows the left-swipe hand and hides the tap hand.
        Runner.SetHandTutorial(3);
        Assert.True(Shown("SwipeLeftHand"));
        Assert.False(Shown("TapHand"));
    }

    [Fact]
    public void BoughtCharacterIsTheOneThatRuns()
    {
        // 60 coins pay the Duck's 50, leaving 10; its thumbnail turns white, its model is attached
        // to the player, and both ownership and choice survive Restart.
        Find<GameManager>().AddCoinEconomy(60);
        Do("tap CharactersButton", "tap Duck", "wait 0.5", "tap Buy", "wait 0.5");
        Assert.Equal(10, Find<GameManager>().TempCoins);
        Assert.Equal(Color.white, GameObject.Find("Duck").GetComponentInChildren<UI2DSprite>().color);
        Do("tap CharPlay");
        Assert.NotNull(Find<RCGPlayer>().transform.Find("DuckModel(Clone)"));
        Restart();
        Assert.True(Find<GameManager>().DicAllChar["Duck"].isAvailable);
        Assert.Equal("Duck", Find<GameManager>().CurrentVisual);
    }

    [Fact]
    public void BuyingWithoutTheCoinsChangesNothing()
    {
        // With no coins Cow stays unbought, and CanBuyGift is false too.
        Find<GameManager>().BuyChar("Cow");
        Assert.False(Find<GameManager>().DicAllChar["Cow"].isAvailable);
        Assert.False(Find<GameManager>().CanBuyGift());
    }

    [Fact]
    public void TutorialOnlyOnTheFirstLaunch()
    {
        // On first launch the tutorial section appears with the death line between -7 and -6.5;
        // later launches begin with StartSection and the line between -3 and -2.5.
        Do("tap Play");
        Assert.True(Shown("TutoSection"));
        Assert.InRange(Runner.deathLineObject.position.x, -7f, -6.5f);
        Restart();
        Do("tap Play");
        Assert.False(Shown("TutoSection"));
        Assert.True(Shown("StartSection"));
        Assert.InRange(Runner.deathLineObject.position.x, -3f, -2.5f);
    }

    [Fact]
    public void StepsOutsideTheLimitsAreNotTakenAndBackwardStepsDoNotScore()
    {
        Do("tap Play");
        // Six sideways swipes stop at the limit z -4; one backward and two forward steps leave x
        // at 1 and meters at 1.
        for (int i = 0; i < 6; i++) Do("swipe 40 0");
        Do("swipe 0 -40", "swipe 0 40", "swipe 0 40", "wait 1");
        Assert.Contains("player: (1.0, 0.0, -4.0)", Screen);
        Assert.Contains("Meters: 1", Screen);
    }

    [Fact]
    public void SecondDeathIsNotCountedTwice()
    {
        Do("tap Play");
        MethodInfo die = typeof(RCGPlayer).GetMethod("Die", BindingFlags.Instance | BindingFlags.NonPublic);
        RCGPlayer player = Find<RCGPlayer>();
        // Die is non-public and is called twice by reflection; CurrentDeathForAd reading 1 shows
        // the second call is not counted.
        die.Invoke(player, null);
        die.Invoke(player, null);
        FieldInfo deaths = typeof(ConstantMessages).GetField("CurrentDeathForAd", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Equal(1, deaths.GetValue(Find<ConstantMessages>()));
    }

    [Fact]
    public void LoadLevelButtonsRestartOpenUrlsAndRefuseUnknownLevels()
    {
        Do("tap Play", "wait 8");
        // The opened URL and the refused level's message both appear in the log while WinLose
        // stays shown; Restart then loads the MainMenu level.
        Assert.Contains("OpenURL: http://example.org", Log("send WinLose LoadURL http://example.org"));
        Assert.Contains("couldn't be loaded", Log("send WinLose LoadLevel Nowhere"));
        Assert.True(Shown("WinLose"));
        Do("tap Restart", "wait 0.2");
        Assert.True(Shown("MainMenu"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void CarsArePaintedAndKillThePlayerTheyTouch()
    {
        Do("tap Play", "swipe 0 40");
        RCGMovingObject car = Object.FindObjectOfType<RCGMovingObject>();
        // The car's material color is one of its colorList; moving it onto the player kills him
        // within a tenth of a second.
        Assert.Contains(car.GetComponent<RCGRandomizeColor>().colorList, c => c.Equals(car.GetComponent<Renderer>().material.color));
        car.transform.position = Find<RCGPlayer>().transform.position;
        Do("wait 0.1");
        Assert.Contains("player: not on screen", Screen);
    }

    [Fact]
    public void LanesBehindTheCameraAndOldHandsAreRemoved()
    {
        Do("tap Play");
        Runner.SetHandTutorial(1);
        Do("send TapHand CreateThing");
        Transform[] lanes = Runner.ParentLane.GetComponentsInChildren<RCGRemoveAfterDistance>().Select(r => r.transform).ToArray();
        // Moving the camera 100 ahead removes every lane behind it within one frame; after 2 more
        // seconds the hand's copy is gone too.
        Runner.cameraObject.position = new Vector3(100, 0, 0);
        Do("wait 0.017");
        Assert.All(lanes, lane => Assert.True(lane == null));
        Do("wait 2");
        Assert.Equal(0, GameObject.Find("TapHand").transform.childCount);
    }
}
