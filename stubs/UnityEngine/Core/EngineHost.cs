// Stand-in for the Unity player loop: the world's objects, script messages, invokes, deferred
// destroys and scene loads, driven frame by frame by the host program (example/ or tests).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the world's objects, scripts, posted actions, timed invokes and pending destroys in
    /// static lists, and steps them one frame per Frame call. A frame advances Time, runs posted
    /// actions, starts pending scripts and simulates 2D physics. It then calls FixedUpdate and
    /// Update, any due invokes, and LateUpdate on started live scripts. Last come a pending scene
    /// load, the deferred destroys and a second start pass. Script messages are found by name
    /// through reflection, cached per type and name, and their exceptions are printed and counted
    /// rather than passed on. Reset empties every list and calls the parameterless static
    /// ResetState of any other type in the assembly that has one.
    /// </summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly List<Object> toDestroy = new List<Object>();
        class InvokeEntry { public MonoBehaviour target; public string method; public float at, rate; }
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int loading;

        public static int ExceptionCount { get; private set; }
        public static bool QuitRequested { get; private set; }
        public static void Quit() { QuitRequested = true; }

        public static void ReportException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            ExceptionCount++;
            Console.WriteLine("Exception: " + e);
        }

        /// <summary>Runs the action on the main thread at the start of the next frame.</summary>
        public static void Post(Action a) { posted.Enqueue(a); }

        internal static void Register(GameObject go) { Objects.Add(go); }
        internal static void RegisterScript(MonoBehaviour mb) { scripts.Add(mb); }

        static MethodInfo Find(Type t, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
                for (Type bt = t; bt != null && m == null; bt = bt.BaseType)
                    m = bt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                        .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methods[(t, name)] = m;
                return m;
            }
        }

        /// <summary>Calls a script's message by name; an exception is printed and counted.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return false;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (Exception e) { ReportException(e); }
            return true;
        }

        internal static void AwakeComponent(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Call(mb, "Awake", null);
            if (mb.enabledField && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        /// <summary>Awake/OnEnable for the scripts of an object that has become active, and its children.</summary>
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToList())
            {
                if (c is MonoBehaviour mb && mb.awoken) { if (mb.enabledField && !mb.destroyed) Call(mb, "OnEnable", null); }
                else AwakeComponent(c);
            }
            foreach (Transform child in go.transform) if (child.gameObject.activeSelf) Awaken(child.gameObject);
        }

        internal static void Disable(GameObject go)
        {
            foreach (Transform child in go.transform) if (child.gameObject.activeSelf) Disable(child.gameObject);
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken && mb.enabledField && !mb.destroyed) Call(mb, "OnDisable", null);
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float rate)
        { invokes.Add(new InvokeEntry { target = mb, method = method, at = Time.time + delay, rate = rate }); }

        internal static void ScheduleDestroy(Object o) { toDestroy.Add(o); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Disable(go);
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) if (mb.awoken) Call(mb, "OnDestroy", null);
                foreach (var c in go.components) c.destroyed = true;
                go.transform.DetachFromParent();
                go.destroyed = true;
                Objects.Remove(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabledField && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
                    Call(mb, "OnDestroy", null);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabledField && mb.gameObject.activeInHierarchy; }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            Time.Advance();
            while (posted.TryDequeue(out Action a))
            {
                try { a(); } catch (Exception e) { ReportException(e); }
            }
            scripts.RemoveAll(s => s.destroyed);
            var now = scripts.ToList();
            StartPending();
            // Physics steps here before FixedUpdate, and exactly once per frame. Unity instead
            // calls FixedUpdate before its physics step, at its own fixed timestep, zero or more
            // times a frame.
            Physics2D.Simulate(Time.deltaTime);
            foreach (var mb in now) if (mb.started && Live(mb)) Call(mb, "FixedUpdate", null);
            foreach (var mb in now) if (mb.started && Live(mb)) Call(mb, "Update", null);
            foreach (var inv in invokes.Where(i => i.at <= Time.time + 1e-4f).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (inv.rate < 0) invokes.Remove(inv); else inv.at += inv.rate > 0 ? inv.rate : Time.deltaTime;
                if (!Call(inv.target, inv.method, null))
                    Console.WriteLine("Invoke: " + inv.target.GetType().Name + " has no method " + inv.method);
            }
            foreach (var mb in now) if (mb.started && Live(mb)) Call(mb, "LateUpdate", null);
            // A load comes first, so what a new scene's Awake destroys is gone before its Start.
            SceneManager.DoPendingLoad();
            foreach (var o in toDestroy.ToList())
            {
                toDestroy.Remove(o);
                if (!o.destroyed) DestroyNow(o);
            }
            StartPending(); // a loaded scene's scripts start before the host's input comes
        }

        // Scripts switched on or made during a Start get theirs in the same pass.
        static void StartPending()
        {
            for (List<MonoBehaviour> todo; (todo = scripts.Where(s => !s.started && s.awoken && Live(s)).ToList()).Count > 0;)
                foreach (var mb in todo) if (!mb.started && Live(mb)) { mb.started = true; Call(mb, "Start", null); }
        }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>Adds one scene builder; scenes get build indices in the order they are added.</summary>
        public static void RegisterScene(string name, Action build) { SceneManager.Register(name, build); }

        /// <summary>Runs a scene builder as Unity loads a scene: Awake/OnEnable once all is built.</summary>
        internal static void BuildScene(Action build)
        {
            int before = Objects.Count;
            loading++;
            try { build(); }
            catch (Exception e) { ReportException(e); }
            finally { loading--; }
            foreach (var go in Objects.Skip(before).ToList())
                if (go.transform.parent == null) Awaken(go);
        }

        internal static void UnloadScene()
        {
            foreach (var go in Objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
            invokes.RemoveAll(i => i.target.destroyed);
        }

        public static List<GameObject> AllObjects() { return Objects.ToList(); }

        /// <summary>Clears the whole world (tests). Stand-ins with static state reset theirs too.</summary>
        public static void Reset()
        {
            foreach (var go in Objects.ToList()) DestroyNow(go);
            Objects.Clear(); scripts.Clear(); invokes.Clear(); toDestroy.Clear();
            while (posted.TryDequeue(out _)) { }
            ExceptionCount = 0; QuitRequested = false;
            Time.ResetState();
            SceneManager.ResetState();
            foreach (var t in typeof(EngineHost).Assembly.GetTypes())
                if (t != typeof(EngineHost) && t != typeof(Time) && t != typeof(SceneManager))
                    t.GetMethod("ResetState", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null)?.Invoke(null, null);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s, unlike Unity, where deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance() { frameCount++; time = frameCount / 60f; }
        internal static void ResetState() { frameCount = 0; time = 0; }
    }

    /// <summary>Stand-in for an animation clip's events: calls a method on its object's scripts at the event time.</summary>
    public class Animation : MonoBehaviour
    {
        public float EventTime;
        public string EventMethod;
        float t;
        bool fired;

        void Update()
        {
            t += Time.deltaTime;
            if (fired || t < EventTime) return;
            fired = true;
            gameObject.SendMessage(EventMethod);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists in this stub; Unity also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int active = -1, pending = -1;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void Register(string name, Action build) { scenes.RemoveAll(s => s.name == name); scenes.Add((name, build)); }

        public static Scene GetActiveScene()
        {
            return active < 0 ? new Scene { name = "", buildIndex = -1 } : new Scene { name = scenes[active].name, buildIndex = active };
        }
        public static void LoadScene(string sceneName)
        {
            int i = scenes.FindIndex(s => s.name == sceneName);
            if (i < 0) { Debug.LogError("LoadScene: no scene named " + sceneName); return; }
            pending = i;
        }
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count) { Debug.LogError("LoadScene: no scene with build index " + sceneBuildIndex); return; }
            pending = sceneBuildIndex;
        }

        /// <summary>Loads a scene now (the host's first load).</summary>
        public static void LoadNow(string sceneName) { LoadScene(sceneName); DoPendingLoad(); }

        internal static void DoPendingLoad()
        {
            if (pending < 0) return;
            int i = pending; pending = -1;
            EngineHost.UnloadScene();
            active = i;
            EngineHost.BuildScene(scenes[i].build);
            Scene s = GetActiveScene();
            if (sceneLoaded != null)
                foreach (Action<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
                {
                    try { h(s, LoadSceneMode.Single); } catch (Exception e) { EngineHost.ReportException(e); }
                }
        }

        internal static void ResetState() { active = -1; pending = -1; sceneLoaded = null; }
    }
}
