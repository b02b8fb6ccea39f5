// The start: does the engine's part and nothing more. It starts with MAIN, creates the roots of each
// scene that the game loads (SceneRoots), runs the frame loop for some seconds and prints the log,
// the scenes loaded and what the game holds at the end.
//   dotnet run --project example -- [seconds] [save folder]
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3f;
        string saveFolder = args.Length > 1 ? args[1] : "save";

        EngineHost.Reset("MAIN", saveFolder);
        SceneRoots.Start();
        EngineHost.Run(seconds);

        GameManager game = GameManager.Instance;
        Console.WriteLine("GameManager: level " + game.selectedLevel + ", highest " + game.maxLevelAchieved +
            ", sound " + game.soundEnabled + ", music " + game.musicEnabled + ", store initialised " + game.storeInitialized +
            ", level panel built " + (game.gLevelPanel != null) + ", menu music playing " +
            (game.menuBackMusic != null && game.menuBackMusic.GetComponent<AudioSource>().isPlaying));
        Console.WriteLine("Scenes loaded: " + string.Join(" -> ", EngineHost.ScenesLoaded));
        Console.WriteLine("Errors logged: " + EngineHost.Errors.Count);
        return EngineHost.Errors.Count == 0 ? 0 : 1;
    }
}
