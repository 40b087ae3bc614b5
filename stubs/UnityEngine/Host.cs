// The stand-in engine's own host-facing API (not part of Unity): it keeps the live objects, runs
// frames on simulated time (Update, coroutines, LateUpdate, fixed 0.02 s steps with the plain
// physics), sends the lifecycle messages by reflection and applies Destroy at the end of a frame.
// The console player and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<KeyValuePair<float, Object>> delayedDestroys = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static int activeScene;
        internal static bool inFrame;
        internal static int pendingScene = -1;

        /// <summary>Length of one frame of simulated time, in seconds.</summary>
        const float frameTime = 1f / 30f;
        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested;
        /// <summary>Every exception a game script threw inside a message or coroutine.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        internal static void Register(GameObject g) { objects.Add(g); }
        internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed).ToList(); }
        public static IEnumerable<GameObject> Roots() { return AllObjects().Where(g => g.transform.parent == null); }

        internal static string PathOf(GameObject g)
        {
            string path = g.name;
            for (Transform t = g.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        /// <summary>The active object at this path from a root, or whose path ends with it.</summary>
        public static GameObject Find(string path)
        {
            path = path.Trim('/');
            List<GameObject> all = AllObjects().ToList();
            return all.FirstOrDefault(g => PathOf(g) == path && Seen(g)) ?? all.FirstOrDefault(g => PathOf(g).EndsWith("/" + path) && Seen(g));
        }

        /// <summary>
        /// What the screen shows: each active object that shows a text or a sprite, or that a tap
        /// reaches (marked *), as its path with the text in quotes or the sprite in brackets.
        /// </summary>
        public static List<string> Screen()
        {
            var lines = new List<string>();
            foreach (GameObject root in Roots()) Describe(root, lines);
            return lines;
        }

        /// <summary>
        /// Active, not a sprite filled to 0, neither it nor a parent a widget or panel faded out
        /// (alpha 0), and, under the UI layer, placed within the screen from the top UI-layer
        /// object (in a scroll view, by its clipped region: the view's place moved by its panel's
        /// clipOffset, so the list counts wherever it scrolls).
        /// </summary>
        static bool Seen(GameObject g)
        {
            if (!g.activeInHierarchy || g.components.Any(c => Amount(c, "fillAmount") <= 0)) return false;
            Transform placed = null, ui = null;
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                if (t.gameObject.components.Any(c => Amount(c, "alpha") <= 0)) return false;
                if (placed == null && t.gameObject.components.Any(c => c.GetType().Name == "UIScrollView")) placed = t;
                if (t.gameObject.layer == Physics.UILayer) ui = t;
            }
            if (ui == null) return true;
            Vector3 p = ui.InverseTransformPoint(placed == null ? g.transform.position : placed.TransformPoint(ClipOffset(placed.gameObject)));
            return Math.Abs(p.x) <= UnityEngine.Screen.width / 2f && Math.Abs(p.y) <= UnityEngine.Screen.height / 2f;
        }

        /// <summary>How far a scroll view's panel has moved its clipped region (its clipOffset).</summary>
        static Vector2 ClipOffset(GameObject g)
        {
            Component panel = g.components.FirstOrDefault(c => c.GetType().Name == "UIPanel");
            return panel == null ? Vector2.zero : (Vector2)panel.GetType().GetField("clipOffset").GetValue(panel);
        }

        static float Amount(Component c, string name)
        {
            PropertyInfo p = c.GetType().GetProperty(name);
            return p != null && p.PropertyType == typeof(float) ? (float)p.GetValue(c) : 1;
        }

        static void Describe(GameObject go, List<string> lines)
        {
            if (!Seen(go)) return;
            string shown = null;
            bool tappable = false;
            foreach (Component c in go.components)
            {
                if (c is Behaviour && !((Behaviour)c).enabled) continue;
                string text = Member(c, "text"), sprite = Member(c, "spriteName");
                if (!string.IsNullOrEmpty(text)) shown = "\"" + text.Replace("\n", "\\n") + "\"";
                else if (!string.IsNullOrEmpty(sprite) && shown == null) shown = "[" + sprite + "]";
                if ((c.GetType().Name == "UIButton" && (bool)c.GetType().GetField("isEnabled").GetValue(c)) || c.GetType().Name == "UIEventTrigger") tappable = true;
            }
            Collider[] colliders = go.GetComponents<Collider>();
            if (colliders.Length > 0 && colliders.All(c => !c.enabled)) tappable = false;
            if (shown != null || tappable) lines.Add(PathOf(go) + (tappable ? " *" : "") + (shown != null ? " " + shown : ""));
            foreach (Transform child in go.transform.children.ToList()) Describe(child.gameObject, lines);
        }

        static string Member(Component c, string name)
        {
            FieldInfo f = c.GetType().GetField(name);
            if (f != null && f.FieldType == typeof(string)) return (string)f.GetValue(c);
            PropertyInfo p = c.GetType().GetProperty(name);
            return p != null && p.PropertyType == typeof(string) ? (string)p.GetValue(c) : null;
        }

        /// <summary>
        /// A touch on a UI object: phase 0 presses it, 1 moves over it, 2 lifts there. NGUI's
        /// UICamera stand-in sets the handler.
        /// </summary>
        public static Action<GameObject, int> touchHandler;

        /// <summary>
        /// A tap on an object, or a touch that starts on one object and is lifted on another: press,
        /// a frame, move, a frame, lift, a frame.
        /// </summary>
        public static void Click(GameObject from, GameObject to = null)
        {
            to = to ?? from;
            if (touchHandler == null) { to.SendMessage("OnClick"); Frame(); return; }
            touchHandler(from, 0);
            Frame();
            if (to != from) { touchHandler(to, 1); Frame(); }
            touchHandler(to, 2);
            Frame();
        }

        /// <summary>A touch pressed on an object, held for that many simulated seconds, and lifted.</summary>
        public static void Hold(GameObject go, float seconds)
        {
            touchHandler(go, 0);
            Run(seconds);
            touchHandler(go, 2);
            Frame();
        }

        /// <summary>
        /// A touch pressed on an object, moved by that many pixels over that many simulated seconds
        /// (an equal part each frame, as Input's touch), and lifted.
        /// </summary>
        public static void Drag(GameObject go, Vector2 delta, float seconds)
        {
            touchHandler(go, 0);
            Input.SetTouch(new Touch { phase = TouchPhase.Began });
            Frame();
            int frames = Frames(seconds);
            for (int i = 0; i < frames; i++)
            {
                Input.SetTouch(new Touch { phase = TouchPhase.Moved, deltaPosition = delta * (1f / frames) });
                Frame();
            }
            touchHandler(go, 2);
            Input.SetTouch(new Touch { phase = TouchPhase.Ended });
            Frame();
            Input.SetTouch(null);
        }

        /// <summary>
        /// Starts a game as Unity's player does: runs the [RuntimeInitializeOnLoadMethod] methods
        /// of the game's assembly and the assemblies it references, then loads build scene 0.
        /// </summary>
        public static void Boot(Assembly game)
        {
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            Reset();
            var assemblies = game.GetReferencedAssemblies().Select(Assembly.Load).Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine")).ToList();
            assemblies.Add(game);
            foreach (Assembly a in assemblies)
                foreach (Type t in a.GetTypes())
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))) m.Invoke(null, null);
            SceneManager.LoadScene(0);
        }

        /// <summary>Runs frames until the given simulated seconds have passed.</summary>
        public static void Run(float seconds)
        {
            int frames = Frames(seconds);
            for (int i = 0; i < frames && !quitRequested; i++) Frame();
        }

        /// <summary>How many frames make up that many simulated seconds (at least one).</summary>
        static int Frames(float seconds) { return Math.Max(1, (int)Math.Round(seconds / frameTime)); }

        /// <summary>Destroys every object and resets time, input and scenes (for a fresh start).</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); destroyQueue.Clear(); delayedDestroys.Clear(); errors.Clear();
            Time.Reset(); Input.Reset(); SceneManager.Reset(); PlayerPrefs.Reload();
            quitRequested = false; pendingScene = -1; activeScene = 0; Activity.payments.Clear(); Random.InitState(1);
        }

        public static void Frame()
        {
            inFrame = true;
            Time.BeginFrame(frameTime);
            while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-9)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Resume(w => w is WaitForFixedUpdate);
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            foreach (Behaviour b in Live().Where(b => !b.started).ToList())
                if (b.isActiveAndEnabled && !b.destroyed && !b.started) { b.started = true; Invoke(b, "Start", null); }
            Broadcast("Update");
            Resume(w => !(w is WaitForEndOfFrame) && !(w is WaitForFixedUpdate));
            Broadcast("LateUpdate");
            Resume(w => w is WaitForEndOfFrame);
            foreach (var d in delayedDestroys.Where(d => d.Key <= Time.time).ToList()) { delayedDestroys.Remove(d); destroyQueue.Add(d.Value); }
            while (destroyQueue.Count > 0)
            {
                List<Object> list = destroyQueue.ToList(); destroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            Input.EndFrame();
            Time.frameCount++;
            inFrame = false;
            if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; SceneManager.DoLoad(s); }
        }

        static IEnumerable<Behaviour> Live()
        {
            return objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.awoken);
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in Live().ToList())
                if (b.isActiveAndEnabled && !b.destroyed && b.started) Invoke(b, message, null);
        }

        static void Resume(Func<object, bool> kind)
        {
            foreach (MonoBehaviour m in objects.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                foreach (Coroutine c in m.coroutines.ToList())
                {
                    if (c.done || m.destroyed || !m.gameObject.activeInHierarchy) continue;
                    object w = c.waitingOn;
                    if (!kind(w)) continue;
                    bool ready;
                    if (w is Deadline) ready = ((Deadline)w).Due() && c.frame < Time.frameCount;
                    else if (w is Coroutine) ready = ((Coroutine)w).done;
                    else if (w is WWW) ready = ((WWW)w).isDone;
                    else if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) ready = true;
                    else ready = c.frame < Time.frameCount;
                    if (ready) RunCoroutine(c, null);
                }
                m.coroutines.RemoveAll(c => c.done);
            }
        }

        class Deadline
        {
            readonly double at;
            public Deadline(float seconds) { at = Time.now + seconds; }
            public bool Due() { return Time.now >= at - 1e-6; }
        }

        internal static void RunCoroutine(Coroutine c, object unused)
        {
            while (!c.done)
            {
                if (c.owner.destroyed) { c.done = true; break; }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogError(e); c.done = true; break; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) y = new Deadline(((WaitForSeconds)y).seconds);
                c.waitingOn = y;
                c.frame = Time.frameCount;
                break;
            }
            if (c.done) c.owner.coroutines.Remove(c);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[key] = m;
            return m;
        }

        /// <summary>Sends a message to one component: the method of that name with no or one argument.</summary>
        internal static void Invoke(Component c, string name, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg };
            object result;
            try { result = m.Invoke(c, args); }
            catch (TargetInvocationException e) { LogError(e.InnerException); return; }
            catch (ArgumentException e) { LogError(e); return; }
            if (result is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
        }

        internal static void LogError(Exception e)
        {
            errors.Add(e);
            Debug.LogException(e);
        }

        static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject x in Subtree(c.gameObject)) yield return x;
        }

        /// <summary>Awake and OnEnable for what has just become active in the tree.</summary>
        internal static void Activate(GameObject root)
        {
            if (!root.activeInHierarchy) return;
            foreach (GameObject g in Subtree(root).ToList())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                {
                    if (b.destroyed || !g.activeInHierarchy) continue;
                    Wake(b);
                }
            }
        }

        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null) return;
            if (!b.awoken) { b.awoken = true; Invoke(b, "Awake", null); }
            if (b.isEnabled && !b.destroyed && b.gameObject.activeInHierarchy) Invoke(b, "OnEnable", null);
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject g in Subtree(root).ToList())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                {
                    if (b.awoken && b.isEnabled && !b.destroyed) Invoke(b, "OnDisable", null);
                    MonoBehaviour m = b as MonoBehaviour;
                    if (m != null) m.StopAllCoroutines();
                }
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                if (g.isAsset) return;
                bool wasActive = g.activeInHierarchy;
                foreach (GameObject x in Subtree(g).ToList())
                {
                    foreach (Component c in x.components.ToList()) DestroyComponent(c, wasActive && x.activeInHierarchy);
                    x.destroyed = true;
                }
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                objects.RemoveAll(x => x.destroyed);
                return;
            }
            Component comp = (Component)o;
            if (comp is Transform) { DestroyNow(comp.gameObject); return; }
            DestroyComponent(comp, comp.gameObject.activeInHierarchy);
            comp.gameObject.components.Remove(comp);
        }

        static void DestroyComponent(Component c, bool active)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.awoken)
            {
                if (active && b.isEnabled) Invoke(b, "OnDisable", null);
                Invoke(b, "OnDestroy", null);
            }
            MonoBehaviour m = c as MonoBehaviour;
            if (m != null) m.StopAllCoroutines();
            c.destroyed = true;
            Collider col = c as Collider;
            if (col != null) Physics.Forget(col);
        }

        internal static void UnloadScene()
        {
            foreach (GameObject g in Roots().Where(g => g.scene != -1).ToList()) DestroyNow(g);
        }

        internal static void Quit()
        {
            foreach (GameObject g in AllObjects().ToList())
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().Where(m => m.awoken).ToList())
                    Invoke(m, "OnApplicationQuit", null);
            quitRequested = true;
        }
    }

    public static class Time
    {
        // Kept in double so that many equal frames add up to whole seconds.
        internal static double now, fixedNow;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        internal static int frameCount;
        internal static float frameDelta;
        internal static bool inFixedStep;
        internal static void BeginFrame(float dt)
        {
            frameDelta = dt * timeScale; now += (double)dt * timeScale;
        }
        internal static void Reset()
        {
            now = fixedNow = 0;
            frameDelta = 0;
            timeScale = 1; frameCount = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }
}
