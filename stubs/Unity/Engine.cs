// Stand-in for the Unity engine (a host these machines lack): the frame loop, coroutines, time, logs and the host API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    /// <summary>What the host program and the tests drive: the scene, frames, paths and logs.</summary>
    public static class Engine
    {
        public const float DeltaTime = 1f / 30;
        internal static readonly List<GameObject> objects = new();   // live scene objects, creation order
        static readonly List<Coroutine> routines = new();
        static readonly List<(MonoBehaviour host, MethodInfo m, double next, float rate)> invokes = new();
        static readonly List<Object> toDestroy = new();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new();
        static string resPath, streamingPath, persistentPath;
        static bool inFrame, endOfFrame;

        public static int FrameCount { get; private set; }
        internal static double Now => FrameCount * (double)DeltaTime;
        /// <summary>The frame an action belongs to: between frames, the one just ended (a coroutine it starts resumes in the next).</summary>
        internal static int CurrentFrame => inFrame ? FrameCount : FrameCount - 1;
        public static List<string> Logs { get; } = new();
        /// <summary>Raised by Reset, for stand-in statics (e.g. EventSystem.current).</summary>
        internal static event Action Resetting;

        public static string ResourcesPath { get => resPath ??= FindUp("Assets/Resources"); set => resPath = value; }
        public static string StreamingAssetsPath { get => streamingPath ??= FindUp("Assets/StreamingAssets"); set => streamingPath = value; }
        public static string PersistentDataPath
        {
            get { var p = persistentPath ?? Path.Combine(Path.GetTempPath(), "unity-standin-persistent"); Directory.CreateDirectory(p); return p; }
            set => persistentPath = value;
        }
        static string FindUp(string rel)
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, rel))) return Path.Combine(d.FullName, rel);
            return Path.GetFullPath(rel);
        }

        /// <summary>The scene's root GameObjects, in creation order.</summary>
        public static List<GameObject> Roots => objects.Where(o => !o.destroyed && o.transform.parentT is null).ToList();
        /// <summary>"Root/child/grandchild": first segment a root's name, inactive objects included;
        /// "name#2" is the second object of that name among its siblings.</summary>
        public static GameObject Find(string path)
        {
            IEnumerable<Transform> level = Roots.Select(r => r.transform);
            Transform t = null;
            foreach (var seg in path.Split('/'))
            {
                int h = seg.LastIndexOf('#'), n = 1;
                string name = h > 0 && int.TryParse(seg[(h + 1)..], out n) ? seg[..h] : seg;
                if (h <= 0 || name == seg) n = 1;
                t = level.Where(k => k.go.name == name).Skip(n - 1).FirstOrDefault();
                if (t is null) return null;
                level = t.kids;
            }
            return t?.go;
        }

        /// <summary>Forgets every object, coroutine, log line and loaded resource; time restarts at 0. Paths are kept.</summary>
        public static void Reset()
        {
            foreach (var o in objects) { o.destroyed = true; foreach (var c in o.comps) c.destroyed = true; }
            objects.Clear(); routines.Clear(); invokes.Clear(); toDestroy.Clear(); Logs.Clear(); Resources.cache.Clear();
            FrameCount = 0;
            Resetting?.Invoke();
        }

        /// <summary>One frame: Starts, Update, invokes, coroutines, LateUpdate, canvas layout, end-of-frame coroutines, destroys; then time advances.</summary>
        public static void Frame()
        {
            inFrame = true;
            try
            {
                for (int pass = 0; pass < 10; pass++)
                {
                    var todo = Behaviours().Where(b => !b.started && b.enabled).ToList();
                    if (todo.Count == 0) break;
                    foreach (var b in todo)
                        if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
                }
                foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Send(b, "Update");
                RunInvokes();
                Resume(false);
                foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
                LayOut();
                endOfFrame = true;
                Resume(true);
                while (toDestroy.Count > 0)
                {
                    var l = toDestroy.ToArray();
                    toDestroy.Clear();
                    foreach (var o in l) DestroyNow(o);
                }
                objects.RemoveAll(o => o.destroyed);
            }
            finally { inFrame = endOfFrame = false; FrameCount++; }
        }
        /// <summary>Runs frames for that much game time.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / DeltaTime - 1e-3); n > 0; n--) Frame();
        }
        /// <summary>The canvas's layout at the end of a frame: every active layout group and fitter, started or not.</summary>
        internal static void LayOut()
        {
            foreach (var b in Behaviours()) if (b.isActiveAndEnabled && (b is UI.LayoutGroup || b is UI.ContentSizeFitter)) UI.LayoutRebuilder.EndOfFrame((EventSystems.UIBehaviour)b);
        }
        static List<MonoBehaviour> Behaviours() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.comps.OfType<MonoBehaviour>()).ToList();

        // ---- messages (found by reflection, any access, most derived declaration) ----
        internal static MethodInfo Method(Type t, string name, Type stop)
        {
            if (messages.TryGetValue((t, name), out var m)) return m;
            for (var k = t; m == null && k != null && k != stop; k = k.BaseType)
                m = k.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return messages[(t, name)] = m;
        }
        internal static void Send(MonoBehaviour b, string message) => Call(b, Method(b.GetType(), message, typeof(MonoBehaviour)));
        static void Call(MonoBehaviour b, MethodInfo m)
        {
            if (m == null) return;
            try { if (m.Invoke(b, null) is IEnumerator e) b.StartCoroutine(e); }
            catch (TargetInvocationException ex) { LogException(ex.InnerException); }
        }
        internal static void LogException(Exception ex) => Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);

        internal static void Wake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && b.go.activeInHierarchy) Send(b, "OnEnable");
        }
        /// <summary>After SetActive / SetParent: Awake + OnEnable, or OnDisable + coroutine stop, down the subtree.</summary>
        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was != now) Walk(go, now);
        }
        static void Walk(GameObject g, bool on)
        {
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour b && Object.Alive(b))
                {
                    if (on) { if (!b.awoken) Wake(b); else if (b.enabled) Send(b, "OnEnable"); }
                    else { if (b.awoken && b.enabled) Send(b, "OnDisable"); StopCoroutines(b, null); }
                }
            foreach (var k in g.transform.kids.ToArray()) if (k.go.selfActive) Walk(k.go, on);
        }

        // ---- destruction ----
        internal static void QueueDestroy(Object o)
        {
            if (Object.Alive(o) && !toDestroy.Contains(o)) toDestroy.Add(o);
        }
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.asset) { Debug.LogError("Destroying assets is not permitted: " + g.name); return; }
                bool active = g.activeInHierarchy;
                g.transform.parentT?.kids.Remove(g.transform);
                DestroyTree(g, active);
            }
            else if (o is Component c && c is not Transform) { DestroyComponent(c, c.go.activeInHierarchy); c.go.comps.Remove(c); }
            else if (o is not Component) o.destroyed = true;
        }
        static void DestroyTree(GameObject g, bool active)
        {
            foreach (var c in g.comps.ToArray()) DestroyComponent(c, active && g.selfActive);
            foreach (var k in g.transform.kids.ToArray()) DestroyTree(k.go, active && g.selfActive);
            g.destroyed = true;
        }
        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour b)
            {
                if (b.awoken && active && b.enabled) Send(b, "OnDisable");
                if (b.awoken) Send(b, "OnDestroy");
                StopCoroutines(b, null);
                invokes.RemoveAll(i => i.host == b);
            }
            c.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour host, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!host.go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{host.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { host = host, root = routine };
            co.stack.Push(routine);
            routines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour host, IEnumerator routine)
        {
            foreach (var co in routines) if (co.host == host && (routine == null || co.root == routine)) co.dead = true;
        }
        // Runs the coroutine to its next wait.
        static void Advance(Coroutine co)
        {
            while (!co.dead)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { LogException(ex); co.dead = true; return; }
                if (co.dead) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    foreach (var w in co.waiters) if (!w.dead) { w.wait = Coroutine.Wait.None; Advance(w); }
                    return;
                }
                switch (top.Current)
                {
                    case IEnumerator sub: co.stack.Push(sub); continue;
                    case Coroutine c when c.done: continue;
                    case Coroutine c: c.waiters.Add(co); co.wait = Coroutine.Wait.Routine; return;
                    case WaitForSeconds s: co.wait = Coroutine.Wait.Seconds; co.until = Now + s.seconds - 1e-6; return;
                    case WaitForEndOfFrame: co.wait = Coroutine.Wait.EndOfFrame; co.frame = endOfFrame ? FrameCount + 1 : FrameCount; return;
                    case AsyncOperation: continue;
                    default: co.wait = Coroutine.Wait.Frame; co.frame = inFrame ? FrameCount + 1 : FrameCount; return;
                }
            }
        }
        static void Resume(bool eof)
        {
            foreach (var co in routines.ToArray())
            {
                if (co.dead || co.done) continue;
                if (!Object.Alive(co.host) || !co.host.go.activeInHierarchy) { co.dead = true; continue; }
                bool due = eof ? co.wait == Coroutine.Wait.EndOfFrame && co.frame <= FrameCount
                    : co.wait == Coroutine.Wait.Frame && co.frame <= FrameCount || co.wait == Coroutine.Wait.Seconds && Now >= co.until;
                if (due) { co.wait = Coroutine.Wait.None; Advance(co); }
            }
            routines.RemoveAll(c => c.dead || c.done);
        }

        // ---- InvokeRepeating ----
        internal static void InvokeRepeating(MonoBehaviour host, string name, float time, float rate)
        {
            var m = Method(host.GetType(), name, typeof(object));
            if (m == null) Debug.LogError($"Trying to Invoke method: {host.GetType().Name}.{name} couldn't be called.");
            else invokes.Add((host, m, Now + time - 1e-6, rate));
        }
        static void RunInvokes()
        {
            for (int i = 0; i < invokes.Count; i++)
            {
                var v = invokes[i];
                if (!Object.Alive(v.host)) { invokes.RemoveAt(i--); continue; }
                if (Now < v.next) continue;
                invokes[i] = (v.host, v.m, v.next + Math.Max(v.rate, DeltaTime), v.rate);
                Call(v.host, v.m);
            }
        }

        internal static void Write(string prefix, object message)
        {
            var line = (prefix + message).Replace("\r", "").Replace("\n", " | ");
            Logs.Add(line);
            Console.Out.WriteLine(line);
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.StandIn;

    public class YieldInstruction { }
    /// <summary>A running coroutine; yielding it waits until it finishes.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, Frame, Seconds, EndOfFrame, Routine }
        internal MonoBehaviour host;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new();
        internal readonly List<Coroutine> waiters = new();
        internal bool done, dead;
        internal Wait wait;
        internal int frame;
        internal double until;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>Always done.</summary>
    public class AsyncOperation : YieldInstruction { }

    public static class Time
    {
        /// <summary>
        /// Game time here is the frame count times DeltaTime and restarts at 0 on Engine.Reset, so
        /// it moves only as Engine.Frame runs; Unity's Time.time is the scaled time since the game
        /// started.
        /// </summary>
        public static float time => (float)Engine.Now;
        /// <summary>
        /// deltaTime and smoothDeltaTime are both fixed at 1/30 s here; in Unity they are the
        /// measured, scaled duration of the last frame and a smoothed average of it.
        /// </summary>
        public static float deltaTime => Engine.DeltaTime;
        public static float smoothDeltaTime => Engine.DeltaTime;
    }
    public static class Screen
    {
        /// <summary>Settable, so that a test can run on a narrower screen.</summary>
        public static int width { get; set; } = 1920;
        /// <summary>
        /// Height stays 1080 whatever width is set; Unity reports the window's actual pixel size
        /// for both, and neither can be set.
        /// </summary>
        public static int height => 1080;
        /// <summary>
        /// This is a default Resolution whose width and height read Screen's, so it always matches
        /// the window size; in Unity it is the display's own resolution, which can differ from the
        /// window's, and Resolution holds settable values.
        /// </summary>
        public static Resolution currentResolution => default;
    }
    public struct Resolution { public int width => Screen.width; public int height => Screen.height; }
    public static class Application
    {
        public static string streamingAssetsPath => Engine.StreamingAssetsPath;
        /// <summary>
        /// By default this is a folder under the system temp path, created on every read, unless
        /// Engine.PersistentDataPath is set; Unity gives a per-application folder in the user's
        /// data area.
        /// </summary>
        public static string persistentDataPath => Engine.PersistentDataPath;
    }
    /// <summary>Each message is one line on standard output and in Engine.Logs.</summary>
    public static class Debug
    {
        /// <summary>
        /// Messages are flattened to one line, with " | " for each line break, and their level
        /// shows only as a text prefix; Unity keeps the message as written and records the log type
        /// apart from it.
        /// </summary>
        public static void Log(object message) => Engine.Write("", message);
        public static void LogError(object message) => Engine.Write("Error: ", message);
        public static void LogWarning(object message) => Engine.Write("Warning: ", message);
    }
}
