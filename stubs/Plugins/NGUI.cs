// Stand-in for the NGUI interface package: only the members the game's scripts call, written from
// those callers. Widgets hold their text, sprite, colour and size; nothing is drawn. A tap from the
// host (UICamera.Touch) sends OnPress and OnClick to the tapped object, which buttons and event
// triggers turn into their EventDelegate lists.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class NGUITools
{
    /// <summary>
    /// NGUI's AddChild also gives the new object its parent's layer, whereas this stub keeps the
    /// prefab's layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab, parent != null ? parent.transform : null, false);
        go.name = prefab.name;
        Transform t = go.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        return go;
    }

    /// <summary>Sets the object's own flag; what lies below follows it in the hierarchy.</summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    /// <summary>Both ends included.</summary>
    public static int RandomRange(int min, int max)
    {
        return min == max ? min : UnityEngine.Random.Range(min, max + 1);
    }
}

/// <summary>
/// The fixed labels' language. The "Localization" text asset is a table: a line a key, a column a
/// language (the first line names them, the first language is the default). Setting the language
/// keeps it in PlayerPrefs for the next start and sends OnLocalize to every object.
/// </summary>
public static class Localization
{
    static string[][] table;
    static string current;

    public static string language
    {
        get { return current ?? PlayerPrefs.GetString("Language", Table()[0][1]); }
        set
        {
            current = value;
            PlayerPrefs.SetString("Language", value);
            foreach (GameObject root in Host.Roots()) root.BroadcastMessage("OnLocalize");
        }
    }

    static string[][] Table()
    {
        return table ?? (table = Resources.Load<TextAsset>("Localization").text.Split('\n').Where(l => l.Length > 0).Select(l => l.Split(',')).ToArray());
    }

    public static string Get(string key)
    {
        int column = Array.IndexOf(Table()[0], language);
        // In this stub a key with no row throws here, because First finds nothing, whereas NGUI's
        // Localization.Get gives back the key itself.
        return Table().First(row => row[0] == key)[column];
    }
}

/// <summary>A label whose text is its key's text in the current language.</summary>
public class UILocalize : MonoBehaviour
{
    public string key;

    void OnEnable() { OnLocalize(); }
    void OnLocalize() { GetComponent<UILabel>().text = Localization.Get(key); }
}

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    public string stringArg;
    public Object objectArg;
    [NonSerialized] Callback callback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { callback = call; }

    public void Execute()
    {
        if (callback != null) { callback(); return; }
        if (target == null || string.IsNullOrEmpty(methodName)) return;
        MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (m == null) throw new MissingMethodException(target.GetType().Name, methodName);
        object[] args = null;
        if (m.GetParameters().Length == 1)
        {
            Type type = m.GetParameters()[0].ParameterType;
            args = new object[] { type == typeof(string) ? stringArg : objectArg ?? (type.IsValueType ? Activator.CreateInstance(type) : null) };
        }
        try { m.Invoke(target, args); }
        catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToList()) d.Execute();
    }
}

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum AspectRatioSource { Free }

    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;
    public AspectRatioSource keepAspectRatio;

    public override float alpha { get { return color.a; } set { color.a = value; } }
    /// <summary>
    /// Empty in this stub; in NGUI it resizes the widget to the native size of its sprite, texture
    /// or text.
    /// </summary>
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    [SerializeField] float fill = 1;
    public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
}

public class UI2DSprite : UIWidget { }

public class UIPanel : UIRect
{
    float panelAlpha = 1;
    public Vector2 clipOffset;
    public override float alpha { get { return panelAlpha; } set { panelAlpha = value; } }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    /// <summary>
    /// A plain flag in this stub, whereas in NGUI isEnabled also reads and switches the button's
    /// collider.
    /// </summary>
    public bool isEnabled = true;

    void OnClick()
    {
        if (isEnabled && enabled) EventDelegate.Execute(onClick);
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnPress(bool pressed)
    {
        if (enabled) EventDelegate.Execute(pressed ? onPress : onRelease);
    }
    void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

public class UICamera : MonoBehaviour
{
    public static GameObject selectedObject;
    public static RaycastHit lastHit;

    [RuntimeInitializeOnLoadMethod]
    static void Register() { Host.touchHandler = Touch; }

    /// <summary>
    /// A touch: phase 0 presses the object (mouse button 0 held), 1 moves over another object,
    /// 2 lifts. OnPress goes to the pressed object, OnClick when it is lifted on the same object.
    /// An object whose colliders are all off takes no touch.
    /// </summary>
    public static void Touch(GameObject go, int phase)
    {
        // NGUI's UICamera finds the touched object by raycasting from the camera. Here the caller
        // names the object, and lastHit is built from its first enabled collider, with the
        // object's position as the hit point.
        Collider[] colliders = go.GetComponents<Collider>();
        Collider hit = colliders.FirstOrDefault(c => c.enabled);
        bool reached = colliders.Length == 0 || hit != null;
        if (hit != null) lastHit = new RaycastHit { collider = hit, point = go.transform.position };
        if (phase == 0)
        {
            Input.SetKey(KeyCode.Mouse0, true);
            if (!reached) return;
            selectedObject = go;
            go.SendMessage("OnPress", true);
        }
        else if (phase == 2)
        {
            Input.SetKey(KeyCode.Mouse0, false);
            GameObject pressed = selectedObject;
            if (pressed == null) return;
            pressed.SendMessage("OnPress", false);
            if (pressed == go && reached) go.SendMessage("OnClick");
        }
    }
}

public class UIScrollView : MonoBehaviour { }

public class UIDragScrollView : MonoBehaviour
{
    /// <summary>
    /// This stub only holds the reference, whereas in NGUI this component passes drags on its
    /// object to that scroll view.
    /// </summary>
    public UIScrollView scrollView;
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic }

    public Arrangement arrangement;
    public Sorting sorting;
    public float cellWidth = 200;
    public float cellHeight = 200;
    public int maxPerLine;
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update()
    {
        if (repositionNow) { repositionNow = false; Reposition(); }
    }

    /// <summary>Lays the active children out in cells, in sibling or name order.</summary>
    public void Reposition()
    {
        List<Transform> list = transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
        if (sorting == Sorting.Alphabetic) list = list.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
        for (int i = 0; i < list.Count; i++)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0, cell = maxPerLine > 0 ? i % maxPerLine : i;
            list[i].localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cell * cellWidth, -line * cellHeight, 0)
                : new Vector3(line * cellWidth, -cell * cellHeight, 0);
        }
    }
}

public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// NGUI also has a Loop style; this stub offers only Once and PingPong.
    /// </summary>
    public enum Style { Once, PingPong }

    public Style style;
    public float duration = 1;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor;
    int direction = 1;
    float startTime = -1;

    public static T Begin<T>(GameObject go, float duration) where T : UITweener { return Begin<T>(go, duration, 0); }
    public static T Begin<T>(GameObject go, float duration, float delay) where T : UITweener
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.delay = delay;
        tween.factor = 0;
        tween.direction = 1;
        tween.startTime = Time.time + delay;
        tween.enabled = true;
        return tween;
    }

    public void AddOnFinished(EventDelegate.Callback callback) { onFinished.Add(new EventDelegate(callback)); }
    public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }

    void OnEnable() { if (startTime < 0) startTime = Time.time + delay; }
    void OnDisable() { startTime = -1; }

    public void PlayForward() { Play(1); }
    public void PlayReverse() { Play(-1); }
    void Play(int dir)
    {
        direction = dir;
        startTime = Time.time + delay;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        factor = direction > 0 ? 0 : 1;
        startTime = Time.time + delay;
        OnUpdate(factor);
    }

    void Update()
    {
        if (Time.time < startTime) return;
        // This stub moves the factor linearly, whereas NGUI runs it through the tween's animation
        // curve and method.
        factor += direction * (duration > 0 ? Time.deltaTime / duration : 1);
        bool finished = false;
        if (style == Style.PingPong)
        {
            if (factor > 1) { factor = 2 - factor; direction = -1; }
            else if (factor < 0) { factor = -factor; direction = 1; }
        }
        else if (factor >= 1 || factor <= 0) { factor = Mathf.Clamp01(factor); finished = true; }
        OnUpdate(factor);
        if (finished)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void OnUpdate(float f);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;
    protected override void OnUpdate(float f)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = from + (to - from) * f;
    }
}
