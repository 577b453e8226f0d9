// Stand-in for the Unity engine (not available here, not rebuilt): the player loop.
// Fixed-step frames (1/targetFrameRate seconds), Awake on creation or activation, Start before the
// first Update in creation order (objects made during a frame start in the next one), Update,
// coroutines, OnGUI, then deferred Destroy. Instantiate copies object trees as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        /// <summary>Exceptions thrown by the game's scripts; the engine logs them and goes on.</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        public static long frame;

        /// <summary>Empties the scene and the clock, for a fresh start.</summary>
        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear(); errors.Clear();
            frame = 0; Input.Set(Vector3.zero, false); Input.Set(Vector3.zero, false);
            GUI.typed = null;
        }

        internal static void Register(GameObject g) { objects.Add(g); }
        internal static void Unregister(GameObject g) { objects.Remove(g); }
        internal static IEnumerable<GameObject> Objects()
        {
            for (int i = 0; i < objects.Count; i++) if (!objects[i].destroyed) yield return objects[i];
        }
        /// <summary>The scene's active objects, oldest first (the host prints and taps them).</summary>
        public static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (var g in Objects()) if (g.activeInHierarchy) yield return g;
        }
        internal static IEnumerable<T> Components<T>() where T : Component
        {
            foreach (var g in Objects())
                if (g.activeInHierarchy)
                    foreach (var c in g.components) if (c is T t && !c.destroyed) yield return t;
        }

        /// <summary>Marks an object tree as an asset (a prefab): out of the scene, never updated.</summary>
        public static void MakeAsset(GameObject g)
        {
            g.asset = true;
            objects.Remove(g);
            foreach (var c in g.components) if (c is MonoBehaviour m) behaviours.Remove(m);
            foreach (var t in g.transform.children) MakeAsset(t.gameObject);
        }

        internal static bool Suppliable(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Component).Assembly
                && t != typeof(Transform) && !typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract;
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour m && !c.go.asset)
            {
                m.createdFrame = frame;
                behaviours.Add(m);
                if (c.go.activeInHierarchy) Awake(m);
            }
        }

        static void Awake(MonoBehaviour m)
        {
            if (m.awoken) return;
            m.awoken = true;
            Call(m, "Awake");
        }

        internal static void Wake(GameObject g)
        {
            if (g.asset || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToArray()) if (c is MonoBehaviour m) Awake(m);
            foreach (var t in g.transform.children.ToArray()) Wake(t.gameObject);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }
        static void Call(MonoBehaviour b, string name)
        {
            var m = Find(b.GetType(), name);
            if (m != null) Call(b, m, null);
        }
        internal static void Call(Component b, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(b, args);
                if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Fail(e.InnerException); }
        }
        static void Fail(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            frame++;
            Time.frameCount = (int)frame;
            // Time moves by a fixed step of frame times deltaTime, not by real elapsed time as in
            // Unity: frame 60 with a deltaTime of 1/60 gives a time of 1.
            Time.time = frame * Time.deltaTime;
            var snapshot = behaviours.ToArray();
            foreach (var b in snapshot)
                if (!b.started && b.awoken && !b.destroyed && b.createdFrame < frame && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var b in snapshot)
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "Update");
            foreach (var c in coroutines.ToArray())
                if (c.resumeFrame <= frame) Resume(c);
            foreach (var b in snapshot)
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "OnGUI");
            Flush();
            Input.EndFrame();
        }

        static void Flush()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in list)
                {
                    if (o.destroyed) continue;
                    if (o is GameObject g)
                    {
                        if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                        Kill(g);
                    }
                    else if (o is Component c)
                    {
                        c.destroyed = true;
                        c.go.components.Remove(c);
                        if (c is MonoBehaviour m) { behaviours.Remove(m); StopCoroutines(m); }
                    }
                }
            }
        }
        static void Kill(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (var c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour m) { behaviours.Remove(m); StopCoroutines(m); }
            }
            foreach (var t in g.transform.children) Kill(t.gameObject);
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }
        static void Resume(Coroutine c)
        {
            if (c.stopped || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.stopped = true; coroutines.Remove(c); return; }
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Fail(e); more = false; }
            if (!more) { c.stopped = true; coroutines.Remove(c); return; }
            object y = c.routine.Current;
            long wait = 1;
            // A WaitForSeconds becomes a whole number of frames, rounded and at least one, unlike
            // Unity's timed wait: 0.5 s with a 1/60 step resumes 30 frames later, and 0.001 s
            // still waits one frame.
            if (y is WaitForSeconds w) wait = Math.Max(1, (long)Math.Round(w.seconds / Time.deltaTime));
            c.resumeFrame = frame + wait;
        }
        internal static void StopCoroutines(MonoBehaviour m)
        {
            foreach (var c in coroutines.ToArray()) if (c.owner == (object)m) { c.stopped = true; coroutines.Remove(c); }
        }
        /// <summary>
        /// The argument g is not read. Every coroutine whose owner is now inactive in the hierarchy
        /// is stopped, and that includes the tree just deactivated, as Unity stops its coroutines.
        /// </summary>
        internal static void StopCoroutinesUnder(GameObject g)
        {
            foreach (var c in coroutines.ToArray())
                if (!c.owner.gameObject.activeInHierarchy) { c.stopped = true; coroutines.Remove(c); }
        }

        // ---- Instantiate
        internal static Object Clone(Object original)
        {
            GameObject src = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            foreach (var pair in map) if (pair.Value is Component c) Added(c, false);
            Wake(copy);
            return original is Component ? (Object)map[original] : copy;
        }
        static void Added(Component c, bool wake) { if (c is MonoBehaviour m) { m.createdFrame = frame; behaviours.Add(m); } }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var t = (Transform)Activator.CreateInstance(src.transform.GetType());
            var g = new GameObject(src.name, t) { tag = src.tag, layer = src.layer, active = src.active, placeholder = src.placeholder };
            t.localPosition = src.transform.localPosition;
            t.localScale = src.transform.localScale;
            t.localRotation = src.transform.localRotation;
            // Only anchoredPosition and sizeDelta are carried over for a RectTransform. Unity's
            // Instantiate also copies its anchors, pivot and other layout values.
            if (t is RectTransform rt) { rt.anchoredPosition = ((RectTransform)src.transform).anchoredPosition; rt.sizeDelta = ((RectTransform)src.transform).sizeDelta; }
            map[src] = g; map[src.transform] = t;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.go = g;
                g.components.Add(n);
                map[c] = n;
            }
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            foreach (var ch in src.transform.children) CopyTree(ch.gameObject, t, map);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Component).Assembly;
            for (var t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(MonoBehaviour)) continue;
                    if (!engine && t != typeof(Behaviour) && !Serialized(f)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        /// <summary>True for the fields the engine serializes: public or [SerializeField], of a
        /// type it can store.</summary>
        public static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return Storable(f.FieldType);
        }
        static bool Storable(Type t)
        {
            if (t.IsArray) return Storable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Storable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsValueType && t.Namespace == "UnityEngine";
        }
        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) copy.Add(Remap(e, map));
                return copy;
            }
            return v;
        }

        /// <summary>Leaves a component's serialized fields as the engine's scene loader would: strings
        /// "" and arrays empty, never null.</summary>
        public static void FillSerialized(Component c)
        {
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(c) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (typeof(IList).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal long resumeFrame;
        internal bool stopped;
    }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
