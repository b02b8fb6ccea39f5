/*
 * Checks GameManager after Host.Boot, which starts the game from MAIN on fresh saved data and runs
 * a given number of seconds of frames. The tests read GameManager's public fields and the scenes
 * that EngineHost reports as loaded. They also drive setLevel, updateScore and Save directly. The
 * restart test reuses the save folder through Host.Restart, so the second GameManager.Instance
 * must read back what the first one saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The start and progress across a restart, and the GameManager rules they rest on.
public class BootTests
{
    [Fact]
    public void FirstLaunchBootsTheGameAndGoesToTheMonsterLoader()
    {
        // launched: false leaves "launch" unsaved, so MAIN hands over to the monster loader, and
        // only 1 s of frames runs instead of the usual 2.1 s.
        GameManager game = Host.Boot(launched: false, seconds: 1f);

        Assert.Equal(new[] { "MAIN", "MONSTERLOADERSCENE" }, EngineHost.ScenesLoaded);
        Assert.True(game.storeInitialized);
        Assert.NotNull(game.buttonClickAudio);
        Assert.NotNull(game.timerUpAudio);
        // One score slot for each of the 100 levels; SetLevelPastTheLastWrapsToTheFirst relies on
        // the same count.
        Assert.Equal(100, game.gScores.Length);
        Assert.False(game.gLevelPanel.activeSelf);
        Assert.NotNull(game.ppmScript);
        Assert.NotNull(AdvMgr.FindObjectOfType(typeof(AdvMgr)));
        Assert.True(game.monsterLoaderPlayed);
        // The menu music and the Play Games sign-in are only checked after a further 0.2 s, since
        // at 1 s they are not yet expected.
        EngineHost.Run(0.2f);
        Assert.NotNull(game.menuBackMusic);
        Assert.True(Social.localUser.authenticated);
        Host.NoErrors();
    }

    [Fact]
    public void LaterLaunchShowsTheTitleAndResumesTheMenuMusic()
    {
        GameManager game = Host.Boot(seconds: 1f);

        Assert.Equal(new[] { "MAIN" }, EngineHost.ScenesLoaded);
        Transform title = SceneRoots.MainCanvas.transform.Find("Title");
        // At 1 s the title is expected to be partway through its slide in, and 0.6 s later it
        // should have come to rest at y = 0.
        Assert.InRange(title.position.y, 1f, 649f);
        EngineHost.Run(0.6f);
        Assert.Equal(0f, title.position.y, 3);
        Assert.True(game.menuBackMusic.GetComponent<AudioSource>().isPlaying);
        Assert.False(game.menuPause);
        Host.NoErrors();
    }

    [Fact]
    public void SavedProgressIsLoadedAfterARestart()
    {
        GameManager game = Host.Boot();
        // Each value set here differs from a fresh save, so after the restart each assert can only
        // pass if that value was saved and read back.
        game.setLevel(7);
        game.maxLevelAchieved = 12;
        game.gScores[6] = 4321;
        game.gStars[6] = 2;
        game.worldStars[0] = 17;
        game.soundEnabled = false;
        game.happyBubbleMonstersCountAchVerify[2] = 1;
        GameManager.Save();
        EngineHost.Run(0.1f);

        // Restart keeps Host.SaveFolder from the Boot above, so the new GameManager reads the same
        // saved data.
        Host.Restart();
        game = GameManager.Instance;

        Assert.Equal(7, game.selectedLevel);
        Assert.Equal(12, game.maxLevelAchieved);
        Assert.Equal(4321, game.gScores[6]);
        Assert.Equal(2, game.gStars[6]);
        Assert.Equal(17, game.worldStars[0]);
        Assert.False(game.soundEnabled);
        Assert.Equal(1, game.happyBubbleMonstersCountAchVerify[2]);
        // Boot saved "launch" as 0 before the first start, and that value survives the restart.
        Assert.False(game.launch);
    }

    [Theory]
    [InlineData(3, 20, 3, 8000, 0)]
    [InlineData(30, 61, 2, 5000, 1)]
    [InlineData(60, 60, 1, 2000, 2)]
    [InlineData(90, 10, 0, 4500, 3)]
    public void UpdateScoreScoresTimeAndStarsAndCountsTheWorldsStars(int level, int seconds, int stars, int score, int world)
    {
        GameManager game = Host.Boot();
        game.setLevel(level);

        game.updateScore(seconds, stars);

        Assert.Equal(score, game.newLevelScore);
        Assert.Equal(score, game.gScores[level - 1]);
        Assert.Equal(stars, game.worldStars[world]);
        // On a fresh save the stars of this one level must be the only stars counted in any world.
        Assert.Equal(stars, game.worldStars.Sum());
    }

    [Fact]
    public void UpdateScoreKeepsTheBestAndCountsOnlyNewStars()
    {
        GameManager game = Host.Boot();
        game.setLevel(30);
        game.updateScore(10, 3);

        // The second, slower run with fewer stars must leave the level's stars and world 1's count
        // at the first run's 3, and oldStars reports 3 as well.
        game.updateScore(50, 2);

        Assert.Equal(4500 + 4000, game.gScores[29]);
        Assert.Equal(3, game.gStars[29]);
        Assert.Equal(3, game.worldStars[1]);
        Assert.Equal(3, game.oldStars);
    }

    [Fact]
    public void SetLevelPastTheLastWrapsToTheFirst()
    {
        GameManager game = Host.Boot();
        game.setLevel(100);

        // From level 100, asking for 101 gives level 1, keeps 100 as the previous level and saves
        // 1 under "currLevel".
        game.setLevel(101);

        Assert.Equal(1, game.selectedLevel);
        Assert.Equal(100, game.lastSelectedLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("currLevel"));
    }

    [Fact]
    public void LoadPlayerPrefsKeepsTheDefaultsOfMissingKeys()
    {
        // Only maxLevelAchieved is saved before the boot, so every other field checked below must
        // keep GameManager's own default: level 1, music on, only the first small star group open,
        // and no stars.
        GameManager game = Host.Boot(beforeBoot: folder => PlayerPrefs.SetInt("maxLevelAchieved", 9));

        Assert.Equal(9, game.maxLevelAchieved);
        Assert.Equal(1, game.selectedLevel);
        Assert.True(game.musicEnabled);
        Assert.True(game.smallStarsOpened[0]);
        Assert.False(game.smallStarsOpened[1]);
        Assert.Equal(0, game.gStars.Sum());
    }
}
