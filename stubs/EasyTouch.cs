// Stand-in for the EasyTouch input plugin: a touch is raised as its start and up events
// (Touch, called by the start's `swipe` command and by tests).
using UnityEngine;

public class Gesture
{
    public Vector2 position;
}

public static class EasyTouch
{
    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);
    public static event TouchStartHandler On_TouchStart;
    public static event TouchUpHandler On_TouchUp;

    /// <summary>A finger touches the screen at start and is lifted at end.</summary>
    public static void Touch(Vector2 start, Vector2 end)
    {
        if (On_TouchStart != null) On_TouchStart(new Gesture { position = start });
        if (On_TouchUp != null) On_TouchUp(new Gesture { position = end });
    }
}
