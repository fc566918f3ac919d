// Runs the player on a script in a fresh engine, with its own PlayerPrefs file, and reads the log.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>Starts over (keeping saved prefs when keepPrefs) and plays the script from firstScene.</summary>
    public static string[] Run(string script, string firstScene = "Logo", bool keepPrefs = false)
    {
        if (!keepPrefs) NewPrefs();
        Engine.Reset();
        Player.Run(script.Split('\n'), firstScene);
        return Engine.log.ToArray();
    }

    public static void NewPrefs()
    {
        var file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
    }

    public static bool Has(this string[] log, string text) => log.Any(l => l.Contains(text));
    public static int Count(this string[] log, string text) => log.Count(l => l.Contains(text));
    public static int Index(this string[] log, string text) => Array.FindIndex(log, l => l.Contains(text));
    public static T Find<T>(string name) where T : Component => GameObject.Find(name)?.GetComponent<T>();
}
