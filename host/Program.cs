// The example host: does the engine's part, loads the scenes, runs frames and passes on the player's input.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main() => Run(Console.In);

    public static void Run(TextReader input)
    {
        // Invariant culture makes float.Parse in wait and key, and the numbers show prints, use a
        // dot whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        GameObject manager = new GameObject("GPGMultiplayerManager");
        manager.AddComponent<GPGMultiplayerManager>();
        // Kept across scene loads, so the one manager object stays present while the commands
        // switch scenes.
        UnityEngine.Object.DontDestroyOnLoad(manager);
        Engine.Load("Logo");
        Commands(input);
    }

    public static void Commands(TextReader input)
    {
        string line;
        while (!Engine.Quit && (line = input.ReadLine()) != null)
        {
            // At most three words, the third keeping the rest of the line: 'key Space 0.5' gives
            // key, Space, 0.5, and 'send Chat TestChat' gives send, Chat, TestChat; blank lines
            // and lines starting with # are skipped.
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (words.Length > 0 && !words[0].StartsWith("#")) Engine.Guard(() => Command(words));
        }
    }

    static void Command(string[] words)
    {
        string rest = words.Length > 2 ? words[2] : "";
        switch (words[0])
        {
            case "wait":
                Frames(float.Parse(words[1]));
                break;
            case "key":
                // The key counts as held for the given seconds, or for one frame when no time is
                // given, and is then released; it goes into Down only once, before the first of
                // those frames.
                KeyCode key = Enum.Parse<KeyCode>(words[1]);
                Engine.Held.Add(key);
                Engine.Down.Add(key);
                if (words.Length > 2) Frames(float.Parse(rest));
                else Engine.Frame();
                Engine.Held.Remove(key);
                break;
            case "send":
                string[] call = rest.Split(' ', 2);
                Send(Find(words[1]), call[0], call.Length > 1 ? call[1] : "");
                break;
            case "touch":
                Collider other = Find(rest).GetComponent<Collider>();
                // Every MonoBehaviour on the first object gets OnTriggerEnter with the second
                // object's collider.
                foreach (MonoBehaviour mb in Find(words[1]).GetComponents<MonoBehaviour>()) Engine.Call(mb, "OnTriggerEnter", other);
                break;
            case "show":
                // With a path it prints that object and its whole subtree; without one it prints
                // each root object alone, from a snapshot taken before printing.
                if (words.Length > 1) Show(Find(words[1]), "", true);
                else foreach (GameObject go in Engine.Objects.Where(o => o.transform.parent == null).ToArray()) Show(go, "", false);
                break;
            default:
                Console.WriteLine("[Host] unknown command " + words[0]);
                break;
        }
    }

    static void Frames(float seconds)
    {
        // Thirty frames a second, rounded: 0.5 runs 15 frames and 0.01 runs none, and the loop
        // stops early once Engine.Quit is set.
        for (int i = 0; i < Math.Round(seconds * 30) && !Engine.Quit; i++) Engine.Frame();
    }

    static GameObject Find(string path) => Engine.Find(path) ?? throw new ArgumentException("no object " + path);

    // Calls the method on each component that has it; the last string parameter takes the rest of the line.
    static void Send(GameObject target, string method, string text)
    {
        int count = text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Length;
        bool sent = false;
        foreach (Component c in target.GetComponents<Component>())
        {
            // A method matches with exactly as many parameters as words, or with fewer when its
            // last parameter is a string that takes the leftover words: text 'p2 hi there' (3
            // words) fits f(string id, string msg), giving 'p2' and 'hi there'.
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == method &&
                (x.GetParameters().Length == count || x.GetParameters().Length is int n && n > 0 && n < count && x.GetParameters()[n - 1].ParameterType == typeof(string)));
            if (m == null) continue;
            ParameterInfo[] parameters = m.GetParameters();
            string[] args = text.Split(' ', Math.Max(1, parameters.Length), StringSplitOptions.RemoveEmptyEntries);
            object[] values = parameters.Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            // Only the first matching method on a component runs, but every component that has one
            // is invoked.
            Engine.Guard(() => m.Invoke(c, values));
            sent = true;
        }
        if (!sent) Console.WriteLine("[Host] no method " + method + " with " + count + " arguments on " + target.name);
    }

    /// <summary>
    /// GameObject and Transform parameters take an object path; anything else goes through
    /// ChangeType, so 'true' gives a bool and '2.5' a float.
    /// </summary>
    static object Convert(string text, Type type)
    {
        if (type == typeof(GameObject)) return Find(text);
        if (type == typeof(Transform)) return Find(text).transform;
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Show(GameObject go, string indent, bool children)
    {
        // For each component but the Transform, lists the public instance fields and indexer-free
        // properties declared on each type Engine.Own gives for its type.
        var parts = go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name + "{" + string.Join(", ",
            Engine.Own(c.GetType()).SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Select(f => (f.Name, value: f.GetValue(c)))
                .Concat(t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(p => p.GetIndexParameters().Length == 0).Select(p => (p.Name, value: p.GetValue(c)))))
            .Select(f => f.Name + "=" + Describe(f.value))) + "}");
        Console.WriteLine(indent + go.name + " active=" + go.activeSelf + " tag=" + go.tag + " " + go.transform.position + " " + string.Join(" ", parts));
        if (children) foreach (Transform child in go.transform) Show(child.gameObject, indent + "  ", true);
    }

    /// <summary>
    /// Unity objects print by name, or null when they compare equal to null; collections print
    /// their count, as [4]; anything else prints its ToString, or null.
    /// </summary>
    static string Describe(object value) => value is UnityEngine.Object o ? (o == null ? "null" : o.name)
        : value is ICollection list ? "[" + list.Count + "]" : value?.ToString() ?? "null";
}
