// The engine's part for the scenes: scenes are not written, so when the game loads one its roots are
// created here, as the engine would, with just the components and values that the game's code reads.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class SceneRoots
{
    // MAIN's canvas, the one created last.
    public static GameObject MainCanvas { get; private set; }

    // Creates the roots of MAIN, the first scene, and from then on those of each scene that loads.
    public static void Start()
    {
        SceneManager.sceneLoaded += (scene, mode) => Create(scene.name);
        Create("MAIN");
    }

    static void Create(string scene)
    {
        switch (scene)
        {
            case "MAIN": MainCanvas = MainScene(); break;
            case "MONSTERLOADERSCENE": MonsterLoaderScene(); break;
            case "PLAYSCENE": PlayScene(); break;
            case "LEVELSELECTSCENE": LevelSelectScene(); break;
            case "SHOPPINGSCENE": ShoppingScene(); break;
            case "SETTINGSSCENE": SettingsScene(); break;
        }
    }

    public static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    public static T Child<T>(GameObject parent, string name) where T : Component => Child(parent, name).AddComponent<T>();

    // A canvas holding LoadOnClick and SoundHandler, with the objects that their fields and lookups
    // need, and the levels panel, whose handlers reach LoadOnClick through the canvas.
    static GameObject MainScene()
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        LoadOnClick menu = canvas.AddComponent<LoadOnClick>();
        menu.fLogin = Child(canvas, "FacebookLogin");
        menu.dillyDallyTitle = Child(canvas, "Title");
        menu.pupilOne = Child(canvas, "PupilOne");
        menu.pupilTwo = Child(canvas, "PupilTwo");
        menu.playTriangle = Child(canvas, "PlayTriangle");
        AddSoundHandler(canvas);
        LevelsPanelManager levels = Child<LevelsPanelManager>(canvas, "LevelsPanel");
        levels.input = Child<InputField>(levels.gameObject, "Input");
        return canvas;
    }

    // SoundHandler with its sound and music buttons.
    static void AddSoundHandler(GameObject canvas)
    {
        SoundHandler sound = canvas.AddComponent<SoundHandler>();
        sound.soundButton = Toggle(canvas, "SoundButton");
        sound.musicButton = Toggle(canvas, "MusicButton");
    }

    // A button whose "DisableImage" child covers it while its channel is off.
    static Button Toggle(GameObject parent, string name)
    {
        Button button = Child<Button>(parent, name);
        Child(button.gameObject, "DisableImage");
        return button;
    }

    static void MonsterLoaderScene()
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

    // The level's parent, which LevelManager fills from the level prefabs, and the main camera.
    static void PlayScene()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        var root = new GameObject("LevelScene") { tag = "LevelParent" };
        MonoSoundPlayer sound = root.AddComponent<MonoSoundPlayer>();
        LevelManager level = root.AddComponent<LevelManager>();
        level.levelScene = root;
        level.soundPlayer = sound;
    }

    static void LevelSelectScene()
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

    // The shop's canvas and the economy, which gives the first-launch reward.
    static void ShoppingScene()
    {
        var canvas = new GameObject("ShopCanvas");
        canvas.AddComponent<Canvas>();
        Child<PurchasePanelManager>(canvas, "ShopPanel");
        new GameObject("Economy").AddComponent<EconomyModel>();
    }

    static void SettingsScene()
    {
        var canvas = new GameObject("SettingsCanvas");
        canvas.AddComponent<Canvas>();
        AddSoundHandler(canvas);
        canvas.AddComponent<SocialShare>();
        canvas.AddComponent<CallAppiraterU>();
    }
}
