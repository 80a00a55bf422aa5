// Stand-in for the part of the Unity player that runs a scene: the frame loop (Awake, Start, Update,
// coroutines, Invoke, tweens, OnGUI, OnPostRender, pending Destroys), scene loading from a registry
// that the host program fills, and the output sink where the stand-ins print what a player would
// see or hear. Also Coroutine, WaitForSeconds, Time and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static int building;
        internal static double now;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(double at, Object owner, Action action)> timers = new List<(double, Object, Action)>();
        static readonly List<(double at, Object obj)> destroys = new List<(double, Object)>();
        static string pendingScene;

        /// <summary>Where the stand-ins print what a player would see or hear.</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>The scenes that LoadScene can build, by name; filled by the host program.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Called after each frame (the host program uses it to watch for files written).</summary>
        public static Action AfterFrame;

        public static void Print(string line) { if (building == 0) Output?.Invoke(line); }

        /// <summary>Drops every object, tween and timer; saved data is read again on next use.</summary>
        public static void Reset()
        {
            foreach (var g in objects) Kill(g);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); timers.Clear(); destroys.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            PlayerPrefs.Reload();
            pendingScene = null; now = 0; building = 0;
        }

        /// <summary>Loads a scene at once: the old scene's objects go but those kept on load.</summary>
        public static void LoadScene(string name)
        {
            if (!Scenes.TryGetValue(name, out var build)) throw new ArgumentException("no scene " + name);
            foreach (var g in objects.Where(g => g.transform.parent is null && !g.keepOnLoad).ToList()) Kill(g);
            Purge();
            Print("scene: " + name);
            building++;
            try { build(); }
            finally { building--; }
            foreach (var g in objects.Where(g => g.transform.parent is null).ToList()) Awaken(g);
            // What Awake destroyed is gone before the scene's first frame.
            FlushDestroys();
        }

        static void FlushDestroys()
        {
            foreach (var d in destroys.Where(d => d.at <= now + 1e-6).ToList()) { destroys.Remove(d); Kill(d.obj); }
            Purge();
        }
        internal static void RequestScene(string name) => pendingScene = name;

        /// <summary>Runs one frame of the given length.</summary>
        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            now += dt;
            RunStarts();
            foreach (var m in Live()) if (m.started && m.isActiveAndEnabled) Call(m, "Update");
            foreach (var a in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Animator>()).ToList()) a.Advance(dt);
            foreach (var c in coroutines.ToList()) c.Tick();
            coroutines.RemoveAll(c => c.done);
            foreach (var t in timers.Where(t => t.at <= now + 1e-6).OrderBy(t => t.at).ToList())
            {
                timers.Remove(t);
                if (t.owner is null || !t.owner.destroyed) t.action();
            }
            DG.Tweening.DOTween.Update(dt);
            foreach (var m in Live()) if (m.started && m.isActiveAndEnabled) Call(m, "OnGUI");
            foreach (var cam in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToList())
                foreach (var m in cam.GetComponents<MonoBehaviour>()) if (m.isActiveAndEnabled) Call(m, "OnPostRender");
            FlushDestroys();
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
            AfterFrame?.Invoke();
        }

        /// <summary>Calls Start on each behaviour that has not had it yet; input comes after this, as in Unity.</summary>
        public static void RunStarts()
        {
            foreach (var m in Live()) if (!m.started && m.awoken && m.isActiveAndEnabled) { m.started = true; Call(m, "Start"); }
        }

        /// <summary>Runs that much game time at 60 frames a second.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds * 60); i < n; i++) Step(1f / 60f);
        }

        static List<MonoBehaviour> Live() => behaviours.Where(m => !m.destroyed).ToList();

        static void Purge()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(m => m.destroyed);
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        internal static void Awaken(GameObject g)
        {
            if (building > 0 || !g.activeInHierarchy) return;
            foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
                if (!m.awoken && !m.destroyed) { m.awoken = true; Call(m, "Awake"); }
            foreach (var child in g.transform.children.ToList()) Awaken(child.gameObject);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            destroys.Add((now + t, obj));
        }

        static void Kill(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
                foreach (var c in g.components) c.destroyed = true;
                g.transform.parentT?.children.Remove(g.transform);
            }
            else if (obj is Component c) c.go.components.Remove(c);
            obj.destroyed = true;
        }

        internal static void After(double delay, Object owner, Action action) => timers.Add((now + delay, owner, action));

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Tick();
            return c;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Looked up once per type: the frame loop asks for Update, OnGUI and the rest every frame.
        static MethodInfo Find(Type type, string name, int args)
        {
            if (!methods.TryGetValue((type, name, args), out var found)) methods[(type, name, args)] = found = Lookup(type, name, args);
            return found;
        }

        static MethodInfo Lookup(Type t, string name, int args)
        {
            for (; t != null; t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                if (m != null) return m;
            }
            return null;
        }

        static void Call(MonoBehaviour m, string name) => Find(m.GetType(), name, 0)?.Invoke(m, null);

        internal static void CallByName(MonoBehaviour m, string name, object value)
        {
            try
            {
                var method = value != null ? Find(m.GetType(), name, 1) ?? Find(m.GetType(), name, 0) : Find(m.GetType(), name, 0);
                method?.Invoke(m, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static bool PathMatches(GameObject g, string path)
        {
            bool rooted = path.StartsWith("/");
            var parts = path.Trim('/').Split('/');
            var t = g.transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parentT)
                if (t is null || t.go.name != parts[i]) return false;
            return !rooted || t is null;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        double resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal void Tick()
        {
            if (done) return;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
            if (Host.now + 1e-6 < resumeAt) return;
            if (!routine.MoveNext()) done = true;
            else if (routine.Current is WaitForSeconds w) resumeAt = Host.now + w.seconds;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the named scene at the end of the frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);
    }
}
