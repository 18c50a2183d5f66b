// Stand-in for the Unity engine's player loop: lifecycle messages found by name (Awake, OnEnable, Start,
// FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), coroutines and their yields,
// InvokeRepeating, end-of-frame destruction, Time, and messages sent from native plug-ins (UnitySendMessage).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal IEnumerator Routine;
        internal object wait;
        internal float resumeTime;
        internal int waitFrame, waitTick;
        internal bool done;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Here it is the same scaled game time as Time.time and advances only when RunFrame adds
        /// dt; in Unity it is real wall-clock time since startup, unaffected by timeScale and
        /// moving on even within a frame.
        /// </summary>
        public static float realtimeSinceStartup => time;
        public static int frameCount { get; internal set; }
    }

    public static class PlayerLoop
    {
        class Invocation { public MonoBehaviour owner; public string method; public float next, repeat; }

        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly ConcurrentQueue<(string target, string method, string arg, int tick)> nativeMessages = new ConcurrentQueue<(string, string, string, int)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int tick, endTick;

        /// <summary>True while a WWW or another outside wait is pending; the host waits for it in real time.</summary>
        public static bool Waiting => coroutines.Any(c => !c.done && c.wait is WWW w && !w.isDone) || WWW.Pending > 0;

        // ---- messages by name ----

        internal static MethodInfo Find(Type type, string name, bool withArgument)
        {
            var key = (type, name, withArgument ? 1 : 0);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (withArgument ? 1 : 0));
            return methods[key] = found;
        }

        /// <summary>Calls a method by name as Unity's messages do; an IEnumerator result runs as a coroutine.</summary>
        internal static bool Invoke(Component c, string name, object value)
        {
            MethodInfo m = value != null ? Find(c.GetType(), name, true) : null;
            if (m != null && value != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) m = null;
            object[] args = m != null ? new[] { value } : null;
            m = m ?? Find(c.GetType(), name, false);
            if (m == null) return false;
            try
            {
                if (m.Invoke(c, args) is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        static void Call(MonoBehaviour b, string name)
        {
            if (Find(b.GetType(), name, false) != null) Invoke(b, name, null);
        }

        // ---- lifecycle ----

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.onEnabled && b.gameObject.activeInHierarchy && !b.destroyed)
            {
                b.onEnabled = true;
                Call(b, "OnEnable");
                if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
            }
        }

        static void Disable(MonoBehaviour b)
        {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            Call(b, "OnDisable");
        }

        /// <summary>Awake and OnEnable for every component that came alive, OnDisable (and an end to coroutines) for those that did not stay.</summary>
        internal static void ActivationChanged(GameObject g, bool active)
        {
            foreach (GameObject o in Subtree(g).ToArray())
                foreach (Component c in o.components.ToArray())
                {
                    if (active) Awaken(c);
                    else if (c is MonoBehaviour b) { Disable(b); StopCoroutines(b, x => true); }
                }
        }

        static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    foreach (GameObject o in Subtree(child.gameObject)) yield return o;
        }

        internal static void EnabledChanged(Behaviour behaviour, bool enabled)
        {
            if (!(behaviour is MonoBehaviour b)) return;
            if (enabled) Awaken(b);
            else Disable(b);
        }

        internal static void QueueDestroy(Object obj, float delay) => destroyQueue.Add((obj, Time.time + delay));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                // Parent before child, as Unity: a parent's OnDestroy still finds its children.
                foreach (Component c in g.components.ToArray()) DestroyComponent(c);
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                g.destroyed = true;
                g.transform.parent?.children.Remove(g.transform);
                Scene.Objects.Remove(g);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                Disable(b);
                StopCoroutines(b, x => true);
                invocations.RemoveAll(i => i.owner == b);
                if (b.awoken) Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, Routine = routine };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && which(c)).ToArray())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; break; }
                if (co.done) break;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.waitFrame = Time.frameCount;
                co.waitTick = tick;
                if (y is WaitForSeconds s) co.resumeTime = Time.time + s.seconds;
                return;
            }
            coroutines.Remove(co);
        }

        static bool Ready(Coroutine c, string phase, int phaseTick)
        {
            if (c.done || c.waitTick >= phaseTick) return false;
            switch (c.wait)
            {
                case WaitForEndOfFrame _: return phase == "end";
                case WaitForFixedUpdate _: return phase == "fixed";
                case WaitForSeconds _: return phase == "update" && Time.time >= c.resumeTime;
                // As in Unity, a request is seen done no earlier than the frame after the one it was made in: a frame's
                // end-of-frame work (a console click belongs to the frame after it) comes before its reply.
                case WWW w: return phase == "update" && w.isDone && c.waitTick < endTick;
                case Coroutine other: return phase == "update" && other.done;
                default: return phase == "update" && c.waitFrame < Time.frameCount;
            }
        }

        static void Resume(string phase)
        {
            int phaseTick = ++tick;
            foreach (Coroutine c in coroutines.ToArray())
                if (Ready(c, phase, phaseTick)) Step(c);
            if (phase == "end") endTick = ++tick;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invocations.Add(new Invocation { owner = owner, method = method, next = Time.time + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invocations.RemoveAll(i => i.owner == owner && i.method == method);

        static void RunInvokes()
        {
            foreach (Invocation i in invocations.ToArray())
            {
                if (i.owner.destroyed) { invocations.Remove(i); continue; }
                if (Time.time < i.next) continue;
                i.next += Math.Max(i.repeat, Time.deltaTime);
                Invoke(i.owner, i.method, null);
            }
        }

        // ---- native plug-ins ----

        /// <summary>UnitySendMessage: queued from any thread, delivered on the main thread at the start of a frame, after the end of
        /// the frame it was sent in (as with a WWW reply, a console click belongs to the frame after it).</summary>
        public static void SendMessageFromNative(string target, string method, string arg) => nativeMessages.Enqueue((target, method, arg, tick));

        // ---- the frame ----

        static List<MonoBehaviour> Live() =>
            Scene.Objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray())
                .OfType<MonoBehaviour>().Where(b => b.enabled && b.started && !b.destroyed).ToList();

        static void Phase(string name)
        {
            foreach (MonoBehaviour b in Live())
                if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, name);
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour b in batch)
                {
                    if (b.destroyed || b.started) continue;
                    if (!b.enabled || !b.gameObject.activeInHierarchy) { b.onEnabled = false; continue; }
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        public static void RunFrame(float dt)
        {
            Time.frameCount++;
            Time.deltaTime = dt;
            Time.time += dt;
            while (nativeMessages.TryPeek(out var m) && m.tick < endTick && nativeMessages.TryDequeue(out m)) GameObject.Find(m.target)?.SendMessage(m.method, m.arg, SendMessageOptions.DontRequireReceiver);
            RunStarts();
            // FixedUpdate runs exactly once per frame here whatever dt is, whereas Unity runs it
            // zero or more times per frame to keep a fixed timestep.
            Phase("FixedUpdate");
            Resume("fixed");
            RunStarts();
            Phase("Update");
            Resume("update");
            RunInvokes();
            RunStarts();
            Phase("LateUpdate");
            // OnGUI is called once per frame here; Unity calls it once per GUI event, so usually
            // several times a frame (at least for layout and repaint).
            Phase("OnGUI");
            GUILayout.EndFrame();
            Resume("end");
            Input.EndFrame();
            foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToArray())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
        }
    }
}
