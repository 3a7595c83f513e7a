// Stand-in for the Unity player's frame loop: lifecycle messages (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, deferred Destroy, and simulated time
// (a frame is 1/30 s of game time times Time.timeScale). Namespace UnityEngine.Internal is the
// start's side of the engine; src/ does not use it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }
}

namespace UnityEngine.Internal
{
    public static class Loop
    {
        /// <summary>
        /// Every frame is exactly 1/30 s of unscaled time, however long it takes to run; in Unity,
        /// deltaTime follows the real time each frame took.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static int pending;
        static long bootClock = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        static double away;
        static bool unfocused;

        /// <summary>Raised once a frame after LateUpdate (tweens are driven from here).</summary>
        public static event Action Frame;
        public static TextWriter Out = System.Console.Out;
        public static string RunDir = Path.Combine(Directory.GetCurrentDirectory(), "run");
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool QuitRequested { get; private set; }
        /// <summary>
        /// Web requests in flight. A frame starts only when none is (the network takes no game
        /// time), so a run gives the same result however fast the requests are answered.
        /// </summary>
        public static int PendingRequests { get { return Volatile.Read(ref pending); } }
        public static void RequestStarted() { Interlocked.Increment(ref pending); }
        public static void RequestDone() { Interlocked.Decrement(ref pending); }

        public static void Log(string line) { lock (Out) Out.WriteLine(line); }

        /// <summary>
        /// The device's clock (epoch ms): the wall clock at the start, then the game's time and the
        /// time waited without focus. The stand-in server answers with it, so both keep one time.
        /// </summary>
        public static long ClockMs { get { return bootClock + (long)((Time.frameCount * (double)FrameTime + away) * 1000); } }

        /// <summary>Ends the whole scene (its objects count as destroyed) and the clock, for a new start in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject g in SceneObjects().ToArray())
            {
                foreach (Component c in g.components) c.destroyed = true;
                g.destroyed = true;
            }
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            QuitRequested = false; pending = 0;
            bootClock = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); away = 0; unfocused = false;
            Time.timeScale = 1; Time.time = 0; Time.frameCount = 0;
            PlayerPrefs.Reload();
        }

        /// <summary>A scene root the start creates in place of the scene file: a growing placeholder.</summary>
        public static GameObject NewPlaceholder(string name)
        {
            GameObject go = new GameObject(name, true, null);
            roots.Add(go);
            return go;
        }

        public static string RunFolder(string sub)
        {
            string dir = Path.Combine(RunDir, sub);
            Directory.CreateDirectory(dir);
            return dir;
        }

        internal static string ResourceFile(string path)
        {
            foreach (string ext in new[] { ".json", ".txt", ".bytes", "" })
            {
                string file = Path.Combine(ResourcesRoot, path + ext);
                if (File.Exists(file)) return file;
            }
            return null;
        }

        internal static bool InScene(GameObject go) { return !go.transform.root.gameObject.asset && !go.destroyed; }
        public static IEnumerable<GameObject> SceneObjects() { return roots.ToArray().SelectMany(Tree); }
        public static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToArray())
                foreach (GameObject g in Tree(c.gameObject)) yield return g;
        }

        /// <summary>Names from the root, with #n on the n-th of siblings that share a name.</summary>
        public static string PathOf(GameObject go)
        {
            Transform p = go.transform.parent;
            List<GameObject> siblings = p == null ? roots : p.children.Select(c => c.gameObject).ToList();
            int n = siblings.Where(s => s.name == go.name).ToList().IndexOf(go);
            string own = n > 0 ? go.name + "#" + n : go.name;
            return p == null ? own : PathOf(p.gameObject) + "/" + own;
        }
        public static GameObject Resolve(string path)
        {
            GameObject found = null;
            List<GameObject> level = roots;
            foreach (string part in path.Trim('/').Split('/'))
            {
                int hash = part.LastIndexOf('#');
                string name = hash > 0 ? part.Substring(0, hash) : part;
                int n = hash > 0 && int.TryParse(part.Substring(hash + 1), out int k) ? k : 0;
                found = level.Where(g => g.name == name).Skip(n).FirstOrDefault();
                if (found == null) return null;
                level = found.transform.children.Select(c => c.gameObject).ToList();
            }
            return found;
        }

        /// <summary>Calls a method by name as Unity's messages do (any visibility, 0 or 1 argument).</summary>
        public static object Call(object target, string name, object arg)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && list.Count == 0; t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1));
                methods[(type, name)] = found = list.ToArray();
            }
            MethodInfo method = found.FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1)) ?? found.FirstOrDefault();
            if (method == null) return null;
            ParameterInfo[] ps = method.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { Log("Exception in " + type.Name + "." + name + ": " + e.InnerException); return null; }
        }
        internal static bool Has(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
                if (t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Any(m => m.Name == name)) return true;
            return false;
        }
        static object Convert(object arg, Type type)
        {
            if (arg == null || type.IsInstanceOfType(arg)) return arg ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
            if (type.IsEnum) return Enum.Parse(type, arg.ToString());
            return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
        }
        // ---- lifecycle ----
        internal static void Born(Component c)
        {
            if (c.born || !(c is Behaviour b) || !InScene(c.gameObject)) return;
            c.born = true;
            behaviours.Add(b);
            if (c.gameObject.activeInHierarchy) Wake(b, true);
        }
        static void Wake(Behaviour b, bool active)
        {
            if (b.destroyed) return;
            if (active)
            {
                if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
                if (b.enabled && !b.onEnabled && b.gameObject.activeInHierarchy) { b.onEnabled = true; Call(b, "OnEnable", null); }
            }
            else
            {
                if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable", null); }
                if (b is MonoBehaviour m && !b.gameObject.activeInHierarchy) StopCoroutines(m, co => true);
            }
        }
        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (!InScene(go)) return;
            foreach (GameObject g in Tree(go).ToArray())
                if (g.activeInHierarchy == nowActive)
                    foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray()) Wake(b, nowActive);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (b.awoken && InScene(b.gameObject) && b.gameObject.activeInHierarchy) Wake(b, b.enabled);
        }

        internal static void Destroy(Object obj, float t)
        {
            destroys.Add((obj, t > 0 ? Time.time + t : -1));
        }
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in Tree(go).Reverse().ToArray())
                {
                    foreach (Component c in g.components.ToArray()) DestroyNow(c);
                    g.destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform); else roots.Remove(go);
                return;
            }
            if (obj is Component comp && !(obj is Transform))
            {
                comp.gameObject.components.Remove(comp);
                if (comp is Behaviour b)
                {
                    if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable", null); }
                    if (b.awoken) Call(b, "OnDestroy", null);
                    behaviours.Remove(b);
                    if (b is MonoBehaviour m) { StopCoroutines(m, co => true); CancelInvoke(m, null); }
                }
            }
            obj.destroyed = true;
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Log("Error: Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && which(c)).ToArray()) { co.done = true; coroutines.Remove(co); }
        }
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Log("Exception in coroutine of " + co.owner.GetType().Name + ": " + e); moved = false; co.stack.Clear(); co.stack.Push(top); }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested && !(cur is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.wait = cur;
                co.yieldFrame = Time.frameCount;
                if (cur is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }
        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt;
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            return Time.frameCount > co.yieldFrame;
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && Ready(co, endOfFrame)) Step(co);
        }
        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add((owner, method, Time.time + time, repeat));
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        // ---- the frame ----
        public static void RunFrame()
        {
            DateTime giveUp = DateTime.UtcNow.AddSeconds(30);
            while (PendingRequests > 0 && DateTime.UtcNow < giveUp) Thread.Sleep(1);
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Behaviour[] all = behaviours.ToArray();
            foreach (Behaviour b in all)
                if (!b.destroyed && !b.started && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (Call(b, "Start", null) is IEnumerator routine && b is MonoBehaviour m) StartCoroutine(m, routine);
                }
            foreach (Behaviour b in all)
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, "Update", null);
            RunCoroutines(false);
            foreach (var i in invokes.ToArray())
                if (Time.time >= i.at && invokes.Remove(i) && !i.owner.destroyed)
                {
                    if (i.repeat >= 0) invokes.Add((i.owner, i.method, i.at + Math.Max(i.repeat, FrameTime), i.repeat));
                    Call(i.owner, i.method, null);
                }
            foreach (Behaviour b in all)
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, "LateUpdate", null);
            Frame?.Invoke();
            RunCoroutines(true);
            foreach (var d in destroys.ToArray())
                if (d.at <= Time.time && destroys.Remove(d)) DestroyNow(d.obj);
        }

        /// <summary>Runs frames for that much game time, then on until started web requests are done.</summary>
        public static void Wait(float seconds)
        {
            // Without focus the app is in the background: no frames run, only the clock goes on.
            if (unfocused) { away += seconds; return; }
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) RunFrame();
            for (int i = 0; i < 300 && !QuitRequested && PendingRequests > 0; i++) RunFrame();
        }

        public static void Focus(bool focus) { unfocused = !focus; Broadcast("OnApplicationFocus", focus); }
        public static void Quit()
        {
            if (QuitRequested) return;
            // Unity sends OnApplicationQuit and then closes the player; here only QuitRequested is
            // set, and frames stop only where Wait checks it, so a direct RunFrame still runs
            // afterwards.
            Broadcast("OnApplicationQuit", null);
            QuitRequested = true;
        }
        static void Broadcast(string message, object arg)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.destroyed && b.gameObject.activeInHierarchy && b is MonoBehaviour) Call(b, message, arg);
        }
    }
}
