// Engine stand-in: what Unity's player loop does for the scripts (Awake, OnEnable, Start, FixedUpdate,
// Update, LateUpdate, OnGUI, OnDisable, OnDestroy, coroutines, Invoke, SendMessage, scene loads).
// It keeps state and calls the scripts; it draws nothing and plays no animation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Engine.Pending> invokes = new List<Engine.Pending>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            coroutines.Add(c);
            Engine.Step(c);
            return c;
        }
        public void StopCoroutine(IEnumerator routine) { coroutines.RemoveAll(c => c.routine == routine); }
        public void StopCoroutine(Coroutine routine) { coroutines.Remove(routine); }

        public void Invoke(string methodName, float time) { invokes.Add(new Engine.Pending { method = methodName, at = Time.time + time, repeat = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add(new Engine.Pending { method = methodName, at = Time.time + time, repeat = repeatRate }); }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(p => p.method == methodName); }
        public void CancelInvoke() { invokes.Clear(); }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float waitUntil;
        internal int frame;
    }

    /// <summary>
    /// Unlike Unity's WaitForSeconds, this class derives from no YieldInstruction; only the
    /// coroutine stepping in Engine recognizes it.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the start prints them.</summary>
        public static Action<string> sink = Console.WriteLine;
        public static void Log(object message) => sink("" + message);
        public static void LogWarning(object message) => sink("Warning: " + message);
        public static void LogError(object message) => sink("Error: " + message);
    }

    public static class Security
    {
        /// <summary>
        /// Always answers true without contacting anything; Unity tries to fetch the socket policy
        /// from that IP and port and returns whether the fetch succeeded.
        /// </summary>
        public static bool PrefetchSocketPolicy(string ip, int atPort) => true;
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isLoadingLevel { get; internal set; }
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";
        // As in Unity, the load takes place at the end of the frame.
        public static void LoadLevel(int index) { Engine.pendingLevel = index; }
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
    }

    /// <summary>The player loop and the object registry behind the stand-in.</summary>
    public static class Engine
    {
        internal sealed class Pending { public string method; public float at, repeat; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Action> endOfFrame = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static object pendingLevel;
        static List<Component> deferred;

        /// <summary>Exceptions that scripts threw; Unity logs them and goes on, and so does this loop.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary>Registers the code that builds a scene, for Application.LoadLevel by index or name.</summary>
        public static void RegisterScene(int index, string name, Action build) { scenes[index] = (name, build); }

        /// <summary>Loads a scene now: destroys what is not kept, builds the scene, then wakes what it made.</summary>
        public static void LoadScene(object level)
        {
            var entry = level is int i ? scenes.FirstOrDefault(s => s.Key == i) : scenes.FirstOrDefault(s => s.Value.name == (string)level);
            if (entry.Value.build == null) { Debug.LogError("Level '" + level + "' couldn't be loaded"); return; }
            Application.isLoadingLevel = true;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyObject(g);
            Application.loadedLevel = entry.Key;
            Application.loadedLevelName = entry.Value.name;
            Build(entry.Value.build);
            Application.isLoadingLevel = false;
        }

        /// <summary>Runs code that makes objects as a scene load does: every Awake waits until all is made and wired.</summary>
        public static void Build(Action build)
        {
            var outer = deferred;
            deferred = new List<Component>();
            try { build(); }
            finally
            {
                var made = deferred;
                deferred = outer;
                Awaken(made);
            }
        }

        /// <summary>Makes a prefab of an object built in code: an asset that nothing runs or finds until it is instantiated.</summary>
        public static GameObject Prefab(GameObject g)
        {
            foreach (GameObject d in Descendants(g)) { d.asset = true; objects.Remove(d); }
            return g;
        }

        /// <summary>Every live object in the scene, kept or not.</summary>
        public static IEnumerable<GameObject> All => objects.Where(g => !g.destroyed);

        public static void Frame(float dt = 0.02f)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Time.frameCount++;
            foreach (Behaviour b in Live()) if (!b.started && b.awoken) { b.started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per frame whatever dt is; Unity runs it zero or more
            // times per frame to keep a fixed time step, for example twice in a 0.04 s frame with
            // a 0.02 s step.
            foreach (Behaviour b in Live()) if (b.started) Call(b, "FixedUpdate");
            Physics2D.Step(dt);
            Input.MouseEvents();
            foreach (Behaviour b in Live()) if (b.started) Call(b, "Update");
            foreach (MonoBehaviour m in objects.ToList().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList()) RunTimers(m);
            foreach (Behaviour b in Live()) if (b.started) Call(b, "LateUpdate");
            // OnGUI is called once per frame here; Unity calls it once for each GUI event, so
            // usually more than once per frame, for layout and for repaint.
            GUI.Begin();
            foreach (Behaviour b in Live()) if (b.started) Call(b, "OnGUI");
            GUI.End();
            EndFrame();
            Input.EndFrame();
        }
        public static void Frames(int n, float dt = 0.02f) { for (int i = 0; i < n; i++) Frame(dt); }
        public static void Seconds(float s, float dt = 0.02f) { Frames((int)Math.Ceiling(s / dt - 1e-4), dt); }

        static List<Behaviour> Live() => objects.Where(g => g.activeInHierarchy && !g.destroyed).ToList()
            .SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabledValue && !b.destroyed).ToList();

        static void RunTimers(MonoBehaviour m)
        {
            if (m.destroyed) return;
            foreach (Pending p in m.invokes.ToList())
            {
                if (p.at > Time.time + 1e-4f || !m.invokes.Contains(p)) continue;
                if (p.repeat >= 0) p.at += Math.Max(p.repeat, 0.0001f); else m.invokes.Remove(p);
                if (!m.destroyed) Call(m, p.method);
            }
            if (!m.gameObject.activeInHierarchy) return;
            foreach (Coroutine c in m.coroutines.ToList())
                if (c.waitUntil <= Time.time + 1e-4f && c.frame < Time.frameCount && m.coroutines.Contains(c) && !m.destroyed) Step(c);
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { c.owner.coroutines.Remove(c); return; }
            c.frame = Time.frameCount;
            // Only WaitForSeconds delays the routine; any other yielded value, a Coroutine
            // included, resumes it on the next frame, whereas Unity waits for a yielded Coroutine
            // to finish before resuming.
            c.waitUntil = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        /// <summary>Runs an action at the end of this frame, as a network message or a Destroy takes effect.</summary>
        public static void EndOfFrame(Action a) { endOfFrame.Add(a); }

        static void EndFrame()
        {
            while (endOfFrame.Count > 0)
            {
                var list = endOfFrame.ToList();
                endOfFrame.Clear();
                foreach (Action a in list) a();
            }
            if (pendingLevel != null) { object l = pendingLevel; pendingLevel = null; LoadScene(l); }
        }

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static IEnumerable<GameObject> Descendants(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject d in Descendants(c.gameObject)) yield return d;
        }

        /// <summary>Awake, then OnEnable, for new components, unless a scene is still being built.</summary>
        internal static void Awaken(IEnumerable<Component> made)
        {
            if (deferred != null) { deferred.AddRange(made); return; }
            foreach (Component c in made.ToList())
            {
                if (!(c is Behaviour b) || b.awoken || c.destroyed || c.gameObject.asset || !c.gameObject.activeInHierarchy) continue;
                b.awoken = true;
                Call(b, "Awake");
                if (b.enabledValue && !b.destroyed) Call(b, "OnEnable");
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b && b.awoken)
            {
                if (b.enabledValue && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
            if (c is MonoBehaviour m) { m.coroutines.Clear(); m.invokes.Clear(); }
            c.gameObject.components.Remove(c);
        }

        internal static void DestroyObject(GameObject g)
        {
            if (g.destroyed) return;
            foreach (GameObject d in Descendants(g).Reverse().ToList())
            {
                foreach (Component c in d.components.Skip(1).ToList()) DestroyComponent(c);
                d.destroyed = true;
                d.transform.destroyed = true;
                objects.Remove(d);
            }
            g.transform.parent?.children.Remove(g.transform);
        }

        internal static MethodInfo[] Methods(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
                list.AddRange(k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && list.All(o => o.GetBaseDefinition() != m.GetBaseDefinition())));
            return methodCache[(t, name)] = list.ToArray();
        }

        /// <summary>Calls a message or magic method with no arguments, as Unity does, logging what it throws.</summary>
        internal static void Call(Component c, string name)
        {
            MethodInfo m = Methods(c.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return;
            Invoke(c, m, null);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        internal static void Report(Exception e)
        {
            errors.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>SendMessage: the method of that name on each script of the object whose parameters fit.</summary>
        internal static bool Send(GameObject g, string name, object value)
        {
            bool any = false;
            foreach (Component c in g.components.OfType<MonoBehaviour>().ToList())
            {
                object[] args = value == null ? new object[0] : new[] { value };
                MethodInfo m = Pick(c.GetType(), name, args);
                if (m == null) continue;
                any = true;
                CallWith(c, m, args);
            }
            return any;
        }

        /// <summary>The method of that name whose parameters fit the arguments, else one that takes none.</summary>
        internal static MethodInfo Pick(Type t, string name, object[] args) =>
            Methods(t, name).FirstOrDefault(x => Fits(x.GetParameters(), args)) ?? Methods(t, name).FirstOrDefault(x => x.GetParameters().Length == 0);

        /// <summary>Calls a picked method with the arguments, its defaults filling the rest, or with none.</summary>
        internal static void CallWith(object target, MethodInfo m, object[] args) =>
            Invoke(target, m, m.GetParameters().Length == 0 ? null : Fill(m.GetParameters(), args));

        internal static bool Fits(ParameterInfo[] ps, object[] args)
        {
            if (args.Length > ps.Length) return false;
            for (int i = 0; i < ps.Length; i++)
            {
                if (i >= args.Length) { if (!ps[i].HasDefaultValue) return false; continue; }
                if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
            }
            return true;
        }

        internal static object[] Fill(ParameterInfo[] ps, object[] args) =>
            ps.Select((p, i) => i < args.Length ? args[i] : p.DefaultValue).ToArray();

        /// <summary>Clears the world and the clock, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) g.destroyed = true;
            objects.Clear();
            endOfFrame.Clear();
            errors.Clear();
            pendingLevel = null;
            Time.time = 0;
            Time.frameCount = 0;
            Network.Reset();
            Input.EndFrame();
            Physics2D.Reset();
            GUI.Begin();
            GUI.End();
            UI.InputField.focused = null;
        }
    }
}
