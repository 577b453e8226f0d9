// Stand-in for the Unity engine (not available here, not rebuilt): the scene graph.
// GameObject, Component, Behaviour, MonoBehaviour, Transform: only what the game's scripts call,
// each doing its plain job. Frames, start-up and destruction are run by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public HideFlags hideFlags;
        public virtual string name { get; set; }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) && Dead(b)) return true;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)EngineLoop.Clone(original); }
        public static Object Instantiate(Object original) { return EngineLoop.Clone(original); }
        public static void Destroy(Object obj) { if (!Dead(obj)) EngineLoop.destroyQueue.Add(obj); }
        /// <summary>
        /// The delay is ignored, so the object goes at the end of this frame. Unity would wait t
        /// seconds first.
        /// </summary>
        public static void Destroy(Object obj, float t) { Destroy(obj); }
        /// <summary>
        /// This stub has an empty body. Unity marks the object so that it survives loading another
        /// scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;
        internal bool asset;
        /// <summary>Set by the host on its placeholder objects (and kept by their copies): missing
        /// children and engine components are supplied blank when a script looks them up.</summary>
        public bool placeholder;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; internal set; }
        public override string name { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        internal GameObject(string name, Transform t)
        {
            this.name = name;
            transform = t ?? new Transform();
            transform.go = this;
            components.Add(transform);
            EngineLoop.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) EngineLoop.Wake(this);
            else EngineLoop.StopCoroutinesUnder(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            EngineLoop.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            // On a placeholder object, a missing engine component is added blank and returned.
            // Unity returns null here.
            if (placeholder && EngineLoop.Suppliable(type)) return AddComponent(type);
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in components) if (c.GetType().Name == type && !c.destroyed) return c;
            return null;
        }
        public T GetComponentInChildren<T>() where T : Component
        {
            // Unlike Unity's GetComponentInChildren without includeInactive, this searches
            // inactive children too. It can also return a component whose Destroy is still
            // pending.
            foreach (var c in components) if (c is T t) return t;
            foreach (var ch in transform.children) { var r = ch.gameObject.GetComponentInChildren<T>(); if (r != null) return r; }
            return null;
        }
        public T[] GetComponents<T>() where T : Component
        {
            var l = new List<T>();
            foreach (var c in components) if (c is T t) l.Add(t);
            return l.ToArray();
        }

        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver, false); }
        public void SendMessage(string method, SendMessageOptions o) { SendMessage(method, null, o, false); }
        public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver, true); }
        public void SendMessage(string method, object value, SendMessageOptions o) { SendMessage(method, value, o, true); }
        /// <summary>
        /// The SendMessageOptions value is not read. When no script has the method, nothing
        /// happens, whereas Unity logs an error under RequireReceiver.
        /// </summary>
        void SendMessage(string method, object value, SendMessageOptions o, bool hasValue)
        {
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = null;
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == method && mi.GetParameters().Length <= 1) { m = mi; if (mi.GetParameters().Length == (hasValue ? 1 : 0)) break; }
                    if (m == null) continue;
                    var ps = m.GetParameters();
                    EngineLoop.Call(c, m, ps.Length == 0 ? null : new[] { value });
                    break;
                }
            }
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string[] parts = name.TrimStart('/').Split('/');
            foreach (var g in EngineLoop.Objects())
            {
                if (g.name != parts[0] || g.transform.parent != null && name.StartsWith("/")) continue;
                if (!g.activeInHierarchy) continue;
                if (parts.Length == 1) return g;
                var t = g.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag)
        {
            foreach (var g in EngineLoop.Objects()) if (g.tag == tag && g.activeInHierarchy) return g;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (var g in EngineLoop.Objects()) if (g.tag == tag && g.activeInHierarchy) l.Add(g);
            return l.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) { return go.tag == t; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type t) { return go.GetComponent(t); }
        public Component GetComponent(string t) { return go.GetComponent(t); }
        public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
        public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
        public void SendMessage(string m) { go.SendMessage(m); }
        public void SendMessage(string m, object v) { go.SendMessage(m, v); }
        public void SendMessage(string m, object v, SendMessageOptions o) { go.SendMessage(m, v, o); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal long createdFrame;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string method)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
        public void StopCoroutine(Coroutine c) { if (c != null) c.stopped = true; }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) position = world;
            if (p != null && go.activeInHierarchy) EngineLoop.Wake(go);
        }
        public Vector3 lossyScale
        {
            get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }
        public Vector3 position
        {
            // Parent rotation is ignored: the world position is the parent's position plus
            // localPosition scaled by the parent's lossyScale. Unity also rotates the offset by
            // the parent's rotation.
            get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
            set
            {
                if (parentT == null) { localPosition = value; return; }
                Vector3 s = parentT.lossyScale, d = value - parentT.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
        /// <summary>
        /// World rotation is just localRotation here. Unity combines it with every parent's
        /// rotation, so eulerAngles likewise equals localEulerAngles in this stub.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 eulerAngles { get { return localRotation.euler; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.euler; } set { localRotation = Quaternion.Euler(value); } }
        public void Rotate(float x, float y, float z) { localRotation = Quaternion.Euler(localRotation.euler + new Vector3(x, y, z)); }
        public void Translate(float x, float y, float z) { position = position + new Vector3(x, y, z); }
        public void Translate(Vector3 v) { position = position + v; }

        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        public Transform FindChild(string path) { return Find(path); }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.go.name == part && !c.destroyed) { next = c; break; }
                if (next == null)
                {
                    // Under a placeholder, each missing path segment is created as a new
                    // placeholder child, and that child is kept out of the scene when its parent
                    // is an asset. Unity's Find returns null instead.
                    if (!t.go.placeholder) return null;
                    var g = new GameObject(part, null) { placeholder = true, asset = t.go.asset };
                    if (t.go.asset) EngineLoop.Unregister(g);
                    g.transform.SetParent(t, false);
                    next = g.transform;
                }
                t = next;
            }
            return t;
        }
        public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null); }
        public void SetAsLastSibling() { if (parentT != null) { parentT.children.Remove(this); parentT.children.Add(this); } }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }
}
