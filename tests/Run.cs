using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Run
{
    public const string Menu = "wait 7\n", Single = Menu + "send Menu OnPlaySingleplayer\nwait 3\n";
    static Dictionary<FieldInfo, object> initial;

    // Runs the host on the commands as a new launch: every static of the engine, the plug-ins and the game
    // starts afresh (at its value before the first run, collections new and empty), with the PlayerPrefs
    // file prefs (a new one when null) and an update server that holds version (none when null).
    public static string Host(string commands, string version = "1.0", string lang = "en_US.UTF-8", string prefs = null)
    {
        initial = initial ?? new[] { typeof(Engine), typeof(GameSystem) }.SelectMany(t => t.Assembly.GetTypes())
            .Where(t => !t.Name.StartsWith("<") && !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
        foreach (var (field, value) in initial)
            field.SetValue(null, value == null || value is string || value.GetType().IsValueType ? value : Activator.CreateInstance(value.GetType()));
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs ?? NewPrefs());
        string server = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(server, "SlenderVersion.txt"), version);
        Environment.SetEnvironmentVariable("WWW_ROOT", version == null ? null : server);
        Environment.SetEnvironmentVariable("LANG", lang);
        return Capture(() => Program.Run(new StringReader(commands)));
    }

    // Runs more commands in the same launch.
    public static string More(string commands) => Capture(() => Program.Commands(new StringReader(commands)));

    static string Capture(Action run)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { run(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static string NewPrefs() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    public static T Find<T>(string path) => Engine.Find(path).GetComponent<T>();
    public static string At(string path) => Engine.Find(path).transform.position.ToString();
}
