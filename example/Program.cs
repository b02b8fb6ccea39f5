// The start: does the engine's part for the game's first scene (MAIN) and nothing more. It creates
// the scene's root, runs the frame loop for some seconds and prints the log and the scenes loaded.
//   dotnet run --project example -- [seconds] [save folder]
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class MainScene
{
    // The MAIN scene's root: a canvas holding LoadOnClick and SoundHandler, with the objects that
    // their fields and lookups need.
    public static GameObject Create()
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        LoadOnClick menu = canvas.AddComponent<LoadOnClick>();
        menu.fLogin = Child(canvas, "FacebookLogin");
        menu.dillyDallyTitle = Child(canvas, "Title");
        menu.pupilOne = Child(canvas, "PupilOne");
        menu.pupilTwo = Child(canvas, "PupilTwo");
        menu.playTriangle = Child(canvas, "PlayTriangle");
        SoundHandler sound = canvas.AddComponent<SoundHandler>();
        sound.soundButton = Toggle(canvas, "SoundButton");
        sound.musicButton = Toggle(canvas, "MusicButton");
        return canvas;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    // A button whose "DisableImage" child covers it while its channel is off.
    static Button Toggle(GameObject parent, string name)
    {
        GameObject button = Child(parent, name);
        Child(button, "DisableImage");
        return button.AddComponent<Button>();
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3f;
        string saveFolder = args.Length > 1 ? args[1] : "save";

        EngineHost.Reset("MAIN", saveFolder);
        MainScene.Create();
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
