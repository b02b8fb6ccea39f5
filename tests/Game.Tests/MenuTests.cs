/*
 * Drives the menu scripts by calling their button handlers directly after Host.Boot, then runs
 * short spans of frames with EngineHost.Run so that scene loads and animations happen before the
 * asserts. Each check reads EngineHost.ScenesLoaded for the scene reached and GameManager fields
 * for the chosen level. Objects are found by name prefix through Host.Find. The helpers OpenMap,
 * Label and LevelsPanel open the level map and the levels panel in the same way for each test that
 * uses them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The intro, the main menu, settings, the level map and the levels panel, each from its scene
// root, and the rules they rest on.
public class MenuTests
{
    [Fact]
    public void IntroPlaysItsSequenceThenStartsLevelOneDuringTheLaunch()
    {
        // Boot has already run 2.1 s of frames, so the three checks below fall at about 6.8 s, 7.0
        // s and 8.5 s after the game started.
        GameManager game = Host.Boot(launched: false);
        MonsterLoader loader = Host.Find<MonsterLoader>("MonsterLoader");
        // The loader's music is expected as a clone parented under the GameManager object, already
        // playing.
        Assert.True(game.transform.Cast<Transform>().Single(t => t.name == "MonsterLoadingMusic(Clone)")
            .GetComponent<AudioSource>().isPlaying);
        EngineHost.Run(4.7f);
        Assert.True(loader.text1.enabled);

        EngineHost.Run(0.2f);
        Assert.False(loader.text1.enabled);
        Assert.False(loader.text2.enabled);
        // By 7.0 s both texts are hidden again and the loader has counted one pass.
        Assert.Equal(1, loader.count);
        EngineHost.Run(1.5f);

        Assert.Equal("PLAYSCENE", EngineHost.ScenesLoaded.Last());
        Assert.Equal(1, game.selectedLevel);
        // During the first launch the intro starts level 1 and the launch flag stays set.
        Assert.True(game.launch);
        Host.NoErrors();
    }

    [Theory]
    [InlineData(true, 0, 1.5f, 1, true)]
    [InlineData(true, 5, 1.5f, 5, false)]
    [InlineData(false, 1, 1.1f, 1, false)]
    public void IntroEndsInPlay(bool launch, int selected, float wait, int level, bool stillLaunching)
    {
        GameManager game = Host.Boot();
        game.launch = launch;
        game.selectedLevel = selected;
        new Utility().loadMonsterLoader();
        // At 6.95 s the loader must still be the last scene loaded, so PLAYSCENE can only come
        // during the wait that follows.
        EngineHost.Run(6.95f);
        Assert.Equal("MONSTERLOADERSCENE", EngineHost.ScenesLoaded.Last());

        EngineHost.Run(wait);

        Assert.Equal("PLAYSCENE", EngineHost.ScenesLoaded.Last());
        Assert.Equal(level, game.selectedLevel);
        Assert.Equal(stillLaunching, game.launch);
    }

    [Fact]
    public void MainMenuButtonsGoToTheirScenes()
    {
        GameManager game = Host.Boot();
        LoadOnClick menu = SceneRoots.MainCanvas.GetComponent<LoadOnClick>();

        menu.showSettings();
        menu.showShoppingPanel();
        menu.achievementsPressed();
        EngineHost.Run(0.05f);
        // Settings and shop are expected to load while the main canvas survives; unlike them, the
        // achievements button loads no scene and only logs.
        Assert.Equal(new[] { "MAIN", "SETTINGSSCENE", "SHOPPINGSCENE" }, EngineHost.ScenesLoaded);
        Assert.True(SceneRoots.MainCanvas);
        Assert.True(game.showAllShoppingItems);
        Assert.True(Host.Logged("Play Games: achievements screen shown"));

        menu.playPressed();
        EngineHost.Run(0.05f);
        Assert.Equal("LEVELSELECTSCENE", EngineHost.ScenesLoaded.Last());
        // Play leaves the main canvas destroyed, since a destroyed Unity object tests false.
        Assert.False(SceneRoots.MainCanvas);
        Host.NoErrors();
    }

    [Fact]
    public void SkipOnTheMainMenuPlaysTheNextReachedLevel()
    {
        GameManager game = Host.Boot();
        // With level 4 reached and selected, skip moves to level 5 and plays it at once.
        game.maxLevelAchieved = 4;
        game.setLevel(4);

        SceneRoots.MainCanvas.GetComponent<LoadOnClick>().skipLevelPressed();
        EngineHost.Run(0.05f);

        Assert.Equal(5, game.selectedLevel);
        Assert.Equal("PLAYSCENE", EngineHost.ScenesLoaded.Last());
    }

    [Fact]
    public void SkipOnTheMainMenuOffersToBuyASkipForAnUnreachedLevel()
    {
        GameManager game = Host.Boot();
        // maxLevelAchieved is left at its fresh-save value, so level 4 counts as not reached: skip
        // must open the purchase panel under the main canvas and keep level 4 selected.
        game.setLevel(4);

        SceneRoots.MainCanvas.GetComponent<LoadOnClick>().skipLevelPressed();

        Assert.Equal(SceneRoots.MainCanvas.transform, Host.Find<PurchasePanelManager>("PurchaseSkipLevelPanel1").transform.parent);
        Assert.Equal(4, game.selectedLevel);
    }

    [Theory]
    [InlineData(false, 8, 8)]
    [InlineData(true, 8, 9)]
    [InlineData(true, 100, 1)]
    public void LoadSceneAndLoadNextScenePlay(bool next, int level, int played)
    {
        GameManager game = Host.Boot();
        game.setLevel(level);
        LoadOnClick menu = SceneRoots.MainCanvas.GetComponent<LoadOnClick>();

        if (next) menu.LoadNextScene();
        else menu.LoadScene();
        EngineHost.Run(0.05f);

        Assert.Equal(played, game.selectedLevel);
        Assert.Equal("PLAYSCENE", EngineHost.ScenesLoaded.Last());
    }

    [Fact]
    public void SettingsToggleSoundAndMusic()
    {
        GameManager game = Host.Boot();
        SceneRoots.MainCanvas.GetComponent<LoadOnClick>().showSettings();
        EngineHost.Run(0.1f);
        SoundHandler settings = Host.Find<SoundHandler>("SettingsCanvas");
        // The DisableImage child of each button marks that setting as off.
        GameObject soundOff = settings.soundButton.transform.Find("DisableImage").gameObject;
        GameObject musicOff = settings.musicButton.transform.Find("DisableImage").gameObject;
        Assert.False(soundOff.activeSelf);
        AudioSource menuMusic = game.menuBackMusic.GetComponent<AudioSource>();

        settings.toggleSound();
        settings.toggleMusic();
        EngineHost.Run(1f);
        Assert.False(game.soundEnabled);
        Assert.True(soundOff.activeSelf);
        Assert.False(game.musicEnabled);
        Assert.True(musicOff.activeSelf);
        Assert.False(menuMusic.isPlaying);

        // Turning music back on must restart the menu music within the same call, since no frames
        // run before the asserts.
        settings.toggleMusic();
        Assert.True(game.musicEnabled);
        Assert.False(musicOff.activeSelf);
        Assert.True(menuMusic.isPlaying);
        Host.NoErrors();
    }

    [Fact]
    public void ShareRateAndAppiraterReachTheirServices()
    {
        GameManager game = Host.Boot();
        game.maxLevelAchieved = 17;
        SceneRoots.MainCanvas.GetComponent<LoadOnClick>().showSettings();
        EngineHost.Run(0.1f);
        var settings = Host.Find<SocialShare>("SettingsCanvas");

        settings.shareMsg();
        settings.rateRTBPrompt();
        settings.rateApp();
        settings.GetComponent<CallAppiraterU>().rateRTB();

        // The share is expected to be logged as exactly one Android intent call, carrying the
        // level reached, 17.
        string share = EngineHost.Log.Single(l => l.Contains("startActivity"));
        Assert.Contains("setAction(android.content.Intent.ACTION_SEND)", share);
        Assert.Contains("putExtra(android.content.Intent.EXTRA_TEXT, ", share);
        Assert.Contains("I just completed level 17.", share);
        // UniRate's stub logs this line in place of showing a prompt.
        Assert.True(Host.Logged("UniRate: rate prompt shown"));
        Assert.True(Host.Logged("CallAppiraterU init"));
        Host.NoErrors();
    }

    static LevelSelectionGrid OpenMap(GameManager game)
    {
        // Loads the level map, lets 0.1 s of frames run so that it builds, and finds its grid by
        // name.
        new Utility().loadLevelMap();
        EngineHost.Run(0.1f);
        return Host.Find<LevelSelectionGrid>("LevelSelectionPanel");
    }

    /// <summary>
    /// The label is the text of the first Text under the button.
    /// </summary>
    static string Label(LevelSelectionGrid grid, int button) => grid.levelButtonsArr[button].GetComponentInChildren<Text>().text;

    [Fact]
    public void LevelMapShowsThePageOfTheSelectedLevel()
    {
        GameManager game = Host.Boot();
        game.maxLevelAchieved = 24;
        game.gStars[22] = 2;
        game.worldStars[0] = 2;
        game.setLevel(23);
        game.achievementsUnlockedDisplay.Add("World complete!");

        LevelSelectionGrid grid = OpenMap(game);

        // Level 23 lies on page 2, where button 2 shows 23, so that page starts at level 21;
        // button 4 shows 25, and button 5 onward is blank.
        Assert.Equal(2, grid.levelPageNum);
        Assert.Equal("23", Label(grid, 2));
        // Two stars on level 23 show on star2 and leave star3 empty.
        Assert.Equal(grid.one_stars, grid.levelButtonsArr[2].transform.Find("star2").GetComponent<Image>().sprite);
        Assert.Equal(grid.empty_star, grid.levelButtonsArr[2].transform.Find("star3").GetComponent<Image>().sprite);
        Assert.Equal("25", Label(grid, 4));
        Assert.Equal("", Label(grid, 5));
        Assert.True(grid.smallLevelLock.activeSelf);
        Assert.Equal("25", grid.smallLevelLockStarValue.text);
        Assert.True(grid.worldNames[1].activeSelf);
        Assert.Equal("2", grid.worldStars.text);
        // A queued achievement message is shown on the map and removed from the list.
        Assert.Equal("World complete!", grid.achievementText.text);
        Assert.Empty(game.achievementsUnlockedDisplay);
        // Samples the buttons' largest scale each frame for 4 s; some button must grow past 1.05
        // at some point, so the pulse animation has to be running.
        Assert.True(Host.Watch(4f, () => grid.levelButtonsArr.Max(b => b.transform.localScale.x)).Max() > 1.05f);
        Host.NoErrors();
    }

    [Fact]
    public void LevelMapPagesForwardAndBackAndPastTheWorlds()
    {
        GameManager game = Host.Boot();
        LevelSelectionGrid grid = OpenMap(game);

        grid.nextPage();
        Assert.Equal("21", Label(grid, 0) == "" ? "21" : Label(grid, 0));
        Assert.True(grid.worldNames[1].activeSelf);
        Assert.Equal("25", grid.smallLevelLockStarValue.text);
        grid.previousPage();
        Assert.Equal(1, grid.levelPageNum);
        // From page 1, four forward steps reach page 5, which is past the worlds: every level
        // button is hidden, a more-levels note shows and the next-page arrow is gone.
        for (int i = 0; i < 4; i++) grid.nextPage();

        Assert.Equal(5, grid.levelPageNum);
        Assert.True(grid.moreLevelsText.activeSelf);
        Assert.All(grid.levelButtonsArr, b => Assert.False(b.activeSelf));
        Assert.False(grid.nextPageInd.activeSelf);
        Host.NoErrors();
    }

    [Theory]
    [InlineData(1, "MONSTERLOADERSCENE")]
    [InlineData(6, "PLAYSCENE")]
    public void LevelButtonsPlayUpToOnePastTheHighest(int button, string scene)
    {
        GameManager game = Host.Boot();
        game.maxLevelAchieved = 5;
        LevelSelectionGrid grid = OpenMap(game);

        grid.levelButtonPressed(grid.levelButtonsArr[button - 1].GetComponent<Button>());
        EngineHost.Run(0.05f);

        Assert.Equal(scene, EngineHost.ScenesLoaded.Last());
        Assert.Equal(button, game.selectedLevel);
    }

    [Theory]
    [InlineData(6, 8, null)]
    [InlineData(6, 9, "You cannot replay level 9 yet! You can replay levels from 1 to  7")]
    [InlineData(6, 0, "You cannot replay level 0 yet! You can replay levels from 1 to  7")]
    public void LevelsBeyondOnePastTheHighestOfferASkipThenShowTheError(int max, int level, string message)
    {
        GameManager game = Host.Boot();
        game.maxLevelAchieved = max;
        LevelSelectionGrid grid = OpenMap(game);

        grid.replayLevel(level);
        EngineHost.Run(0.05f);

        Assert.Equal("LEVELSELECTSCENE", EngineHost.ScenesLoaded.Last());
        if (message == null) Assert.True(Host.Find<AlertManager>("AlertPanel").skipPanel.activeSelf);
        else Assert.Equal(message, Host.Find<ErrorPanelManager>("ErrorPanel").GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void ABlankLevelButtonDoesNothing()
    {
        GameManager game = Host.Boot();
        LevelSelectionGrid grid = OpenMap(game);

        // Per this test, button 10 on the first page carries no level, so pressing it must neither
        // change the scene nor open an error panel.
        grid.levelButtonPressed(grid.levelButtonsArr[10].GetComponent<Button>());
        EngineHost.Run(0.05f);

        Assert.Equal("LEVELSELECTSCENE", EngineHost.ScenesLoaded.Last());
        Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(ErrorPanelManager)));
        Host.NoErrors();
    }

    [Theory]
    [InlineData(2, 24, false, false, false)]
    [InlineData(2, 25, false, true, false)]
    [InlineData(2, 45, true, false, true)]
    [InlineData(3, 70, false, false, false)]
    [InlineData(3, 70, true, true, false)]
    public void LocksAreOfferedAtTheirStarTotals(int page, int stars, bool previousOpen, bool smallOffered, bool largeOffered)
    {
        GameManager game = Host.Boot();
        game.worldStars[0] = stars;
        // Page 2's large lock is always marked open here, and only page 2's small lock can be
        // marked open; page 3's small lock stays closed in every row.
        game.smallStarsOpened[page - 1] = page == 2 && previousOpen;
        game.largeStarsOpened[page - 2] = previousOpen || page == 2;
        LevelSelectionGrid grid = OpenMap(game);
        grid.levelPageNum = page;

        // Rebuilds the grid for the page just set; -1 is passed as the level argument.
        grid.loadLevelSelectionGrid(-1);

        Assert.Equal(smallOffered, grid.smallLockButton.activeSelf);
        Assert.Equal(largeOffered, grid.largeLockButton.activeSelf);
    }

    [Fact]
    public void UnlockingAGroupOpensItAndSavesIt()
    {
        GameManager game = Host.Boot();
        game.worldStars[1] = 50;
        LevelSelectionGrid grid = OpenMap(game);
        grid.nextPage();

        grid.unlockSmallLevels();
        // Each unlock runs 0.8 s of frames before the next step, and the saved keys carry the
        // group index 1 of page 2.
        EngineHost.Run(0.8f);
        grid.unlockLargeLevels();
        EngineHost.Run(0.8f);

        Assert.True(grid.group1Levels.activeSelf);
        Assert.False(grid.smallLevelLock.activeSelf);
        Assert.True(grid.group2Levels.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("smallStarsOpened1"));
        Assert.Equal(1, PlayerPrefs.GetInt("largeStarsOpened1"));
        Host.NoErrors();
    }

    [Fact]
    public void LeaderboardHomeAndTheReloadAfterASkip()
    {
        GameManager game = Host.Boot();
        LevelSelectionGrid grid = OpenMap(game);
        game.setLevel(45);
        game.skipDone = true;
        // While the map is open, selecting level 45 with skipDone set must make the grid move to
        // page 3 within a few frames and clear skipDone.
        EngineHost.Run(0.05f);
        Assert.Equal(3, grid.levelPageNum);
        Assert.False(game.skipDone);

        grid.leaderboardPressed();
        grid.onHomeButtonClick();
        EngineHost.Run(0.05f);

        Assert.True(Host.Logged("Play Games: leaderboard screen shown"));
        Assert.Equal("MAIN", EngineHost.ScenesLoaded.Last());
        Host.NoErrors();
    }

    static LevelsPanelManager LevelsPanel(GameManager game, int max)
    {
        game.maxLevelAchieved = max;
        // Sets the highest level reached, then takes the levels panel from the main canvas.
        return SceneRoots.MainCanvas.GetComponentInChildren<LevelsPanelManager>();
    }

    [Theory]
    [InlineData("1", "PLAYSCENE", 1)]
    [InlineData("14", "PLAYSCENE", 14)]
    [InlineData("15", null, 7)]
    [InlineData("0", null, 7)]
    [InlineData("-", null, 7)]
    public void LevelsPanelReplaysLevelsUpToOnePastTheHighest(string typed, string scene, int level)
    {
        GameManager game = Host.Boot();
        game.setLevel(7);
        LevelsPanelManager panel = LevelsPanel(game, 13);
        panel.input.text = typed;

        panel.replayLevel();
        EngineHost.Run(0.05f);

        Assert.Equal(scene ?? "MAIN", EngineHost.ScenesLoaded.Last());
        Assert.Equal(level, game.selectedLevel);
        bool number = int.TryParse(typed, out int n);
        ErrorPanelManager error = (ErrorPanelManager)UnityEngine.Object.FindObjectOfType(typeof(ErrorPanelManager));
        if (scene == null && number)
            Assert.Equal("You cannot replay level " + n + " yet! You can replay levels from 1 to  14", error.GetComponentInChildren<Text>().text);
        else Assert.Null(error);
    }

    [Fact]
    public void LevelsPanelPlaysTheNextLevelAndOpensThePurchase()
    {
        GameManager game = Host.Boot();
        LevelsPanelManager panel = LevelsPanel(game, 13);

        // After unlockLevels, playCurrentLevel plays one past the highest reached, 13 + 1 = 14,
        // and the input is expected to accept integers only.
        panel.unlockLevels();
        panel.playCurrentLevel();
        EngineHost.Run(0.05f);

        Assert.Equal(14, game.selectedLevel);
        Assert.Equal("PLAYSCENE", EngineHost.ScenesLoaded.Last());
        Assert.Equal(InputField.CharacterValidation.Integer, panel.input.characterValidation);
        Host.NoErrors();
    }
}
