// Stand-in for the Unity engine's player loop, the host's side of the engine: it keeps the scene,
// sends each script its messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI,
// OnDisable, OnTriggerEnter), runs Invoke and coroutines, destroys objects at the end of the frame
// and loads levels. The start (example/) and the tests drive it; the game never calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

        static List<GameObject> objects = new List<GameObject>();
        static List<Invocation> invokes = new List<Invocation>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> destroyQueue = new List<Object>();
        static Dictionary<string, Action> levels = new Dictionary<string, Action>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static string pendingLevel;
        static bool loading;
        static float fixedTime;

        // Objects made while this is set are prefabs: outside the scene, receiving no messages.
        public static bool MakingPrefabs;
        static int Frame;

        /// <summary>Forgets the whole scene and every level; the start of a fresh run.</summary>
        public static void Reset()
        {
            loading = false;
            foreach (GameObject g in objects.ToList())
            {
                if (g.transform.parent == null) DestroyNow(g);
            }
            objects.Clear(); invokes.Clear(); coroutines.Clear(); destroyQueue.Clear(); levels.Clear(); touching.Clear();
            pendingLevel = null; loading = false; fixedTime = 0f; Frame = 0; MakingPrefabs = false;
            Time.Reset();
            Input.Reset();
            GUILayout.Reset();
            PlayerPrefs.Reload();
        }

        /// <summary>Registers the builder of a level, as the build settings list a scene.</summary>
        public static void AddLevel(string name, Action build) { levels[name] = build; }

        /// <summary>Builds a level: its objects first, then Awake and OnEnable, as a scene loads.</summary>
        public static void LoadLevel(string name)
        {
            foreach (GameObject g in objects.ToList())
            {
                if (g.transform.parent == null && !g.keepOnLoad && !g.isAsset) DestroyNow(g);
            }
            objects.RemoveAll(g => g.destroyed);
            Application.loadedLevelName = name;
            loading = true;
            try { levels[name](); }
            finally { loading = false; MakingPrefabs = false; }
            foreach (GameObject g in objects.ToList())
            {
                if (g.transform.parent == null) Activate(g);
            }
        }

        internal static void RequestLevel(string name)
        {
            if (!levels.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLevel = name;
        }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => g.inScene).ToList(); }
        internal static void Register(GameObject g) { objects.Add(g); }

        static IEnumerable<MonoBehaviour> Scripts(GameObject g) { return g.components.OfType<MonoBehaviour>().ToList(); }
        static bool Live(MonoBehaviour b) { return !b.destroyed && b.gameObject.inScene && b.gameObject.activeInHierarchy; }

        // Awake and OnEnable for every active script in this hierarchy that has not had them yet.
        internal static void Activate(GameObject root)
        {
            if (loading || !root.inScene) return;
            List<GameObject> all = new List<GameObject>();
            Walk(root, all);
            foreach (GameObject g in all.Where(x => x.activeInHierarchy))
            {
                foreach (MonoBehaviour b in Scripts(g)) Wake(b);
            }
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.awoken || !Live(b)) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && Live(b)) Call(b, "OnEnable");
        }

        static void Walk(GameObject g, List<GameObject> into)
        {
            into.Add(g);
            foreach (Transform child in g.transform.children.ToList()) Walk(child.gameObject, into);
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && !loading) Wake(b);
        }

        internal static void EnabledChanged(Behaviour c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || loading || !b.awoken || !Live(b)) return;
            Call(b, b.enabled ? "OnEnable" : "OnDisable");
        }

        // Runs a change of activity or parent, then sends OnEnable/OnDisable (and a first Awake) to
        // the scripts whose object became active or inactive in the hierarchy.
        internal static void ChangeHierarchy(GameObject g, Action change)
        {
            List<GameObject> all = new List<GameObject>();
            Walk(g, all);
            Dictionary<GameObject, bool> before = all.ToDictionary(x => x, x => x.activeInHierarchy && x.inScene);
            change();
            if (loading) return;
            foreach (GameObject x in all)
            {
                bool now = x.activeInHierarchy && x.inScene;
                if (now == before[x]) continue;
                foreach (MonoBehaviour b in Scripts(x))
                {
                    if (now)
                    {
                        if (!b.awoken) Wake(b);
                        else if (b.enabled) Call(b, "OnEnable");
                    }
                    else
                    {
                        if (b.awoken && b.enabled) Call(b, "OnDisable");
                        StopCoroutines(b);
                    }
                }
            }
        }

        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }

        /// <summary>
        /// No OnDestroy is ever sent, neither for a single script nor for a whole object; Unity
        /// sends OnDestroy to each script whose object had been active.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                if (g.activeInHierarchy && g.inScene) g.SetActive(false);
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in g.components) c.destroyed = true;
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                g.destroyed = true;
                return;
            }
            MonoBehaviour b = o as MonoBehaviour;
            if (b != null && b.awoken && b.enabled && Live(b)) Call(b, "OnDisable");
            if (b != null) StopCoroutines(b);
            Component comp = o as Component;
            if (comp != null) comp.gameObject.components.Remove(comp);
            o.destroyed = true;
        }

        /// <summary>Plays one frame of 1/60 s: Start, FixedUpdate, triggers, Update, Invoke,
        /// coroutines, LateUpdate, OnGUI, then the end of the frame.</summary>
        public static void Step()
        {
            Time.Advance(1f / 60f);
            Frame++;
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && b.awoken && b.enabled && Live(b))
                {
                    b.started = true;
                    object r = Call(b, "Start");
                    if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
                }
            }
            float frameDelta = Time.deltaTime;
            while (fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Triggers();
            }
            Time.deltaTime = frameDelta;
            Each("Update");
            foreach (Invocation inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || Time.time < inv.at) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0f) inv.at += inv.repeat; else invokes.Remove(inv);
                if (inv.owner.gameObject.activeInHierarchy) Call(inv.owner, inv.method);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (coroutines.Contains(c) && Frame >= c.resumeFrame && Time.time >= c.resumeAt) Resume(c);
            }
            Each("LateUpdate");
            GUILayout.BeginFrame();
            // OnGUI is sent once per frame, with the labels pressed before that frame; Unity sends
            // it at least twice per frame, for layout and repaint, plus once per input event.
            Each("OnGUI");
            GUILayout.EndFrame();
            Input.EndFrame();
            while (destroyQueue.Count > 0)
            {
                List<Object> queue = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
            objects.RemoveAll(g => g.destroyed);
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadLevel(level);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => g.inScene && g.activeInHierarchy).SelectMany(Scripts).ToList();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.enabled && Live(b)) Call(b, message);
            }
        }

        // Sends OnTriggerEnter to both objects when two box colliders start to overlap.
        static void Triggers()
        {
            List<BoxCollider> boxes = objects.Where(g => g.inScene && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled && !c.destroyed).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // Only enabled BoxColliders on different objects are paired, with no Rigidbody
                    // needed, and only OnTriggerEnter is delivered, never OnTriggerStay or
                    // OnTriggerExit; Unity needs a Rigidbody on one side and sends all three.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Deliver(a.gameObject, "OnTriggerEnter", b);
                    Deliver(b.gameObject, "OnTriggerEnter", a);
                }
            }
            touching = now;
        }

        static void Deliver(GameObject g, string message, object arg)
        {
            if (!g.activeInHierarchy) return;
            foreach (MonoBehaviour b in Scripts(g))
            {
                if (b.enabled && Live(b)) Call(b, message, arg);
            }
        }

        /// <summary>Sends a message to every script in the scene, as the device does with
        /// OnApplicationFocus.</summary>
        public static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.awoken && Live(b)) Call(b, message, arg);
            }
        }

        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string name)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name), out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 2).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            }
            methods[(type, name)] = found;
            return found;
        }

        static object Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return null;
            return Invoke(b, m, args.Length > 0 ? args[0] : null, args.Length > 0);
        }

        static object Invoke(MonoBehaviour b, MethodInfo m, object value, bool hasValue)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                args[i] = ps[i].HasDefaultValue ? ps[i].DefaultValue : (ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null);
            }
            if (ps.Length > 0 && hasValue) args[0] = value;
            try
            {
                object r = m.Invoke(b, args);
                return r;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
                return null;
            }
        }

        internal static void SendMessage(GameObject g, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            if (g.activeInHierarchy)
            {
                foreach (MonoBehaviour b in Scripts(g))
                {
                    if (b.destroyed) continue;
                    MethodInfo m = Find(b.GetType(), name);
                    if (m == null) continue;
                    received = true;
                    ParameterInfo[] ps = m.GetParameters();
                    if (value != null && ps.Length > 0 && !ps[0].ParameterType.IsInstanceOfType(value))
                    {
                        Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + "\nCalling function " + name
                            + " with parameter of type " + value.GetType().Name + " but the function requires " + ps[0].ParameterType.Name + ".");
                        continue;
                    }
                    object r = Invoke(b, m, value, value != null);
                    if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = b, method = method, at = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour b, string method)
        {
            invokes.RemoveAll(i => i.owner == b && (method == null || i.method == method));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = b };
            c.stack.Push(routine);
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour b) { coroutines.RemoveAll(c => c.owner == b); }

        static void Resume(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                bool more;
                try { more = c.stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); more = false; c.stack.Clear(); }
                if (!more) { if (c.stack.Count > 0) c.stack.Pop(); continue; }
                object y = c.stack.Peek().Current;
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                WaitForSeconds w = y as WaitForSeconds;
                // Any other yielded value waits exactly one frame and resumes after that frame's
                // Update and Invoke calls, even a yielded Coroutine; in Unity a yielded Coroutine
                // makes the caller wait until that coroutine ends.
                c.resumeAt = w != null ? Time.time + w.seconds : 0f;
                c.resumeFrame = Frame + 1;
                return;
            }
            coroutines.Remove(c);
        }
    }
}
