// Stand-in for Unity's player loop, driven by the host (example/Program.cs): scene loading with deferred Awake,
// one frame per Step(), Instantiate, Destroy at the end of the frame, messages by reflection. Also Time, Input, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal const float Fixed = 0.02f;
        internal static readonly List<GameObject> objs = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly List<Inv> invokes = new List<Inv>();
        internal static readonly List<Coroutine> cos = new List<Coroutine>();
        internal static readonly List<(Object o, double at)> doomed = new List<(Object, double)>();
        internal static bool loading;
        internal static int frame;
        internal static double time;
        static float accum;

        internal class Inv { public MonoBehaviour owner; public string name; public double at; public float rate; public bool dead; }

        // Every live GameObject in creation order.
        public static IEnumerable<GameObject> Objects => objs.ToArray();

        // Runs build with Awake deferred, then Awake/OnEnable on every component of the active objects in creation order.
        public static void LoadScene(Action build)
        {
            loading = true;
            try { build(); } finally { loading = false; }
            foreach (GameObject g in objs.ToArray())
                foreach (Component c in g.comps.ToArray())
                    if (c is MonoBehaviour b && !b.awoken && g.activeInHierarchy) Enable(b);
            Reap();
        }

        public static void Step()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            Input.Frame();
            Starts(); // Unity runs Start before the first FixedUpdate too
            for (accum += Time.deltaTime; accum >= Fixed - 1e-5f; accum -= Fixed)
            {
                Each(b => b.fixedUpdate);
                Physics.Step(Fixed);
            }
            Starts();
            Each(b => b.update);
            foreach (Inv i in invokes.ToArray())
            {
                if (i.owner.destroyed) { i.dead = true; invokes.Remove(i); }
                if (i.dead || time < i.at - 1e-6 || !i.owner.gameObject.activeInHierarchy) continue;
                if (i.rate <= 0) { i.dead = true; invokes.Remove(i); }
                else if ((i.at += i.rate) < time) i.at = time + i.rate; // at most once a frame
                Call(i.owner, i.name);
            }
            foreach (Coroutine c in cos.ToArray())
            {
                if (c.owner.destroyed) c.done = true;
                else if (!c.done && c.owner.gameObject.activeInHierarchy && c.Due) c.Advance();
            }
            cos.RemoveAll(c => c.done);
            Each(b => b.lateUpdate);
            Reap();
        }

        // Steps until that much game time passed; while paused, that much real time.
        public static void Run(float seconds)
        {
            for (double t = 0; t < seconds - 1e-4;)
            {
                t += Time.timeScale == 0 ? FrameTime : FrameTime * Time.timeScale;
                Step();
            }
        }

        public static void Reset()
        {
            foreach (Component c in comps) c.destroyed = true;
            foreach (GameObject g in objs) g.destroyed = true;
            objs.Clear(); comps.Clear(); invokes.Clear(); cos.Clear(); doomed.Clear();
            loading = false; frame = 0; time = 0; accum = 0;
            Time.timeScale = 1;
            Time.deltaTime = FrameTime;
            Input.Reset();
            Physics.Reset();
            PlayerPrefs.Reload();
            Screen.SetResolution(1920, 1080, true);
            QualitySettings.SetQualityLevel(2);
            UnityEngine.SceneManagement.SceneManager.RequestedScene = -1;
            FMODUnity.RuntimeManager.Reset();
        }

        static void Starts()
        {
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour b && !b.started && b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.update = Bind(b, "Update");
                    b.fixedUpdate = Bind(b, "FixedUpdate");
                    b.lateUpdate = Bind(b, "LateUpdate");
                    Call(b, "Start");
                }
        }

        static void Each(Func<MonoBehaviour, Action> f)
        {
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour b && b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && f(b) is Action a)
                    try { a(); } catch (Exception e) { Debug.Log(e); }
        }

        static void Reap()
        {
            var due = doomed.Where(d => d.at <= time + 1e-6).ToArray();
            doomed.RemoveAll(d => d.at <= time + 1e-6);
            foreach (var d in due) Kill(d.o);
        }

        static void Kill(Object o)
        {
            if (o.destroyed || o is Transform) return;
            if (o is GameObject g)
            {
                foreach (GameObject s in g.Subtree(false).ToArray()) Activate(s, false);
                g.transform.p?.kids.Remove(g.transform);
                GameObject[] all = g.Subtree().ToArray();
                foreach (GameObject s in all) foreach (Component c in s.comps) if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
                foreach (GameObject s in all) { objs.Remove(s); foreach (Component c in s.comps) comps.Remove(c); }
                foreach (GameObject s in all) { s.destroyed = true; foreach (Component c in s.comps) c.destroyed = true; }
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && b.awoken)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    Call(b, "OnDestroy");
                }
                c.gameObject.comps.Remove(c);
                comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        internal static Component Add(GameObject g, Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = g;
            if (c is Transform t) // a RectTransform takes the place of the Transform
            {
                Transform o = g.transform;
                t.lp = o.lp; t.lr = o.lr; t.ls = o.ls; t.p = o.p; t.kids = o.kids;
                foreach (Transform k in t.kids) k.p = t;
                if (o.p != null) o.p.kids[o.p.kids.IndexOf(o)] = t;
                g.comps[0] = t;
                comps[comps.IndexOf(o)] = t;
                g.transform = t;
                o.destroyed = true;
                return t;
            }
            g.comps.Add(c);
            comps.Add(c);
            if (c is MonoBehaviour b && !loading && g.activeInHierarchy) Enable(b);
            return c;
        }

        static void Enable(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void Activate(GameObject g, bool on)
        {
            if (loading) return;
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour b)
                {
                    if (on) Enable(b);
                    else
                    {
                        if (b.awoken && b.enabled) Call(b, "OnDisable");
                        b.StopAllCoroutines();
                    }
                }
        }

        // Instantiate: copies the hierarchy, then the serialized fields with references into it pointing at the copies.
        internal static T Clone<T>(T original, Action<Transform> place) where T : Object
        {
            var map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject root = Copy(src, map);
            root.name = src.name + "(Clone)";
            foreach (var kv in map.ToArray()) if (kv.Key is Component s) CopyFields(s, kv.Value, typeof(Component), map);
            place?.Invoke(root.transform);
            if (!loading)
                foreach (GameObject g in root.Subtree(false).ToArray())
                    foreach (Component c in g.comps.ToArray())
                        if (c is MonoBehaviour b && !b.awoken && g.activeInHierarchy) Enable(b);
            return (T)map[original];
        }

        static GameObject Copy(GameObject s, Dictionary<object, Object> map, Transform parent = null)
        {
            var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, self = s.self };
            if (s.transform.GetType() != typeof(Transform)) Add(g, s.transform.GetType());
            Transform t = g.transform;
            t.lp = s.transform.lp; t.lr = s.transform.lr; t.ls = s.transform.ls;
            t.p = parent;
            parent?.kids.Add(t);
            map[s] = g;
            map[s.transform] = t;
            foreach (Component c in s.comps)
                if (!(c is Transform))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType());
                    n.gameObject = g;
                    g.comps.Add(n);
                    comps.Add(n);
                    map[c] = n;
                }
            foreach (Transform k in s.transform.kids) Copy(k.gameObject, map, t);
            return g;
        }

        static readonly object Keep = new object();

        // Unity's serialized fields: public ones (not [NonSerialized]) and [SerializeField] ones.
        static void CopyFields(object s, object d, Type stop, Dictionary<object, Object> map)
        {
            for (Type t = s.GetType(); t != stop; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && CopyValue(f.GetValue(s), map) is var v && v != Keep)
                        f.SetValue(d, v);
        }

        // Lists and arrays are copied, [Serializable] classes deep-copied; other classes are not serialized: the copy keeps its own.
        static object CopyValue(object v, Dictionary<object, Object> map)
        {
            switch (v)
            {
                case null: case string _: case ValueType _: return v;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Item(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) nl.Add(Item(e, map));
                    return nl;
            }
            Type t = v.GetType();
            if (!t.IsDefined(typeof(SerializableAttribute), false) || v is Delegate || t.Namespace?.StartsWith("System") == true) return Keep;
            object c = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, c, typeof(object), map);
            return c;
        }
        static object Item(object e, Dictionary<object, Object> map) { object r = CopyValue(e, map); return r == Keep ? e : r; }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // The script's method of that name and parameter count, private or inherited.
        internal static MethodInfo Method(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[(type, name, argc)] = m;
        }

        static Action Bind(MonoBehaviour b, string name)
        {
            MethodInfo m = Method(b.GetType(), name, 0);
            return m == null || m.ReturnType != typeof(void) ? null : (Action)m.CreateDelegate(typeof(Action), b);
        }

        internal static void Call(MonoBehaviour b, string name) => Invoke(b, Method(b.GetType(), name, 0), null);

        // Script exceptions are logged and the frame goes on, as in Unity.
        static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }

        // A message to every MonoBehaviour of an active object (physics messages reach disabled ones too, as in Unity).
        internal static void Message(GameObject g, string name, object[] args)
        {
            if (g.destroyed || !g.activeInHierarchy) return;
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour b) Invoke(b, Method(b.GetType(), name, args?.Length ?? 0) ?? Method(b.GetType(), name, 0), args);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float fixedDeltaTime => Engine.Fixed;
    }

    public enum KeyCode { Return, LeftControl, F1, F2, F3 }

    // Set by the host: buttons and keys by name (edges seen during the next Step only), axes, mouse.
    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>(),
            nextDown = new HashSet<string>(), nextUp = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; set; }

        public static void Hold(string name) { if (held.Add(name)) nextDown.Add(name); }
        public static void Release(string name) { if (held.Remove(name)) nextUp.Add(name); }
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetMouseButton(int button, bool down) { if (down) Hold("mouse" + button); else Release("mouse" + button); }

        internal static void Frame()
        {
            (down, nextDown) = (nextDown, down);
            (up, nextUp) = (nextUp, up);
            nextDown.Clear();
            nextUp.Clear();
        }
        internal static void Reset()
        {
            foreach (var s in new[] { held, down, up, nextDown, nextUp }) s.Clear();
            axes.Clear();
            mousePosition = default;
        }

        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetButtonUp(string name) => up.Contains(name);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetKeyUp(KeyCode key) => up.Contains(key.ToString());
        public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
        public static bool GetMouseButtonDown(int button) => down.Contains("mouse" + button);
        public static bool GetMouseButtonUp(int button) => up.Contains("mouse" + button);
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static float GetAxisRaw(string name) => GetAxis(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }
}
