// Stand-in for Unity's engine core (not Unity's code): Object, GameObject, Component, Behaviour,
// MonoBehaviour messages, coroutines and invokes, Transform, Time, Input, Debug, Application, Screen,
// and Engine, the simulated frame loop the player and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Dead(Object o) => o is null || o.destroyed;
        // A destroyed object equals null and converts to false, as in Unity.
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o is null && destroyed);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Destroys at the end of this frame, or t seconds of game time later.</summary>
        public static void Destroy(Object obj, float t = 0) => Engine.ScheduleDestroy(obj, t);

        /// <summary>Keeps a root object (with its children) alive across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else go.keep = true;
        }

        public static Object Instantiate(Object original) => Engine.Clone(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, parent, true);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, true);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool selfActive = true, keep, template;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            template = Layout.loadingTemplate;
            comps.Add(new Transform { go = this });
            if (!template) Engine.objects.Add(this);
        }

        public Transform transform => (Transform)comps[0];
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => !template && !destroyed && selfActive && (transform.parent == null || transform.parent.go.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            Engine.ActiveChanged(this, was);
        }

        /// <summary>The first active object with this name, or with this path of names ("A/B/C"; a leading '/' means A is a root).</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in Engine.ActiveObjects())
            {
                Transform t = go.transform;
                int i = parts.Length - 1;
                for (; i >= 0; i--, t = t.parent)
                {
                    if (i == 0 && parts[0] == "") { if (t == null) i = -1; break; }
                    if (t == null || t.name != parts[i]) break;
                }
                if (i < 0) return go;
            }
            return null;
        }

        /// <summary>
        /// FindWithTag returns null for a tag nobody uses, with no tag list to check against,
        /// unlike Unity, which throws when the tag is not defined in the project's tag settings.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.ActiveObjects().FirstOrDefault(go => go.tag == tag);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the component (after any it requires). Awake runs at once when the object is active.</summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform)) return MakeRect();
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.type != null && GetComponent(r.type) == null) AddComponent(r.type);
            if (type.Namespace == "UnityEngine.UI") MakeRect();
            Component c = Create(type);
            if (Engine.building == 0 && activeInHierarchy && c is MonoBehaviour mb) Engine.Awaken(mb);
            return c;
        }

        internal Component Create(Type type)
        {
            GameObject prev = Engine.constructing;
            Engine.constructing = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { Engine.constructing = prev; }
            c.go = this;
            comps.Add(c);
            return c;
        }

        // Swaps the plain Transform for a RectTransform, keeping place, parent and children.
        internal RectTransform MakeRect()
        {
            if (transform is RectTransform rect) return rect;
            Transform old = transform;
            rect = new RectTransform { go = this, lp = old.lp, lr = old.lr, ls = old.ls, parentT = old.parentT };
            rect.children.AddRange(old.children);
            foreach (Transform c in rect.children) c.parentT = rect;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rect;
            old.destroyed = true;
            comps[0] = rect;
            return rect;
        }

        public T GetComponent<T>() { foreach (Component c in comps) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

        /// <summary>Depth first over this object and its children; inactive objects are skipped unless asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
                if ((found = child.go.GetComponentInChildren<T>(includeInactive)) != null) return found;
            return default;
        }

        /// <summary>Calls the method (any access) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool any = false;
            foreach (MonoBehaviour mb in comps.OfType<MonoBehaviour>().ToArray())
                any |= value == null ? Engine.Call(mb, methodName) : Engine.Call(mb, methodName, value);
            if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>Engine messages (OnTriggerEnter/Stay...): every enabled MonoBehaviour that has the method.</summary>
        internal void SendEngineMessage(string name, object arg)
        {
            foreach (MonoBehaviour mb in comps.OfType<MonoBehaviour>().ToArray())
                if (mb.enabled && !mb.destroyed) Engine.Call(mb, name, arg);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        protected Component() { go = Engine.constructing; }

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go?.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.tag == tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);

        /// <summary>Called once a frame after LateUpdate, on components of active objects (Behaviours: when enabled).</summary>
        internal virtual void EngineUpdate(float deltaTime) { }
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy) Engine.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs the routine up to its first yield now; the rest runs in the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() { foreach (Coroutine c in Engine.coroutines) if (c.owner == this) c.done = true; }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.now + time, rate = repeatRate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double wake;
        internal Coroutine wait;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum Space { World = 0, Self = 1 }

    public class Transform : Component
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;

        internal Vector3 LossyScale => parentT == null ? ls : Vector3.Scale(parentT.LossyScale, ls);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = lp + lr * Vector3.Scale(ls, p);
            return parentT == null ? local : parentT.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            return Vector3.Scale(Quaternion.Inverse(lr) * (p - lp), Inv(ls));
        }

        static Vector3 Inv(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>worldPositionStays keeps the world position, rotation and scale; else the local values stay.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = go.activeInHierarchy;
            Vector3 pos = position, scale = LossyScale;
            Quaternion rot = rotation;
            Attach(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                ls = p == null ? scale : Vector3.Scale(scale, Inv(p.LossyScale));
            }
            Engine.ActiveChanged(go, was);
        }

        internal void Attach(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        /// <summary>A descendant by relative path "A/B/C"; inactive children count too.</summary>
        public Transform Find(string path) => Find(path.Split('/', StringSplitOptions.RemoveEmptyEntries), 0);

        Transform Find(string[] parts, int i)
        {
            if (i == parts.Length) return this;
            foreach (Transform child in children)
                if (child.name == parts[i] && child.Find(parts, i + 1) is Transform found) return found;
            return null;
        }

        public void SetSiblingIndex(int index)
        {
            if (parentT == null) return;
            List<Transform> list = parentT.children;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) lr = lr * q;
            else rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// anchoredPosition is simply localPosition here, with z kept, whatever the anchors and
        /// pivot are; in Unity it is measured from the anchor reference point, so the two differ
        /// unless anchors and pivot line up.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, lp.z); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        /// <summary>
        /// Each Frame sets deltaTime to fixedDeltaTime times timeScale, 0.02 s by default, instead
        /// of Unity's measured time since the last frame.
        /// </summary>
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysNow.Contains(key);
    }

    public static class Debug
    {
        /// <summary>
        /// The context object is ignored and the text goes to Engine.Output with a level prefix;
        /// Unity keeps the context so the Editor console can highlight that object.
        /// </summary>
        public static void Log(object message, Object context = null) => Engine.Output?.Invoke("[Log] " + message);
        public static void LogWarning(object message, Object context = null) => Engine.Output?.Invoke("[Warning] " + message);
        public static void LogError(object message, Object context = null) => Engine.Output?.Invoke("[Error] " + message);
        public static void LogException(Exception exception, Object context = null) => Engine.LogException(exception);
    }

    public static class Application
    {
        /// <summary>
        /// targetFrameRate is only stored here, since Engine runs frames of fixedDeltaTime whatever
        /// its value; in Unity it caps how often frames are rendered.
        /// </summary>
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        /// <summary>
        /// Quit only raises QuitRequested, which stops RunSeconds before its next frame; Unity
        /// ignores Quit in the Editor and closes the player in a build.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    /// <summary>A fixed landscape phone screen.</summary>
    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        /// <summary>
        /// sleepTimeout is only stored; in Unity it controls whether a mobile screen dims while the
        /// game runs.
        /// </summary>
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>
    /// shadowDistance is a plain stored field; in Unity it is a property that changes how far
    /// shadows are drawn at the current quality level.
    /// </summary>
    public static class QualitySettings { public static float shadowDistance = 150; }

    /// <summary>
    /// Vibrate does nothing in this stub, while Unity vibrates the device on supported phones.
    /// </summary>
    public static class Handheld { public static void Vibrate() { } }

    /// <summary>The simulated frame loop: fixed 0.02 s frames of game time, no wall clock.</summary>
    public static partial class Engine
    {
        public static Action<string> Output = Console.WriteLine;
        public static bool QuitRequested;
        public static event Action<float> Tick;
        public static event Action ResetHook;

        internal sealed class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();   // live scene objects, not templates
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static HashSet<KeyCode> keysNow = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<(Object obj, double due)> delayed = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static GameObject constructing;
        internal static int building;   // > 0 while a layout or a clone is assembled: Awake waits
        const double Slack = 1e-4;      // float time sums: a wait ends on the frame that reaches it

        /// <summary>Destroys everything without callbacks and clears the engine's statics, for test isolation.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.comps) c.destroyed = true;
            }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); starts.Clear(); doomed.Clear(); delayed.Clear();
            keysNow.Clear(); keysNext.Clear();
            Time.now = 0; Time.deltaTime = 0.02f; Time.fixedDeltaTime = 0.02f; Time.timeScale = 1;
            SceneManager.Clear();
            Resources.Clear();
            PlayerPrefs.Forget();
            QuitRequested = false;
            ResetHook?.Invoke();
        }

        /// <summary>Builds the first scene. It gets no OnLevelWasLoaded, as in Unity.</summary>
        public static void LoadFirstScene(string name) => SceneManager.LoadNow(name, false);

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.fixedDeltaTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void PressKey(KeyCode key) => keysNext.Add(key);

        /// <summary>Every component of type T on an active object of the loaded scenes (a snapshot).</summary>
        public static IEnumerable<T> ActiveComponents<T>()
        {
            var list = new List<T>();
            foreach (GameObject go in ActiveObjects())
                foreach (Component c in go.comps)
                    if (c is T t) list.Add(t);
            return list;
        }

        /// <summary>One frame: FixedUpdate and physics (not while paused), Start, Update, coroutines, invokes,
        /// LateUpdate, stand-in updates, Tick, then the end of frame: destroys and a pending scene load.</summary>
        public static void Frame()
        {
            (keysNow, keysNext) = (keysNext, keysNow);
            keysNext.Clear();
            float dt = Time.fixedDeltaTime * Time.timeScale;
            Time.deltaTime = dt;
            Time.now += dt;
            RunStarts();
            if (Time.timeScale > 0)
            {
                Message("FixedUpdate");
                Guard(() => Physics.Step(Time.fixedDeltaTime));
                RunStarts();
            }
            Message("Update");
            RunCoroutines();
            RunInvokes();
            Message("LateUpdate");
            foreach (GameObject go in ActiveObjects())
                foreach (Component c in go.comps.ToArray())
                    if (!c.destroyed && (c is not Behaviour b || b.enabled)) Guard(() => c.EngineUpdate(dt));
            if (Tick != null) foreach (Action<float> handler in Tick.GetInvocationList()) Guard(() => handler(dt));
            EndOfFrame();
            keysNow.Clear();
        }

        internal static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in objects) if (go.transform.parentT == null) Collect(go, list);
            return list;
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            if (!go.selfActive || go.destroyed) return;
            list.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.go, list);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in starts.ToArray())
            {
                if (mb.destroyed) starts.Remove(mb);
                else if (mb.enabled && mb.go.activeInHierarchy)
                {
                    starts.Remove(mb);
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        static void Message(string name)
        {
            foreach (MonoBehaviour mb in ActiveComponents<MonoBehaviour>())
                if (mb.started && mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, name);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner == null || !c.owner.go.activeInHierarchy) c.done = true;
                else if ((c.wait == null || c.wait.done) && Time.now >= c.wake - Slack) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs the coroutine to its next yield: null waits a frame, WaitForSeconds scaled time, an
        // IEnumerator runs nested, a Coroutine is waited for.
        static void Step(Coroutine c)
        {
            c.wait = null;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case WaitForSeconds w: c.wake = Time.now + w.seconds; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    case Coroutine other: c.wait = other; return;
                    default: return;
                }
            }
            c.done = true;
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (i.owner == null) { invokes.Remove(i); continue; }
                if (Time.now < i.due - Slack) continue;
                if (i.rate > 0) i.due += i.rate;
                else invokes.Remove(i);
                Call(i.owner, i.method);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t > 0) delayed.Add((obj, Time.now + t));
            else if (!doomed.Contains(obj)) doomed.Add(obj);
        }

        static void EndOfFrame()
        {
            foreach (var d in delayed.ToArray())
                if (Time.now >= d.due - Slack) { delayed.Remove(d); ScheduleDestroy(d.obj, 0); }
            FlushDestroys();
            string scene = SceneManager.pending;
            if (scene == null) return;
            SceneManager.pending = null;
            Guard(() => SceneManager.LoadNow(scene, true));
            FlushDestroys();
        }

        static void FlushDestroys()
        {
            while (doomed.Count > 0)
            {
                Object[] batch = doomed.ToArray();
                doomed.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (Component c in go.comps.ToArray()) Destroying(c, active);
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.go);
                go.transform.parentT?.children.Remove(go.transform);
                foreach (Component c in go.comps) c.destroyed = true;
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                Destroying(c, c.go.activeInHierarchy);
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Destroying(Component c, bool active)
        {
            if (c is not MonoBehaviour mb || !mb.awoken || mb.destroyed) return;
            if (active && mb.enabled) Call(mb, "OnDisable");
            Call(mb, "OnDestroy");
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (building > 0) return;
            bool now = go.activeInHierarchy;
            if (now && !was) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        /// <summary>Awake (then OnEnable) for never-woken behaviours of an active subtree, OnEnable for the others.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.comps.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is not MonoBehaviour mb || mb.destroyed) continue;
                if (!mb.awoken) Awaken(mb);
                else if (mb.enabled) Call(mb, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.go.activeInHierarchy) Activate(child.go);
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && mb.go.activeInHierarchy) Call(mb, "OnEnable");
            starts.Add(mb);
        }

        // A deactivated object's behaviours get OnDisable and lose their coroutines.
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.comps.ToArray())
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled) Call(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.go.selfActive) Deactivate(child.go);
        }

        /// <summary>Calls a message method by name, any access, searching base classes. False if it has none.</summary>
        internal static bool Call(Component target, string method, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null) return false;
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (Exception e) { LogException(e); }
            return true;
        }

        // With one argument a one-parameter method is preferred, else a parameterless one is taken.
        static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
            MethodInfo zero = null, one = null;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0) zero ??= m;
                    else if (n == 1) one ??= m;
                }
            return methods[(type, name, argc)] = argc == 1 ? one ?? zero : zero;
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            MethodBase at = new StackTrace(e).GetFrames().Select(f => f.GetMethod()).FirstOrDefault(m => m != null);
            Output?.Invoke("[Exception] " + e.GetType().Name + ": " + e.Message + (at == null ? "" : " (at " + at.DeclaringType?.Name + "." + at.Name + ")"));
        }

        /// <summary>Instantiate: clones the whole hierarchy, remaps references inside it, then wakes the copy.</summary>
        internal static Object Clone(Object original, Transform parent, bool withParent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go
                ?? throw new ArgumentException("Only GameObjects and components can be instantiated here.");
            var map = new Dictionary<Object, Object>();
            GameObject root;
            building++;
            try
            {
                root = CloneTree(src, map);
                root.name = src.name + "(Clone)";
                foreach (var pair in map) if (pair.Key is Component c) CopyComponent(c, (Component)pair.Value, map);
                if (withParent) root.transform.Attach(parent);
                else { root.transform.lp = src.transform.position; root.transform.lr = src.transform.rotation; }
            }
            finally { building--; }
            if (root.activeInHierarchy) Activate(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, selfActive = src.selfActive };
            if (src.transform is RectTransform) go.MakeRect();
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.comps) if (c is not Transform) map[c] = go.Create(c.GetType());
            foreach (Transform child in src.transform.children) CloneTree(child.go, map).transform.Attach(go.transform);
            return go;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Transform st) { var dt = (Transform)dst; dt.lp = st.lp; dt.lr = st.lr; dt.ls = st.ls; }
            if (src is Behaviour sb) ((Behaviour)dst).on = sb.on;
            CopyFields(src, dst, src.GetType(), map, 0);
        }

        // Unity's serialization rules for game fields (public or [SerializeField], serializable types);
        // stand-in fields are all copied. Engine bookkeeping in the base classes is not.
        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!standIn && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                    if (TryCopy(f.GetValue(src), standIn, map, depth, out object value)) f.SetValue(dst, value);
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine") || SerializableClass(t);
        }

        static bool SerializableClass(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !t.IsAbstract;

        static bool TryCopy(object v, bool standIn, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            switch (v)
            {
                case null: case string: return true;
                case Object o: result = map.TryGetValue(o, out Object copy) ? copy : o; return true;
                case Delegate: return false;
                case Array a when a.Rank == 1:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) if (TryCopy(a.GetValue(i), standIn, map, depth, out object e)) na.SetValue(e, i);
                    result = na;
                    return true;
            }
            Type vt = v.GetType();
            if (vt.IsValueType) return true;
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)v) if (TryCopy(item, standIn, map, depth, out object e)) list.Add(e);
                result = list;
                return true;
            }
            if (SerializableClass(vt) && depth < 8)
            {
                result = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(vt, true) : RuntimeHelpers.GetUninitializedObject(vt);
                CopyFields(v, result, vt, map, depth + 1);
                return true;
            }
            return standIn;   // other classes: a stand-in shares the reference; Unity doesn't serialize them
        }
    }
}
