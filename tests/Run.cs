using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Run
{
    public const string Menu = "wait 7\n";
    public static string Prefs;

    // Runs the host on the commands as a new launch: every static of the engine, the plug-ins and the game
    // starts afresh (the collections new and empty, the rest at its default; the time scale 1), with a new PlayerPrefs file unless Prefs names one.
    public static string Host(string commands)
    {
        foreach (Type type in new[] { typeof(Engine), typeof(GameSystem) }.SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.Name.StartsWith("<") && !t.ContainsGenericParameters))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                field.SetValue(null, field.FieldType.Namespace?.StartsWith("System") == true && field.FieldType.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(field.FieldType) : null);
        }
        Time.timeScale = 1;
        Environment.SetEnvironmentVariable("PLAYERPREFS", Prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { Program.Run(new StringReader(commands)); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static T Find<T>(string path) => Engine.Find(path).GetComponent<T>();
}
