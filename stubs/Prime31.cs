// Stand-in for the Prime31 plugins: the debug GUI base class, the Etcetera Android device
// services (notifications, alerts, review pages) and Play Games' toast placement. The device's part
// (answering an alert) is AnswerAlert, called by the start's `alert` command and by tests.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public class MonoBehaviourGUI : MonoBehaviour
    {
        protected void beginColumn() { }
        protected void endColumn() { }
        protected void endColumn(bool hasSecondColumn) { }
    }
}

public enum GPGToastPlacement { TOP_LEFT, TOP_CENTER, TOP_RIGHT, CENTER_LEFT, CENTER, CENTER_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT }

public static class EtceteraAndroidManager
{
    public static event Action<string> alertButtonClickedEvent;
    internal static void RaiseAlertButtonClicked(string button) { if (alertButtonClickedEvent != null) alertButtonClickedEvent(button); }
}

public static class EtceteraAndroid
{
    public class Notification { public int Id; public long Seconds; public string Title, Body; }

    static int lastId;
    static string[] alertButtons;

    public static readonly List<Notification> Pending = new List<Notification>();
    public static string OpenAlert { get; private set; }

    public static void Reset() { Pending.Clear(); alertButtons = null; OpenAlert = null; }

    public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
    {
        // No device notification is posted: tickerText and extraData are ignored, and the entry
        // only waits in Pending until it is cancelled.
        Notification n = new Notification { Id = ++lastId, Seconds = secondsFromNow, Title = title, Body = subtitle };
        Pending.Add(n);
        Debug.Log("Notification " + n.Id + " in " + secondsFromNow + " s: " + title + " - " + subtitle);
        return n.Id;
    }

    public static void cancelNotification(int notificationId)
    {
        if (Pending.RemoveAll(n => n.Id == notificationId) > 0) Debug.Log("Notification " + notificationId + " cancelled");
    }

    public static void showAlert(string title, string message, string positiveButton, string negativeButton)
    {
        OpenAlert = title + ": " + message;
        alertButtons = new[] { positiveButton, negativeButton };
        Debug.Log("Alert: " + OpenAlert + " [" + positiveButton + "] [" + negativeButton + "]");
    }

    /// <summary>The user answers the open alert with one of its buttons.</summary>
    public static void AnswerAlert(string button)
    {
        if (alertButtons == null || !alertButtons.Contains(button)) return;
        alertButtons = null;
        OpenAlert = null;
        EtceteraAndroidManager.RaiseAlertButtonClicked(button);
    }

    /// <summary>
    /// These only log: no review dialog or store page opens, and isDebug is ignored.
    /// </summary>
    public static void askForReviewNow(string title, string message, bool isDebug) { Debug.Log("Review prompt: " + title + " - " + message); }
    public static void openReviewPageInPlayStore(bool isDebug) { Debug.Log("Opening the store's review page"); }
}
