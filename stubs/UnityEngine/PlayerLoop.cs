// Stands in for the Unity player loop: frames of a fixed 0.02 s, messages found by name (Awake, OnEnable,
// Start, Update, OnDisable, OnDestroy), coroutines, end-of-frame destroys and scene loads. Also Time,
// Coroutine, WaitForSeconds and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        /// <summary>Live components of the scene (not the transforms), in the order they were made.</summary>
        internal static readonly List<Component> live = new List<Component>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        /// <summary>While a tree is instantiated, its components wait here for Awake.</summary>
        internal static List<Component> deferred;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();
        static readonly HashSet<string> reported = new HashSet<string>();

        public static int Frame { get; private set; }
        /// <summary>Raised every frame after the MonoBehaviour Updates (ECS world, tweens).</summary>
        public static event Action AfterUpdate;
        /// <summary>Raised by Reset, so that plugins clear their state.</summary>
        public static event Action OnReset;
        /// <summary>Exceptions thrown by the game's messages, coroutines and events, as Unity would log them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Frame++;
            List<MonoBehaviour> Ready(Func<MonoBehaviour, bool> which) =>
                live.OfType<MonoBehaviour>().Where(b => b.on && which(b)).OrderBy(b => Order(b.GetType())).ToList();
            for (var fresh = Ready(b => !b.started); fresh.Count > 0; fresh = Ready(b => !b.started))
                foreach (var b in fresh)
                    if (b.on && !b.started) { b.started = true; Send(b, "Start"); }
            // Only Start and Update are sent each frame; Unity's FixedUpdate, LateUpdate and OnGUI
            // messages are never called in this stub.
            foreach (var b in Ready(b => b.started))
                if (b.on) Send(b, "Update");
            Guard(AfterUpdate);
            foreach (var c in routines.ToArray())
                if (!c.done && c.lastFrame != Frame) Advance(c);
            routines.RemoveAll(c => c.done);
            for (var due = Due(); due.Count > 0; due = Due())
                foreach (var o in due) Kill(o);
            SceneManager.LoadPending();
        }

        public static void RunSeconds(float s)
        {
            for (int i = Mathf.RoundToInt(s / Time.deltaTime); i > 0 && !Application.IsQuitting; i--) Step();
        }

        /// <summary>Forgets every object and all engine state (tests call it between cases).</summary>
        public static void Reset()
        {
            foreach (var g in SceneObjects(true).ToList()) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            roots.Clear(); live.Clear(); doomed.Clear(); routines.Clear(); Errors.Clear();
            deferred = null;
            Frame = 0;
            SceneManager.Reset();
            Resources.Reset();
            Random.Reset();
            Input.mousePosition = Vector3.zero;
            Application.IsQuitting = false;
            Guard(OnReset);
        }

        /// <summary>Objects of the scene in tree order (active ones unless all).</summary>
        internal static IEnumerable<GameObject> SceneObjects(bool all = false)
        {
            IEnumerable<GameObject> Walk(GameObject g) => !all && !g.active ? Enumerable.Empty<GameObject>()
                : new[] { g }.Concat(g.transform.children.ToArray().SelectMany(c => Walk(c.gameObject)));
            return roots.ToArray().SelectMany(Walk);
        }

        internal static void Guard(Action action)
        {
            try { action?.Invoke(); }
            catch (Exception e) { Report(e); }
        }

        /// <summary>Keeps every exception; writes each different one to standard error once.</summary>
        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException { InnerException: not null } t) e = t.InnerException;
            Errors.Add(e);
            if (reported.Add(e.ToString())) Console.Error.WriteLine("Exception: " + e);
        }

        static int Order(Type t)
        {
            if (!orders.TryGetValue(t, out var o))
                orders[t] = o = (t.GetCustomAttributes(typeof(DefaultExecutionOrder), true).FirstOrDefault() as DefaultExecutionOrder)?.order ?? 0;
            return o;
        }

        /// <summary>Calls a message (private or public, found by name) if the component's class has it.</summary>
        static void Send(Component c, string message)
        {
            var type = c.GetType();
            if (!methods.TryGetValue((type, message), out var m))
            {
                for (var k = type; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                    m = k.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, message)] = m;
            }
            // The returned value is dropped, so a Start declared as IEnumerator is called but not
            // run as a coroutine the way Unity runs it, and its body never executes.
            if (m != null) Guard(() => m.Invoke(c, null));
        }

        /// <summary>A new component of the scene: Awake, then OnEnable (deferred while a tree is instantiated).</summary>
        internal static void Register(Component c)
        {
            live.Add(c);
            if (deferred != null) deferred.Add(c); else Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (c is not Behaviour b || c.destroyed) return;
            b.awoken = true;
            Send(b, "Awake");
            Sync(b);
        }

        /// <summary>Sends OnEnable or OnDisable when a behaviour's enabled-and-active state has changed.</summary>
        internal static void Sync(Behaviour b, bool dying = false)
        {
            bool want = !dying && b.awoken && b.enabled && !b.destroyed && !b.gameObject.asset && b.gameObject.activeInHierarchy;
            if (want == b.on) return;
            b.on = want;
            Send(b, want ? "OnEnable" : "OnDisable");
            if (!want && (dying || !b.gameObject.activeInHierarchy))
                foreach (var r in routines) if (r.owner == b) r.done = true;
        }

        internal static void SyncTree(GameObject g)
        {
            if (g.asset) return;
            foreach (var b in g.components.OfType<Behaviour>().ToArray()) Sync(b);
            foreach (var t in g.transform.children.ToArray()) SyncTree(t.gameObject);
        }

        internal static void Doom(Object obj, float t)
        {
            if (obj is not null) doomed.Add((obj, Time.time + t));
        }

        static List<Object> Due()
        {
            var due = doomed.Where(d => d.due <= Time.time + 0.0001f).Select(d => d.obj).ToList();
            doomed.RemoveAll(d => d.due <= Time.time + 0.0001f);
            return due;
        }

        /// <summary>Destroys now: OnDisable, then OnDestroy; a GameObject takes its children along.</summary>
        internal static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (var c in g.components.ToArray()) Remove(c);
                foreach (var t in g.transform.children.ToArray()) Kill(t.gameObject);
                g.destroyed = true;
                var p = g.transform._parent;
                if (p is null) roots.Remove(g);
                else if (!p.destroyed) p.children.Remove(g.transform);
            }
            else if (obj is Transform t) Kill(t.gameObject);
            else if (obj is Component c) { Remove(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void Remove(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                Sync(b, true);
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.destroyed = true;
            live.Remove(c);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            routines.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>Runs a coroutine to its next yield that waits.</summary>
        static void Advance(Coroutine c)
        {
            c.lastFrame = Frame;
            try
            {
                while (true)
                {
                    if (c.wait != null)
                    {
                        if (Waiting(c)) return;
                        c.wait = null;
                    }
                    var top = c.stack.Peek();
                    if (!top.MoveNext())
                    {
                        c.stack.Pop();
                        if (c.stack.Count == 0) { c.done = true; return; }
                        continue;
                    }
                    if (top.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
                    c.wait = top.Current;
                    if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
                    return;
                }
            }
            catch (Exception e) { c.done = true; Report(e); }
        }

        static bool Waiting(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time + 0.0001f < c.until;
                case Coroutine other: return !other.done;
                case AsyncOperation op: return !op.isDone;
            }
            var type = c.wait.GetType();
            if (type.GetProperty("keepWaiting")?.GetValue(c.wait) is bool keep) return keep;
            if (type.GetProperty("isDone")?.GetValue(c.wait) is bool done) return !done;
            return false;
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 s per frame in this stub, whereas Unity's deltaTime follows the real frame
        /// time; there is no timeScale here, so time never slows or pauses.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => PlayerLoop.Frame * 0.02f;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal bool done;
        internal int lastFrame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>What a coroutine can wait on; subclasses say when they are done.</summary>
    public class AsyncOperation
    {
        public virtual bool isDone { get; protected set; }
    }
}
