using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Plays the engine's part for the tests: boots the game from MAIN as the example does, and creates
// the roots of each scene that the game loads, with just what the code reads.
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
    public static GameObject MainCanvas { get; private set; }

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
        SceneManager.sceneLoaded += (scene, mode) => CreateRoots(scene.name);
        beforeBoot?.Invoke();
        MainCanvas = MainScene.Create();
        EngineHost.Run(seconds);
    }

    static void CreateRoots(string scene)
    {
        switch (scene)
        {
            case "MAIN": MainCanvas = MainScene.Create(); break;
            case "PLAYSCENE": PlayScene(); break;
            case "MONSTERLOADERSCENE": MonsterLoaderScene(); break;
            case "LEVELSELECTSCENE": LevelSelectScene(); break;
            case "SHOPPINGSCENE": ShoppingScene(); break;
            case "SETTINGSSCENE": SettingsScene(); break;
        }
    }

    public static GameObject Child(GameObject parent, string name) => MainScene.Child(parent, name);

    public static T Child<T>(GameObject parent, string name) where T : Component => Child(parent, name).AddComponent<T>();

    public static T Find<T>(string name) where T : Component =>
        UnityEngine.Object.FindSceneObjectsOfType(typeof(T)).Cast<T>().FirstOrDefault(c => c.name.StartsWith(name));

    public static void PlayScene()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        var root = new GameObject("LevelScene") { tag = "LevelParent" };
        MonoSoundPlayer sound = root.AddComponent<MonoSoundPlayer>();
        LevelManager level = root.AddComponent<LevelManager>();
        level.levelScene = root;
        level.soundPlayer = sound;
    }

    public static void MonsterLoaderScene()
    {
        var root = new GameObject("MonsterLoader");
        MonsterLoader loader = root.AddComponent<MonsterLoader>();
        foreach (string name in new[] { "leftMonster", "rightMonster", "creatorBody", "bubbleSet1", "bubbleSet2", "rightLight",
                     "leftLight", "halfBubble", "leftBubbleMonster", "rightBubbleMonster", "text3" })
            typeof(MonsterLoader).GetField(name).SetValue(loader, Child(root, name));
        loader.leftMonsterImage = loader.leftMonster.AddComponent<Image>();
        loader.rightMonsterImage = loader.rightMonster.AddComponent<Image>();
        loader.leftBubbleMonsterImage = loader.leftBubbleMonster.AddComponent<Image>();
        loader.rightBubbleMonsterImage = loader.rightBubbleMonster.AddComponent<Image>();
        loader.text1 = Child<Text>(root, "text1");
        loader.text2 = Child<Text>(root, "text2");
        loader.text3.AddComponent<Text>();
    }

    public static void LevelSelectScene()
    {
        var root = new GameObject("LevelSelectionPanel") { tag = "LevelSelectionPanel" };
        LevelSelectionGrid grid = root.AddComponent<LevelSelectionGrid>();
        grid.soundPlayer = root.AddComponent<MonoSoundPlayer>();
        grid.levelButtonsArr = Enumerable.Range(1, 20).Select(i =>
        {
            GameObject button = Child(root, "LevelButton" + i);
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            Child<Text>(button, "Label");
            foreach (string star in new[] { "star1", "star2", "star3" }) Child<Image>(button, star);
            Child(button, "lock");
            return button;
        }).ToArray();
        grid.levelPageSprites = Enumerable.Range(1, 5).Select(i => Child<Image>(root, "Page" + i).gameObject).ToArray();
        grid.worldNames = Enumerable.Range(1, 4).Select(i => Child(root, "WorldName" + i)).ToArray();
        grid.particlesSystems = Enumerable.Range(1, 4).Select(i => Child<ParticleSystem>(root, "Particles" + i)).ToArray();
        foreach (string name in new[] { "finger1", "finger2", "tap1", "tap2", "smallLevelLock", "largeLevelLock", "group1Levels",
                     "group2Levels", "smallLockButton", "largeLockButton", "starsAchieved", "moreLevelsText", "prevPageInd",
                     "nextPageInd", "swirl", "achievementPanel", "levelSelectPanel" })
            typeof(LevelSelectionGrid).GetField(name).SetValue(grid, Child(root, name));
        grid.smallLevelLockStarValue = Child<Text>(grid.smallLevelLock, "Stars");
        grid.largeLevelLockStarValue = Child<Text>(grid.largeLevelLock, "Stars");
        grid.worldStars = Child<Text>(root, "WorldStars");
        grid.achievementText = Child<Text>(grid.achievementPanel, "Text");
        grid.backgroundPanel = Child<Image>(root, "Background").gameObject;
        grid.backImages = Enumerable.Range(1, 5).Select(i => new Sprite { name = "world" + i }).ToArray();
    }

    public static void ShoppingScene()
    {
        var canvas = new GameObject("ShopCanvas");
        canvas.AddComponent<Canvas>();
        Child<PurchasePanelManager>(canvas, "ShopPanel");
        new GameObject("Economy").AddComponent<EconomyModel>();
    }

    public static void SettingsScene()
    {
        var canvas = new GameObject("SettingsCanvas");
        canvas.AddComponent<Canvas>();
        SoundHandler sound = canvas.AddComponent<SoundHandler>();
        sound.soundButton = Child<Button>(canvas, "SoundButton");
        sound.musicButton = Child<Button>(canvas, "MusicButton");
        Child(sound.soundButton.gameObject, "DisableImage");
        Child(sound.musicButton.gameObject, "DisableImage");
        canvas.AddComponent<SocialShare>();
        canvas.AddComponent<CallAppiraterU>();
    }

    public static void NoErrors() => Xunit.Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));

    public static bool Logged(string text) => EngineHost.Log.Any(line => line.Contains(text));

    public static int CountLogged(string text) => EngineHost.Log.Count(line => line.Contains(text));
}
