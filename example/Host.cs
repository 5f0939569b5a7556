/*
 * Drives the game from text commands. Start resets the engine and the simulated device services,
 * registers GameScene.Build under its level name, loads it and runs one frame. Command then
 * handles one line: input commands step a frame, act, and step again so the frame handles their
 * effects. wait runs whole frames, show prints the screen, quit ends the run, and Quit saves
 * PlayerPrefs.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The engine's part: loads the scene, plays frames of 1/60 s and carries out the typed commands.
/// </summary>
public class Host
{
    public void Start()
    {
        // Engine and device state are reset before the level is registered, so state left from an
        // earlier run is cleared.
        Engine.Reset();
        ResetDevices();
        Engine.AddLevel(GameScene.Level, GameScene.Build);
        Engine.LoadLevel(GameScene.Level);
        // One frame after loading runs the new objects' Start before the first command.
        Engine.Step();
    }

    static void ResetDevices()
    {
        ChartboostSDK.Chartboost.Reset();
        Advertisement.Reset();
        AdColony.Reset();
        Parse.ParseUser.Reset();
        EtceteraAndroid.Reset();
        Everyplay.Reset();
        Localization.Reset();
    }

    public void Wait(float seconds)
    {
        // Seconds become a rounded frame count: 0.5 s gives 30 frames, 0.01 s rounds to 1, and
        // 0.005 s (0.3 frames) rounds to 0.
        int frames = (int)Math.Round(seconds * 60f);
        for (int i = 0; i < frames; i++) Engine.Step();
    }

    /// <summary>Carries out one command; false once the run should end.</summary>
    public bool Command(string line)
    {
        // Empty entries are dropped, and rest rejoins everything after the command word with
        // single spaces, e.g. "tap Main Camera" gives rest "Main Camera".
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and keeps the run going.
        if (words.Length == 0) return true;
        string rest = string.Join(" ", words.Skip(1));
        // Touches, messages and the device's answers reach the game inside a frame, after the
        // frame's Start calls.
        if (words[0] != "wait" && words[0] != "show" && words[0] != "quit") Engine.Step();
        switch (words[0])
        {
            case "wait":
                // The invariant culture makes "0.5" parse with a dot whatever the locale; a
                // missing or non-numeric value throws.
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "tap":
                // GameObject.Find sees only active objects, so a tap on an object under a hidden
                // screen reports that no object was found.
                GameObject target = GameObject.Find(rest);
                if (target == null) Console.WriteLine("No active object named " + rest);
                else target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                Engine.Step();
                break;
            case "swipe":
                // Swipes from the origin to the given x and y.
                EasyTouch.Touch(Vector2.zero, new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
                Engine.Step();
                break;
            case "key":
                Input.PressButton(rest);
                Engine.Step();
                break;
            case "gui":
                GUILayout.Press(rest);
                Engine.Step();
                break;
            case "alert":
                EtceteraAndroid.AnswerAlert(rest);
                Engine.Step();
                break;
            case "ad":
                Ad(rest);
                Engine.Step();
                break;
            case "focus":
                // "on" sends true; any other word sends false.
                Engine.Broadcast("OnApplicationFocus", words[1] == "on");
                Engine.Step();
                break;
            case "send":
                GameObject receiver = GameObject.Find(words[1]);
                if (receiver == null) Console.WriteLine("No active object named " + words[1]);
                else if (words.Length > 3) receiver.SendMessage(words[2], Argument(string.Join(" ", words.Skip(3))));
                else receiver.SendMessage(words[2]);
                Engine.Step();
                break;
            case "show":
                Console.Write(Show());
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                break;
        }
        return true;
    }

    /// <summary>
    /// Writes the preferences when the run ends.
    /// </summary>
    public void Quit() { PlayerPrefs.Save(); }

    /// <summary>
    /// Tries int, then float, then bool, then falls back to the string: "3" gives int 3, "2.5"
    /// gives float 2.5, "true" gives bool and "hi" stays a string. Int comes first because every
    /// int would also parse as a float.
    /// </summary>
    static object Argument(string text)
    {
        int i; float f; bool b;
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
        if (bool.TryParse(text, out b)) return b;
        return text;
    }

    // The user's part in the ad on screen, whichever network shows it.
    static void Ad(string action)
    {
        // The first network found showing an ad takes the action. For the first network, anything
        // but click closes the ad. For the second, anything but finish or skip closes it. The
        // third reacts only to finish.
        if (ChartboostSDK.Chartboost.Showing != null)
        {
            if (action == "click") ChartboostSDK.Chartboost.UserClick();
            else ChartboostSDK.Chartboost.UserClose();
        }
        else if (Advertisement.IsShowing)
        {
            if (action == "finish") Advertisement.UserFinish();
            else if (action == "skip") Advertisement.UserSkip();
            else Advertisement.UserClose();
        }
        else if (AdColony.IsShowing && action == "finish") AdColony.UserFinish();
        else Console.WriteLine("No ad on screen");
    }

    /// <summary>The screen: active labels and texts, this frame's GUI texts, the player.</summary>
    public static string Show()
    {
        // FindObjectsOfType returns only active objects, so labels and texts on hidden screens are
        // left out.
        System.Text.StringBuilder screen = new System.Text.StringBuilder();
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>()) screen.AppendLine(label.name + ": " + label.text);
        foreach (UnityEngine.UI.Text text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>()) screen.AppendLine(text.name + ": " + text.text);
        foreach (string shown in GUILayout.Shown) screen.AppendLine("gui: " + shown);
        foreach (EtceteraAndroid.Notification n in EtceteraAndroid.Pending) screen.AppendLine("notification " + n.Id + " in " + n.Seconds + " s: " + n.Title + " - " + n.Body);
        RoadCrossing.RCGPlayer player = UnityEngine.Object.FindObjectOfType<RoadCrossing.RCGPlayer>();
        // A missing or inactive player prints "not on screen".
        screen.AppendLine(player != null ? "player: " + player.transform.position : "player: not on screen");
        return screen.ToString();
    }
}
