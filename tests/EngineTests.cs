/*
 * Tests of engine-level helpers as seen through the scene: collider resizing on buttons, the
 * tutorial hand's copy, a cached component that is looked up again, a script on an inactive
 * object, and the split between scaled and unscaled time while paused.
 */
using UnityEngine;
using Xunit;

public class EngineTests : SceneTest
{
    [Fact]
    public void ResizeCollGrowsTheButtonBox()
    {
        Vector3 size = GameObject.Find("Play").GetComponent<BoxCollider>().size;
        Assert.Equal(12f, size.x, 3);
        Assert.Equal(12f, size.y, 3);
    }

    [Fact]
    public void SwipeHandCreatesAndDestroysItsCopy()
    {
        Find<RoadCrossing.RCGGameController>().SetHandTutorial(1);
        Do("send TapHand CreateThing");
        Transform hand = GameObject.Find("TapHand").transform;
        Assert.Equal(1, hand.childCount);
        Do("send TapHand DestroyThing");
        Assert.Equal(0, hand.childCount);
    }

    [Fact]
    public void CachedComponentIsLookedUpAgainOnceDestroyed()
    {
        GameManager game = Find<GameManager>();
        BoxCollider first = game.gameObject.AddComponent<BoxCollider>();
        Assert.Same(first, game.cachedCollider);
        Object.Destroy(first);
        // Unity destroys objects at the end of the frame, so one 60 Hz frame is waited before
        // adding the replacement collider.
        host.Wait(1f / 60f);
        BoxCollider second = game.gameObject.AddComponent<BoxCollider>();
        Assert.Same(second, game.cachedCollider);
    }

    [Fact]
    public void ScriptOnAnInactiveObjectWakesWhenFirstShown()
    {
        // The collider is taken while the player is still inactive; its height changes to 1.2 only
        // once Play shows the player.
        BoxCollider body = GameObject.Find("GameController") != null ? Find<GameManager>().CurrentRunner.GetComponent<RoadCrossing.RCGGameController>().currentPlayer.GetComponent<BoxCollider>() : null;
        Assert.Equal(1f, body.size.y, 3);
        Do("tap Play");
        Assert.Equal(1.2f, body.size.y, 3);
    }

    [Fact]
    public void InvokeWaitsOnScaledTimeAndTheCountdownOnUnscaledTime()
    {
        // Cancel pauses with timeScale 0: the countdown still ticks on unscaled time, while the
        // banner's tween waits until Cancel resumes the game.
        Do("tap Play", "key Cancel");
        Assert.Equal(0f, Time.timeScale);
        ActivateTween banner = Find<GUIManager>().TweenForEnterWorld;
        UILabel countdown = Find<GUIManager>().SetTimer;
        countdown.gameObject.SetActive(true);
        countdown.GetComponent<TimerReturnGame>().StartTimer();
        Do("wait 2.1");
        Assert.Equal("1", countdown.text);
        Assert.False(banner.OnTweenAct);
        Do("key Cancel", "wait 2");
        Assert.True(banner.OnTweenAct);
    }
}
