using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Soomla.Store;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Boots the game for the tests as the example does: from MAIN, through the example's scene roots.
static class Host
{
    // Saved data of this run's tests; the previous run's is removed.
    static readonly string SaveRoot = Clean(Path.Combine(Path.GetTempPath(), "game-tests"));

    static string Clean(string folder)
    {
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
        return folder;
    }

    public static string SaveFolder { get; private set; }

    // A fresh start on empty saved data; launched: "launch" saved as 0, so MAIN takes the title path.
    // Runs until GameManager has read the saved data again (2 s after its start).
    public static GameManager Boot(bool launched = true, Action<string> beforeBoot = null, float seconds = 2.1f)
    {
        SaveFolder = Path.Combine(SaveRoot, Guid.NewGuid().ToString("N"));
        Restart(() =>
        {
            if (launched) PlayerPrefs.SetInt("launch", 0);
            beforeBoot?.Invoke(SaveFolder);
        }, seconds);
        return GameManager.Instance;
    }

    // The game started again on the same saved data.
    public static void Restart(Action beforeBoot = null, float seconds = 2.1f)
    {
        foreach (FieldInfo f in typeof(StoreEvents).GetFields()) f.SetValue(null, null);
        EngineHost.Reset("MAIN", SaveFolder);
        beforeBoot?.Invoke();
        SceneRoots.Start();
        EngineHost.Run(seconds);
    }

    public static T Find<T>(string name) where T : Component =>
        UnityEngine.Object.FindSceneObjectsOfType(typeof(T)).Cast<T>().FirstOrDefault(c => c.name.StartsWith(name));

    public static void NoErrors() => Xunit.Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));

    public static bool Logged(string text) => EngineHost.Log.Any(line => line.Contains(text));

    public static int CountLogged(string text) => EngineHost.Log.Count(line => line.Contains(text));

    // Runs frames one by one and gives what the probe read after each.
    public static List<T> Watch<T>(float seconds, Func<T> probe)
    {
        var seen = new List<T>();
        for (float t = 0; t < seconds; t += 0.02f)
        {
            EngineHost.Run(0.02f);
            seen.Add(probe());
        }
        return seen;
    }
}
