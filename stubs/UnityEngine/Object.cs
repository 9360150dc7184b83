// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and the hierarchy; written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => (o == null || o is Object) && this == (o as Object);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (ReferenceEquals(go, null))
            {
                var c = (Object)((Object)original).MemberwiseClone();
                c.destroyed = false;
                return (T)c;
            }
            // Unlike Unity, which copies only serialized fields, every instance field of the
            // object and its components, private ones included, is copied by reflection.
            // References into the copied hierarchy are pointed at their copies, and List<> and
            // array fields get new containers.
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Collect(go, map);
            foreach (var kv in map) CopyFields(kv.Key, kv.Value, map);
            var root = (GameObject)map[go];
            root.transform._parent = null;
            root.name = go.name + "(Clone)";
            foreach (var v in map.Values)
            {
                var o = (Object)v;
                o.destroyed = false;
                if (o is GameObject g) Engine.objects.Add(g);
                else Engine.Add((Component)o);
                if (o is Behaviour b) b.awoken = b.on = b.started = false;
            }
            if (root.activeInHierarchy) root.Refresh();
            return (T)map[original];
        }

        static void Collect(GameObject g, Dictionary<object, object> map)
        {
            map[g] = RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
            foreach (var c in g.comps) map[c] = RuntimeHelpers.GetUninitializedObject(c.GetType());
            foreach (var t in g.transform.children) Collect(t.gameObject, map);
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            Type type = src.GetType();
            if (!fieldCache.TryGetValue(type, out var fs))
            {
                fs = new List<FieldInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                    fs.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                fieldCache[type] = fs;
            }
            foreach (var f in fs) f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v is Object) return map.TryGetValue(v, out var c) ? c : v;
            if (v is Array a)
            {
                var n = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) n.Add(Remap(e, map));
                return n;
            }
            return v;
        }

        /// <summary>
        /// Destruction happens at once here; Unity defers it to the end of the frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (Dead(o)) return;
            if (o is GameObject g)
            {
                g.SetActive(false);
                if (!ReferenceEquals(g.transform._parent, null)) g.transform._parent.children.Remove(g.transform);
                g.transform._parent = null;
                Kill(g);
            }
            else if (o is Component c)
            {
                // Destroying a Transform is silently ignored here; Unity refuses it too but logs
                // an error.
                if (c is Transform) return;
                if (c is Behaviour b) b.enabled = false;
                c.gameObject.comps.Remove(c);
                Engine.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void Kill(GameObject g)
        {
            foreach (var t in g.transform.children.ToArray()) Kill(t.gameObject);
            foreach (var c in g.comps)
            {
                Engine.Remove(c);
                c.destroyed = true;
            }
            Engine.objects.Remove(g);
            g.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// Only components are searched, so a GameObject type finds nothing, whereas Unity returns
        /// the active game objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        Transform tr;
        bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform { go = this };
            comps.Add(tr);
            Engine.objects.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (ReferenceEquals(tr._parent, null) || tr._parent.go.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Refresh();
        }

        internal void Refresh()
        {
            foreach (var c in comps.ToArray())
                if (c is Behaviour b) b.Sync();
                else if (c is Rigidbody2D r && !activeInHierarchy) r.velocity = Vector2.zero; // body left the simulation: its speed is lost, as in Unity
            foreach (var t in tr.children.ToArray())
                if (t.gameObject.active) t.gameObject.Refresh();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            Engine.Add(c);
            if (c is Behaviour b) b.Sync();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps)
                if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type) => comps.Find(type.IsInstanceOfType);

        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            // The object's own component is returned even when the object is inactive; Unity skips
            // inactive objects unless includeInactive is set.
            T r = GetComponent<T>();
            if (r != null) return r;
            foreach (var t in tr.children)
                if (includeInactive || t.gameObject.active)
                {
                    r = t.gameObject.GetComponentInChildren<T>(includeInactive);
                    if (r != null) return r;
                }
            return default(T);
        }

        /// <summary>
        /// Matches the whole name only; Unity also accepts a slash-separated path.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);

        // Calls the method (0 or 1 parameter, any visibility) on every MonoBehaviour here; no receiver is fine.
        public void SendMessage(string method, object value = null, SendMessageOptions options = 0)
        {
            // The options argument is ignored; Unity logs an error under RequireReceiver when
            // nothing receives the call.
            if (destroyed) return;
            foreach (var c in comps.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (ReferenceEquals(mb, null) || mb.destroyed) continue;
                int n = value == null ? 0 : 1;
                var m = Engine.Method(mb.GetType(), method, n) ?? Engine.Method(mb.GetType(), method, 1 - n);
                if (m == null) continue;
                Engine.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public void SendMessage(string method, SendMessageOptions options) => go.SendMessage(method, null, options);
        public void SendMessage(string method, object value = null, SendMessageOptions options = 0) => go.SendMessage(method, value, options);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken, on, started;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!ReferenceEquals(go, null)) Sync();
            }
        }

        public bool isActiveAndEnabled => on;

        // Awake on first activation, then OnEnable/OnDisable as the effective state changes.
        internal void Sync()
        {
            if (destroyed) return;
            bool act = go.activeInHierarchy;
            if (act && !awoken)
            {
                awoken = true;
                Hook(0);
                if (destroyed) return;
                act = go.activeInHierarchy;
            }
            if (act && _enabled && !on)
            {
                on = true;
                Hook(1);
            }
            else if (!(act && _enabled) && on)
            {
                on = false;
                Hook(2);
            }
            if (!act && this is MonoBehaviour m) Engine.StopCoroutines(m, null);
        }

        // 0 Awake, 1 OnEnable, 2 OnDisable
        internal virtual void Hook(int kind) { }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        /// <summary>
        /// Only the world position is kept; Unity also keeps the world rotation and scale.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (ReferenceEquals(p, _parent)) return;
            Vector3 w = position;
            bool was = go.activeInHierarchy;
            if (!ReferenceEquals(_parent, null)) _parent.children.Remove(this);
            _parent = p;
            if (!ReferenceEquals(p, null)) p.children.Add(this);
            if (worldPositionStays) position = w;
            if (was != go.activeInHierarchy) go.Refresh();
        }

        /// <summary>
        /// Searches direct children only, by exact name; Unity's Find also accepts a slash path to
        /// a deeper child.
        /// </summary>
        public Transform Find(string name) => children.Find(c => c.name == name);
        public Transform FindChild(string name) => Find(name);

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }
        bool Root => ReferenceEquals(_parent, null);

        // No rotation: world = parent world + local position times the parent's lossy scale.
        public Vector3 lossyScale => Root ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => Root ? localPosition : _parent.position + Vector3.Scale(localPosition, _parent.lossyScale);
            set
            {
                if (Root) { localPosition = value; return; }
                Vector3 d = value - _parent.position, s = _parent.lossyScale;
                localPosition = new Vector3(s.x == 0 ? d.x : d.x / s.x, s.y == 0 ? d.y : d.y / s.y, s.z == 0 ? d.z : d.z / s.z);
            }
        }

        public Vector3 eulerAngles
        {
            get => Root ? localEulerAngles : _parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = Root ? value : value - _parent.eulerAngles;
        }

        public void Translate(Vector3 v) => position += v;
    }
}
