// Stand-in for Unity's object model: Object (destroyed counts as null), GameObject, Component, Behaviour,
// Transform, RectTransform, CanvasGroup and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int next;
        internal readonly int id = ++next;
        internal bool destroyed;
        string n;
        public virtual string name { get => n; set => n = value; }
        public int GetInstanceID() => id;

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object b ? this == b : o == null && destroyed;
        public override int GetHashCode() => id;

        public static void Destroy(Object o, float t = 0) { if (!Dead(o)) Engine.doomed.Add((o, Engine.time + t)); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Clone(original, t => { t.position = position; t.rotation = rotation; });
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        // Components of type T on live, active objects.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.comps.OfType<T>().Where(c => !c.destroyed && ((Component)(Object)c).gameObject.activeInHierarchy).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            comps.Add(transform);
            Engine.objs.Add(this);
            Engine.comps.Add(transform);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.p == null || transform.p.gameObject.activeInHierarchy);
        public void SetActive(bool value) { if (value != self) ChangeActive(() => self = value); }

        // Runs a change, then OnEnable/Awake or OnDisable for each object of the subtree whose activeInHierarchy changed.
        internal void ChangeActive(Action change)
        {
            GameObject[] sub = Subtree().ToArray();
            bool[] was = sub.Select(g => g.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < sub.Length; i++)
                if (was[i] != sub[i].activeInHierarchy) Engine.Activate(sub[i], !was[i]);
        }
        internal IEnumerable<GameObject> Subtree(bool all = true) =>
            all || activeInHierarchy ? transform.kids.ToArray().SelectMany(k => k.gameObject.Subtree(all)).Prepend(this) : Enumerable.Empty<GameObject>();

        public bool CompareTag(string t) => tag == t;
        public T AddComponent<T>() where T : Component => (T)Engine.Add(this, typeof(T));
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Subtree(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => Subtree(includeInactive).SelectMany(g => g.comps.OfType<T>()).FirstOrDefault();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.p)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T c) return c;
            return default;
        }

        // Calls the method on every MonoBehaviour of the object that has it (private too).
        public void SendMessage(string methodName) => Engine.Message(this, methodName, null);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objs.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy) Engine.Call(b, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform p;
        internal List<Transform> kids = new List<Transform>();

        public Transform parent => p;
        public int childCount => kids.Count;
        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        internal Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
        public Vector3 position { get => p == null ? lp : p.ToWorld(lp); set => lp = p == null ? value : p.ToLocal(value); }
        public Quaternion rotation { get => p == null ? lr : p.rotation * lr; set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        // A point in this transform's space to world space and back.
        Vector3 ToWorld(Vector3 v) { v = lp + lr * Vector3.Scale(ls, v); return p == null ? v : p.ToWorld(v); }
        Vector3 ToLocal(Vector3 v)
        {
            v = Quaternion.Inverse(lr) * ((p == null ? v : p.ToLocal(v)) - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Translate(Vector3 v, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? v : rotation * v;

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            for (Transform t = parent; t != null; t = t.p) if (t == this) return;
            gameObject.ChangeActive(() =>
            {
                Vector3 wp = position, ws = lossyScale;
                Quaternion wr = rotation;
                p?.kids.Remove(this);
                p = parent;
                p?.kids.Add(this);
                if (!worldPositionStays) return;
                position = wp;
                rotation = wr;
                Vector3 s = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
            });
        }

        public void SetSiblingIndex(int i)
        {
            if (p == null) return;
            p.kids.Remove(this);
            p.kids.Insert(Math.Clamp(i, 0, p.kids.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
    }

    // AddComponent<RectTransform>() replaces the object's Transform, as in Unity.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
    }

    public class CanvasGroup : Behaviour { public float alpha = 1; }

    public struct LayerMask { public int value; public static implicit operator int(LayerMask m) => m.value; }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
