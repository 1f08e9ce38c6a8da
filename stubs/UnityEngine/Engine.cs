// Stand-in for the Unity engine (not Unity): the frame loop, messages, coroutines, Invoke, Destroy,
// Instantiate and scene loading. The host (example/) builds the scenes and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 0.02f;
        /// <summary>Builds scene i when it is loaded; set by the host.</summary>
        public static Action<int> buildScene;
        /// <summary>Where Debug lines, scene loads and quitting are printed.</summary>
        public static Action<string> print = Console.WriteLine;
        public static bool quit;
        public static int sceneIndex;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(double at, MonoBehaviour owner, string method)> invokes = new List<(double, MonoBehaviour, string)>();
        private static readonly List<(double at, Object target)> destroys = new List<(double, Object)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool building;
        private static int frame;
        private static int? pendingScene;

        internal static double time => frame * (double)frameTime;

        public static GameObject Prefab(GameObject prefab)
        {
            prefab.isPrefab = true;
            return prefab;
        }

        public static IEnumerable<GameObject> SceneObjects() => objects.Where(o => o.InScene && o.activeInHierarchy).ToList();

        public static void Press(KeyCode key) => Input.pending.Add((key, true));
        public static void Release(KeyCode key) => Input.pending.Add((key, false));

        /// <summary>Trigger contact: each one's scripts get the message with the other's collider.</summary>
        public static void Touch(GameObject a, GameObject b, string message)
        {
            a.SendMessage(message, b.GetComponent<Collider>());
            b.SendMessage(message, a.GetComponent<Collider>());
        }

        public static void Collide(GameObject a, GameObject b) => a.SendMessage("OnCollisionEnter", new Collision(b));

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frameTime); i > 0 && !quit; i--) Frame();
        }

        /// <summary>A fresh game: time from 0, no keys held, not quitting.</summary>
        public static void Reset()
        {
            frame = 0;
            quit = false;
            Input.Reset();
        }

        public static void LoadScene(int index)
        {
            foreach (var o in objects) o.destroyed = true;
            foreach (var c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingScene = null;
            sceneIndex = index;
            print("Scene " + index + " loaded");
            building = true;
            try { buildScene?.Invoke(index); }
            finally { building = false; }
            foreach (var o in objects.ToList()) Wake(o);
        }

        public static void Frame()
        {
            frame++;
            Input.BeginFrame();
            // A Start that returns IEnumerator is invoked, but its enumerator is dropped, so its
            // body never runs; Unity runs such a Start as a coroutine.
            foreach (var c in Running()) if (c.awoken && !c.started) { c.started = true; Call(c, "Start"); }
            // FixedUpdate runs exactly once per frame, just before Update; Unity runs it on its
            // own fixed clock, zero or several times per frame.
            foreach (var c in Running()) if (c.started) Call(c, "FixedUpdate");
            // Bodies only move by their velocity, with no gravity, drag or contacts, unlike
            // Unity's physics; contact messages come from Touch and Collide instead.
            foreach (var body in Running().OfType<Rigidbody>()) body.transform.position += body.velocity * frameTime;
            foreach (var body in Running().OfType<Rigidbody2D>()) body.transform.position += (Vector3)(body.velocity * frameTime);
            foreach (var c in Running()) if (c.started) Call(c, "Update");
            foreach (var r in routines.ToList()) if (!r.done && r.stepped < frame && r.Ready()) Step(r);
            routines.RemoveAll(r => r.done);
            foreach (var due in invokes.Where(i => i.at <= time + 1e-9).ToList())
            {
                invokes.Remove(due);
                if (!due.owner.destroyed) Call(due.owner, due.method);
            }
            foreach (var c in Running()) if (c.started) Call(c, "LateUpdate");
            foreach (var due in destroys.Where(d => d.at <= time + 1e-9).ToList())
            {
                destroys.Remove(due);
                DestroyNow(due.target);
            }
            if (pendingScene is int next) LoadScene(next);
        }

        private static List<Component> Running() =>
            components.Where(c => !c.destroyed && c.gameObject.InScene && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)).ToList();

        internal static void RequestScene(int index) => pendingScene = index;

        /// <summary>Awake for the components of an active scene object and its children that never woke.</summary>
        internal static void Wake(GameObject root)
        {
            if (building || !root.InScene || !root.activeInHierarchy) return;
            var sleeping = new List<Component>();
            Collect(root, sleeping);
            foreach (var c in sleeping)
                if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy) { c.awoken = true; Call(c, "Awake"); }
        }

        private static void Collect(GameObject g, List<Component> into)
        {
            into.AddRange(g.components.Where(c => !c.awoken));
            foreach (var child in g.transform.children.ToList()) Collect(child.gameObject, into);
        }

        /// <summary>Calls a method of any access by name whose parameter count fits; logs what it throws.</summary>
        internal static object Call(Component target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null) return null;
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        private static void Report(Exception e) => print("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Coroutine { owner = owner, body = body };
            if (body == null) { r.done = true; return r; }
            routines.Add(r);
            Step(r);
            return r;
        }

        private static void Step(Coroutine r)
        {
            r.stepped = frame;
            try
            {
                if (!r.body.MoveNext()) { r.done = true; return; }
            }
            catch (Exception e) { r.done = true; Report(e); return; }
            r.wait = r.body.Current;
            if (r.wait is WaitForSeconds w) r.until = time + w.seconds;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (var r in routines) if (r.owner == (object)owner) r.done = true;
        }

        internal static void StopRoutines(GameObject root)
        {
            foreach (var b in root.components.OfType<MonoBehaviour>()) StopRoutines(b);
            foreach (var child in root.transform.children) StopRoutines(child.gameObject);
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (!(target is null)) destroys.Add((time + delay, target));
        }

        /// <summary>
        /// Destroying sends no OnDisable or OnDestroy message, both of which Unity sends; it only
        /// marks the object, unlinks it and stops its coroutines.
        /// </summary>
        private static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            if (target is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b) StopRoutines(b);
                return;
            }
            var g = (GameObject)target;
            g.transform.parent?.children.Remove(g.transform);
            StopRoutines(g);
            MarkDestroyed(g);
        }

        private static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (var c in g.components) { c.destroyed = true; components.Remove(c); }
            foreach (var child in g.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>Instantiate: copies the hierarchy and its fields, pointing inner references at the copy.</summary>
        internal static T Copy<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            if (parent != null) copy.transform.SetParent(parent);
            Wake(copy);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            // The root of a copy starts active even when the original is inactive, whereas Unity's
            // Instantiate keeps the inactive state; inactive children do stay inactive.
            if (!source.activeSelf && parent != null) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null) { copy.transform.parentTransform = parent; parent.children.Add(copy.transform); }
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.gameObject = copy;
                copy.components.Add(made);
                components.Add(made);
                map[c] = made;
            }
            foreach (var child in source.transform.children.ToList()) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        // The game's own fields are copied when public, as Unity serializes them; the stand-in's all
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || t.Assembly == typeof(Engine).Assembly)
                        f.SetValue(to, Repoint(f.GetValue(from), map));
        }

        private static object Repoint(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var inner)) return inner;
            if (value is Array array && !(value is string))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Repoint(copy.GetValue(i), map), i);
                return copy;
            }
            // Lists and other non-array references come back as the same instance, so a copy
            // shares them with its original; Unity gives each copy its own serialized list.
            return value;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal object wait;
        internal double until;
        internal int stepped;
        internal bool done;

        internal bool Ready()
        {
            switch (wait)
            {
                case WaitForSeconds _: return Engine.time >= until - 1e-9;
                case WaitUntil w:
                    try { return w.predicate(); }
                    catch (Exception) { return false; }
                case Coroutine inner: return inner.done;
                default: return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }
}
