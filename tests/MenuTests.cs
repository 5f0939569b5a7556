/*
 * Tests of the menu screens: navigation and its history, ActivateTween's in and out movement with
 * its collider and finished callback, language cycling and the saved choice, a label that places a
 * side icon, and the character carousel's price, name and buttons. GameObject.Find returns only
 * active objects, so Shown tells whether a screen is currently on.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    static bool Shown(string name) { return GameObject.Find(name) != null; }

    [Fact]
    public void NavigationGoesForwardAndBack()
    {
        Do("tap SettingsButton");
        Assert.True(Shown("Settings"));
        Assert.False(Shown("MainMenu"));
        Do("tap Back");
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("Settings"));
    }

    [Fact]
    public void BackAtTheRootDoesNothing()
    {
        GUIManager gui = Find<GUIManager>();
        // With only the root in the history, going back keeps the single entry and the main menu.
        gui.SetPastAction();
        Assert.Single(gui.AllActions);
        Assert.True(Shown("MainMenu"));
    }

    [Fact]
    public void TweenPlaysInAndOutWithItsColliderAndOnFinished()
    {
        Do("tap CharactersButton");
        ActivateTween buy = Find<CharSelection>().BlockedButton;
        buy.ResetTweenCall();
        // The callback is NextLanguage, so each finished tween moves the language on: Spanish
        // after InTween and English again after OutTween.
        buy.AddTweenCall(new EventDelegate(Find<ChangeLanguage>(), "NextLanguage"));
        buy.InTween();
        Do("wait 0.5");
        // In rests at y -200 with the collider on; out rests at y -600 with it off.
        Assert.Equal(new Vector3(0, -200, 0), buy.transform.localPosition);
        Assert.True(buy.GetComponent<BoxCollider>().enabled);
        Assert.Equal("Spanish", Localization.language);
        buy.OutTween();
        Do("wait 0.5");
        Assert.Equal(new Vector3(0, -600, 0), buy.transform.localPosition);
        Assert.False(buy.GetComponent<BoxCollider>().enabled);
        Assert.Equal("English", Localization.language);
    }

    [Fact]
    public void CheckTweenStatusBlocksARepeatAndOnDisableClearsTheState()
    {
        Do("tap CharactersButton");
        ActivateTween buy = Find<CharSelection>().BlockedButton;
        buy.InTween();
        Do("wait 0.5");
        // A second InTween after the first has finished leaves the position unchanged; disabling
        // the object then clears both tween flags.
        buy.InTween();
        Assert.Equal(new Vector3(0, -200, 0), buy.transform.localPosition);
        buy.gameObject.SetActive(false);
        Assert.False(buy.InTweenAct);
        Assert.False(buy.OnTweenAct);
    }

    [Fact]
    public void LanguageCyclesRelocalizesAndIsKept()
    {
        Assert.Contains("Title: Road Crossing", Screen);
        Do("tap SettingsButton", "tap Language");
        Assert.Contains("Label: Volver", Screen);
        // The Spanish choice survives Restart, and one more tap returns to English.
        Restart();
        Assert.Contains("Title: Cruza la Calle", Screen);
        Do("tap SettingsButton", "tap Language");
        Assert.Contains("Label: Back", Screen);
    }

    [Fact]
    public void UnknownSavedLanguageWrapsToTheFirst()
    {
        // A saved name outside the list makes the next tap wrap to English, which is then saved.
        PlayerPrefs.SetString("CurrentLanguage", "Klingon");
        Restart();
        Do("tap SettingsButton", "tap Language");
        Assert.Equal("English", Localization.language);
        Assert.Equal("English", PlayerPrefs.GetString("CurrentLanguage"));
    }

    [Fact]
    public void LabelFollowsItsValueAndPlacesItsSideObject()
    {
        Do("tap Play");
        Find<GameManager>().AddCoinEconomy(12345);
        Do("wait 0.1");
        Assert.Contains("Coins: 12345", Screen);
        // The icon sits at five digits times 20 times 0.6, that is 60, for the value 12345.
        Assert.Equal(5 * 20 * 0.6f, GameObject.Find("CoinIcon").transform.localPosition.x, 3);
    }

    [Fact]
    public void CenteredThumbnailShowsItsPriceAndName()
    {
        Do("tap CharactersButton", "wait 0.1");
        Assert.Contains("Price: 0", Screen);
        // The first centred item shows price 0; tapping Duck centres it after the half second wait
        // and shows its price and name.
        Do("tap Duck", "wait 0.5");
        Assert.Contains("Price: 50", Screen);
        Assert.Contains("CharName: Duck", Screen);
        Assert.Equal("Duck", Find<UICenterOnChild>().centeredObject.name);
    }

    [Fact]
    public void CenteredItemWithNoCharacterHidesBothButtons()
    {
        Do("tap CharactersButton", "wait 0.1");
        // A thumbnail with no matching character is centred and both buttons hide; centring
        // Chicken again puts Play in at -200 and the locked button out at -600.
        GameObject ghost = Object.Instantiate(Find<GUIManager>().ThumbViewPrefab);
        ghost.name = "Ghost";
        ghost.transform.parent = Find<GUIManager>().CharView.transform;
        Find<UICenterOnChild>().CenterOn(ghost.transform);
        Do("wait 0.5");
        Assert.False(Find<CharSelection>().PlayButton.gameObject.activeSelf);
        Assert.False(Find<CharSelection>().BlockedButton.gameObject.activeSelf);
        Find<UICenterOnChild>().CenterOn(GameObject.Find("Chicken").transform);
        Do("wait 0.5");
        Assert.Equal(new Vector3(0, -200, 0), Find<CharSelection>().PlayButton.transform.localPosition);
        Assert.Equal(new Vector3(0, -600, 0), Find<CharSelection>().BlockedButton.transform.localPosition);
    }

    [Fact]
    public void SetRecordEnablesTheRecordButtons()
    {
        GUIManager gui = Find<GUIManager>();
        gui.SetRecord(false);
        Assert.False(gui.ButtonRecord[0].isEnabled);
        gui.SetRecord(true);
        Assert.True(gui.ButtonRecord[0].isEnabled);
    }
}
