// Stand-in for the NGUI menu library: tweens, event delegates, buttons, labels, sprites, the
// localization table (Resources/Localization.txt), centering, grid and anchor. Only the members
// the game uses; each does its part on the engine stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    Callback call;

    public EventDelegate() { }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }
    public EventDelegate(Callback call) { this.call = call; }

    public void Execute()
    {
        if (call != null) { call(); return; }
        if (target == null) return;
        MethodInfo m = null;
        for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
            m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
        if (m == null) { Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName); return; }
        m.Invoke(target, null);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToList()) d.Execute();
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor;
    int direction = 1;

    public void PlayForward() { direction = 1; enabled = true; }
    public void PlayReverse() { direction = -1; enabled = true; }
    public void ResetToBeginning() { factor = direction > 0 ? 0f : 1f; Sample(factor); }
    public void ResetToLast() { factor = direction > 0 ? 1f : 0f; Sample(factor); }

    void Update()
    {
        // Advances linearly, with no animation curve, delay or looping style, unlike NGUI's
        // UITweener.
        factor += direction * (duration > 0f ? Time.deltaTime / duration : 1f);
        bool done = factor >= 1f || factor <= 0f;
        factor = Mathf.Clamp01(factor);
        Sample(factor);
        if (done)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void Sample(float t);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    protected override void Sample(float t)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = Mathf.Lerp(from, to, t);
    }
}

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha { get { return color.a; } set { color.a = value; } }
    public int width = 100, height = 100;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public int fontSize = 20;
    public void UpdateNGUIText() { NGUIText.fontSize = fontSize; }
}

public static class NGUIText
{
    public static int fontSize = 16;
    // Plain metrics: each character is one font size wide, a line one font size high.
    public static Vector2 CalculatePrintedSize(string text) { return new Vector2(text.Length * fontSize, fontSize); }
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
    public void MakePixelPerfect()
    {
        if (sprite2D == null) return;
        width = (int)sprite2D.size.x;
        height = (int)sprite2D.size.y;
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled = true;
    public void ForceEnable(bool doit) { isEnabled = doit; }
    void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

public class UILocalize : MonoBehaviour
{
    public string key;
    void OnEnable() { if (!string.IsNullOrEmpty(key)) RemoteLocalize(); }
    public void RemoteLocalize()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null) label.text = Localization.Get(key);
    }
}

public static class Localization
{
    static string[] languages;
    static Dictionary<string, string[]> table;
    static int current;

    /// <summary>Forgets the table and the selection, as a new start does.</summary>
    public static void Reset() { table = null; current = 0; }

    static void Load()
    {
        if (table != null) return;
        table = new Dictionary<string, string[]>();
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt");
        string[] lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        languages = lines.Length > 0 ? lines[0].Split(',').Skip(1).ToArray() : new string[0];
        foreach (string line in lines.Skip(1).Where(l => l.Trim().Length > 0))
        {
            // Cells are split at every comma with no quoting, unlike NGUI's CSV reader, so a value
            // holding a comma is cut into several cells.
            string[] cells = line.Split(',');
            table[cells[0]] = cells.Skip(1).ToArray();
        }
    }

    public static string[] knownLanguages { get { Load(); return languages; } }

    public static string language
    {
        get { Load(); return languages.Length > 0 ? languages[current] : string.Empty; }
        set
        {
            if (!LoadAndSelect(value)) return;
            foreach (UILocalize l in UnityEngine.Object.FindObjectsOfType<UILocalize>()) l.RemoteLocalize();
        }
    }

    public static bool LoadAndSelect(string value)
    {
        Load();
        int i = Array.IndexOf(languages, value);
        if (i < 0) return false;
        current = i;
        return true;
    }

    public static string Get(string key)
    {
        Load();
        string[] row;
        if (key != null && table.TryGetValue(key, out row) && current < row.Length) return row[current];
        return key;
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject;

    void OnEnable() { Recenter(); }

    float Center { get { return transform.parent != null ? transform.parent.position.x : 0f; } }

    // Moves this object so that the target child stands at the centre.
    public void CenterOn(Transform target)
    {
        // Jumps at once and measures against the parent's x, unlike NGUI, which springs the scroll
        // view toward the child.
        Vector3 p = transform.position;
        p.x += Center - target.position.x;
        transform.position = p;
        centeredObject = target.gameObject;
    }

    public void Recenter()
    {
        Transform nearest = null;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            if (nearest == null || Mathf.Abs(child.position.x - Center) < Mathf.Abs(nearest.position.x - Center)) nearest = child;
        }
        if (nearest != null) CenterOn(nearest);
    }
}

public class UIScrollView : MonoBehaviour
{
    // No touch drags the view here.
    public bool isDragging;
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            // Lays active children in one row along x starting at zero, with no lines, cell height
            // or sorting, unlike NGUI's grid.
            child.localPosition = new Vector3(i * cellWidth, 0f, 0f);
            i++;
        }
    }
}

public class UIAnchor : MonoBehaviour
{
    public Vector2 pixelOffset;
    /// <summary>
    /// Uses pixelOffset alone, with no screen side or camera, unlike NGUI's anchor.
    /// </summary>
    public void SetForcePos() { transform.localPosition = new Vector3(pixelOffset.x, pixelOffset.y, transform.localPosition.z); }
}
