// Stand-in for the game engine's player loop: life cycle, scenes, frames, coroutines, time, input, settings and web requests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> Objects = new List<GameObject>();
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static HashSet<KeyCode> Held = new HashSet<KeyCode>(), Down = new HashSet<KeyCode>();
        public static bool Quit;
        internal static bool Building;
        internal static string Pending;
        internal static List<Object> Doomed = new List<Object>();
        static List<(MonoBehaviour owner, IEnumerator routine)> Routines = new List<(MonoBehaviour, IEnumerator)>();

        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message);
            }
        }

        public static void Call(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) Guard(() => m.Invoke(target, args));
        }

        public static IEnumerable<Type> Own(Type type)
        {
            for (; type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType) yield return type;
        }

        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            GameObject go = Objects.FirstOrDefault(o => o.name == names[0]);
            foreach (string child in names.Skip(1)) go = go?.transform.FindChild(child)?.gameObject;
            return go;
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (Building || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Sleep(MonoBehaviour mb)
        {
            if (!mb.live) return;
            mb.live = false;
            Call(mb, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Wake(mb);
            foreach (Transform child in go.transform) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Sleep(mb);
            foreach (Transform child in go.transform) Deactivate(child.gameObject);
        }

        static void Kill(GameObject go)
        {
            Deactivate(go);
            go.transform.parent?.children.Remove(go.transform);
            Mark(go);
        }

        static void Mark(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            foreach (Transform child in go.transform) Mark(child.gameObject);
        }

        static void Flush()
        {
            while (Doomed.Count > 0)
            {
                Object[] doomed = Doomed.ToArray();
                Doomed.Clear();
                foreach (Object o in doomed.Where(o => !o.destroyed))
                {
                    if (o is GameObject go) Kill(go);
                    else if (o is Component c)
                    {
                        if (c is MonoBehaviour mb) Sleep(mb);
                        c.gameObject.components.Remove(c);
                        c.destroyed = true;
                    }
                }
            }
            Objects.RemoveAll(o => o.destroyed);
        }

        public static void Load(string scene)
        {
            foreach (GameObject go in Objects.Where(o => o.transform.parent is null && !o.kept).ToArray()) Kill(go);
            Objects.RemoveAll(o => o.destroyed);
            Building = true;
            Scenes[scene]();
            Building = false;
            foreach (GameObject go in Objects.ToArray().Where(o => o.activeInHierarchy))
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Wake(mb);
            Console.WriteLine("[Scene] " + scene);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (Step(routine)) Routines.Add((owner, routine));
        }

        static bool Step(IEnumerator routine)
        {
            bool more = false;
            Guard(() => more = routine.MoveNext());
            return more;
        }

        static List<MonoBehaviour> Live() => Objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(mb => mb.live).ToList();

        public static void Frame()
        {
            Time.Tick();
            foreach (MonoBehaviour mb in Live().Where(mb => !mb.started))
            {
                if (!mb.live) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in Live().Where(mb => mb.started))
                if (mb.live) Call(mb, "Update");
            foreach (var r in Routines.ToArray())
                if (!r.owner.live || (!(r.routine.Current is WWW www) || www.isDone) && !Step(r.routine)) Routines.Remove(r);
            Flush();
            if (Pending != null)
            {
                string scene = Pending;
                Pending = null;
                Load(scene);
            }
            Down.Clear();
        }
    }

    // Runs delayed callbacks from a kept object, for the timer and fader plug-ins.
    internal class Delays : MonoBehaviour
    {
        static Delays runner;
        static List<(float due, bool unscaled, Delegate callback)> waiting = new List<(float, bool, Delegate)>();

        public static void Add(float delay, bool unscaled, Delegate callback)
        {
            if (runner == null)
            {
                runner = new GameObject("Delays").AddComponent<Delays>();
                DontDestroyOnLoad(runner);
            }
            waiting.Add(((unscaled ? Time.unscaledTime : Time.time) + delay, unscaled, callback));
        }

        void Update()
        {
            foreach (var d in waiting.ToArray())
            {
                if ((d.unscaled ? Time.unscaledTime : Time.time) < d.due) continue;
                waiting.Remove(d);
                if (!(d.callback.Target is Object o) || o != null) Engine.Guard(() => d.callback.DynamicInvoke());
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f, deltaTime, time, unscaledDeltaTime, unscaledTime;

        internal static void Tick()
        {
            // Every frame counts as exactly 1/30 s, while Unity measures the real time each frame
            // took.
            unscaledDeltaTime = 1f / 30f;
            unscaledTime += unscaledDeltaTime;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode { W, A, S, D, G, Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.Down.Contains(key);
    }

    public enum RuntimePlatform { Android, WindowsEditor }

    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        /// <summary>
        /// Always Android here, whatever the host; Unity reports the platform it actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English;
        /// <summary>
        /// Only logs; Unity hands the address to the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[URL] " + url);
        public static void LoadLevel(string scene) => Engine.Pending = scene;

        public static void Quit()
        {
            Console.WriteLine("[Quit]");
            Engine.Quit = true;
        }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.json";
        static Dictionary<string, string> Values => values = values ?? (System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
            : new Dictionary<string, string>());

        static void Set(string key, string value)
        {
            Values[key] = value;
            // The whole file is rewritten on each set, whereas Unity writes preferences to disk on
            // quit or on PlayerPrefs.Save.
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
        }

        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
    }

    public class WWW
    {
        public string text = "", error;
        public bool isDone = true;

        public WWW(string url)
        {
            string root = Environment.GetEnvironmentVariable("WWW_ROOT");
            Uri uri = new Uri(url);
            string file = root == null ? null : Path.Combine(root, uri.AbsolutePath.TrimStart('/'));
            // The page is read at once from a file under WWW_ROOT, so isDone starts true; Unity's
            // WWW fetches over the network and finishes later.
            if (file != null && File.Exists(file)) text = File.ReadAllText(file);
            else error = "Could not resolve host: " + uri.Host;
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
