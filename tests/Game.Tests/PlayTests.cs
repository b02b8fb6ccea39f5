/*
 * Plays real levels through the Play helpers against a booted game and checks what the game
 * records: the success and fail panels, scores, stars, rewards, store balances, unlocked levels
 * and the scenes loaded. Each test starts from Play.Level or Host.Boot and acts by tapping
 * monsters, sending OnTriggerEnter2D or pressing panel buttons. It then advances simulated time
 * with EngineHost.Run before asserting, because the game reacts over frames rather than at once.
 * Many tests end with Host.NoErrors, so any error logged during the run also fails them. Level 10
 * with maxLevelAchieved 9 is the common setup: the level is one past the highest reached, so a win
 * moves the record forward.
 */
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A level played from the PLAYSCENE root, and the rules that play rests on.
public class PlayTests
{
    /// <summary>
    /// Walks the whole win path of level 10: the success panel, the score counting up, the stored
    /// scores and the logged Play Games total.
    /// </summary>
    [Fact]
    public void ReleasingEveryMonsterWinsTheLevel()
    {
        // Play.Level has already waited 2.5 s, so every monster should be on screen and the level
        // label should read "10" before any tap.
        GameManager game = Play.Level(10, 9);
        PlayPanelManager panel = game.ppmScript;
        Assert.All(Play.Balls, b => Assert.True(b.gameObject.activeInHierarchy));
        Assert.Equal("10", panel.currentLevel.text);

        Play.TapAll();
        // 3.2 s after tapping every monster is enough time for the success panel to be showing.
        EngineHost.Run(3.2f);
        Assert.True(game.isSuccess);
        Assert.True(panel.successGameOverPanel.activeInHierarchy);
        Assert.Equal("Level 10 complete!", panel.successGameOverPanel.transform.Find("Stars/Score").GetComponent<Text>().text);
        // The score text is read while it is still counting. It must be below newLevelScore here
        // and equal to it 3 s later, which shows the count rises over time rather than jumping.
        int shown = int.Parse(panel.scoreText.text);
        EngineHost.Run(3f);

        Assert.InRange(shown, 0, game.newLevelScore - 1);
        Assert.Equal(game.newLevelScore.ToString(), panel.scoreText.text);
        // The time label is "0:" followed by the whole seconds taken, so 7 seconds reads "0:7".
        Assert.Equal("0:" + game.timeTakenForLevel, panel.timeText.text);
        Assert.Equal(10, game.maxLevelAchieved);
        // gScores is zero-based, so level 10's score sits at index 9, and it is also saved to
        // PlayerPrefs under the key "scores9".
        Assert.Equal(game.newLevelScore, game.gScores[9]);
        Assert.Equal(3, game.happyBubbleMonstersCountAch);
        Assert.True(Host.Logged("Play Games: score " + game.getTotalScore()));
        Assert.Equal(game.newLevelScore, PlayerPrefs.GetInt("scores9"));
        Host.NoErrors();
    }

    [Fact]
    public void ALevelWonInUnderASecondStillCountsItsScoreUp()
    {
        // A 1.3 s wait taps the monsters earlier than usual, so timeTakenForLevel rounds to 0. The
        // longer 5.5 s run still lets the score reach newLevelScore, and the time label shows
        // "0:0".
        GameManager game = Play.Level(10, 9, wait: 1.3f);

        Play.TapAll();
        EngineHost.Run(5.5f);

        Assert.Equal(0, game.timeTakenForLevel);
        Assert.Equal(game.newLevelScore.ToString(), game.ppmScript.scoreText.text);
        Assert.Equal("0:0", game.ppmScript.timeText.text);
        Host.NoErrors();
    }

    /// <summary>
    /// For levels 1 to 3, the level map stays hidden until the help screen receives "panelTouched".
    /// Only after that is the level played and won.
    /// </summary>
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void TutorialLevelsWaitForTheirHelpScreenThenPlay(int level)
    {
        GameManager game = Play.Level(level, level - 1);
        Assert.False(game.ppmScript.levelMap.activeSelf);

        // The message goes to levelComponents, the object the tutorial help screen listens on.
        // Without it the map never appears.
        Play.Manager.levelComponents.SendMessage("panelTouched");
        Assert.True(game.ppmScript.helpScreenClosed);
        Assert.True(game.ppmScript.levelMap.activeSelf);
        foreach (BallController ball in Play.Balls)
        {
            Play.Tap(ball);
            // The 1.2 s between taps lets each monster finish before the next one is released.
            EngineHost.Run(1.2f);
        }
        EngineHost.Run(4f);

        Assert.True(game.isSuccess);
        Assert.Equal(level, game.maxLevelAchieved);
        Host.NoErrors();
    }

    [Fact]
    public void MonstersMeetingFailTheLevel()
    {
        // Play.Meet sends OnTriggerEnter2D in both directions, as physics would for two
        // overlapping colliders. That collision fails the level: the fail panel shows, gScores[9]
        // stays 0 and "level_fail 10" is logged.
        GameManager game = Play.Level(10, 9);
        Play.Tap(Play.Balls[0]);
        Play.Tap(Play.Balls[1]);

        Play.Meet(Play.Balls[0].gameObject, Play.Balls[1].gameObject);
        EngineHost.Run(2f);

        Assert.False(game.isSuccess);
        Assert.True(game.ppmScript.failGameOverPanel.activeInHierarchy);
        Assert.False(game.ppmScript.successGameOverPanel.activeInHierarchy);
        Assert.Equal(0, game.gScores[9]);
        Assert.True(Host.Logged("level_fail 10"));
        Host.NoErrors();
    }

    [Fact]
    public void DuringTheLaunchAFailedLevelIsPlayedAgain()
    {
        // A game booted with launched: false goes through the first-run flow and arrives at level
        // 1 after 6.5 s. The tutorial panel must be touched before the monsters can be tapped.
        GameManager game = Host.Boot(launched: false);
        EngineHost.Run(6.5f);
        Assert.Equal(1, game.selectedLevel);
        Host.Find<PlayTutorial0>("Canvas_Level_0").panelTouched();
        EngineHost.Run(1f);

        Play.Tap(Play.Balls[0]);
        Play.Meet(Play.Balls[0].gameObject, Play.Balls[1].gameObject);
        EngineHost.Run(1.5f);

        // Failing during the launch reloads PLAYSCENE, so it appears twice in the scene list and
        // no fail panel is shown.
        Assert.Equal(new[] { "MAIN", "MONSTERLOADERSCENE", "PLAYSCENE", "PLAYSCENE" }, EngineHost.ScenesLoaded);
        Assert.False(game.ppmScript.failGameOverPanel.activeInHierarchy);
        Host.NoErrors();
    }

    [Fact]
    public void AShieldedMonsterDoesNotFail()
    {
        GameManager game = Play.Level(10, 9);
        // The shield is set before the tap, so the meeting does not set collisionOccurred and the
        // remaining taps still win the level.
        Play.Balls[0].shieldMarked = true;
        Play.Tap(Play.Balls[0]);

        Play.Meet(Play.Balls[0].gameObject, Play.Balls[1].gameObject);
        Play.Tap(Play.Balls[1]);
        Play.Tap(Play.Balls[2]);
        EngineHost.Run(2.5f);

        Assert.True(game.isSuccess);
        Assert.False(game.collisionOccurred);
    }

    [Fact]
    public void AMonsterMeetingSpikyFailsTheLevel()
    {
        // Level 52 has a spiky object, and a released monster that meets it fails the level just
        // as meeting another monster does.
        GameManager game = Play.Level(52, 51);
        Play.Tap(Play.Balls[0]);

        Play.Meet(Play.Balls[0].gameObject, game.ppmScript.spikyObj);
        EngineHost.Run(2f);

        Assert.True(game.collisionOccurred);
        Assert.True(game.ppmScript.failGameOverPanel.activeInHierarchy);
        Host.NoErrors();
    }

    [Fact]
    public void StarPointsMetInTurnGiveThreeStars()
    {
        // Star point 2 starts inactive, so the helper's in-turn order matters. Taking all three
        // stars on level 10 adds 3 to world 0's total, gives 40 coins and logs the world
        // achievement with that coin count.
        GameManager game = Play.Level(10, 9);
        StarManager stars = Host.Find<StarManager>("StarPoints_Panel");
        Assert.False(stars.starpoint2.activeSelf);

        Play.TapAllThroughTheirStars();
        EngineHost.Run(4f);

        Assert.Equal(3, Play.Manager.starsTaken);
        Assert.Equal(3, game.gStars[9]);
        Assert.Equal(3, game.worldStars[0]);
        Assert.All(game.ppmScript.stars, s => Assert.True(s.transform.GetChild(0).gameObject.activeSelf));
        Assert.All(game.ppmScript.starParticlesSystems, p => Assert.True(p.isPlaying));
        Assert.Equal(40, StoreInventory.GetItemBalance("jhulo_coins"));
        Assert.True(Host.Logged("ACHIEVEMENT_ID_WORLD1_COMPLETE 40"));
        Host.NoErrors();
    }

    [Fact]
    public void AStarTakenWhileSoundWasOffLeavesLaterStarsAudible()
    {
        // The first star is taken with sound off and the second with sound on. The star effect's
        // AudioSource must end up unmuted, so muting for one star does not carry over to later
        // ones.
        GameManager game = Play.Level(10, 9);
        StarManager stars = Host.Find<StarManager>("StarPoints_Panel");
        AudioSource effect = stars.starpoint1.GetComponent<StarPointCollider>().starEffect.GetComponent<AudioSource>();

        game.soundEnabled = false;
        Play.Tap(Play.Balls[0]);
        stars.starpoint1.SendMessage("OnTriggerEnter2D", Play.Balls[0].GetComponent<Collider2D>());
        EngineHost.Run(1f);
        game.soundEnabled = true;
        Play.Tap(Play.Balls[1]);
        stars.starpoint2.SendMessage("OnTriggerEnter2D", Play.Balls[1].GetComponent<Collider2D>());

        Assert.Equal(2, Play.Manager.starsTaken);
        Assert.False(effect.mute);
    }

    [Fact]
    public void AGemShinesForItsOwnMonsterAndSmokesForAnother()
    {
        // Three hand-built gems all belong to Balls[0]. The own and later gems are met by Balls[0]
        // and each produce a StarExplosion clone, giving two. The other gem is met by Balls[1] and
        // produces a single SmokeExplosion clone.
        GameManager game = Play.Level(10, 9);
        AudioSource starSound = new GameObject("StarExplosion").AddComponent<AudioSource>();
        GameObject Gem()
        {
            var gem = new GameObject("Gem");
            GemCollider collider = gem.AddComponent<GemCollider>();
            collider.ballController = Play.Balls[0];
            collider.starExplosion = starSound.gameObject;
            collider.smokeExplosion = new GameObject("SmokeExplosion");
            collider.effects = new[] { SceneRoots.Child<ParticleSystem>(gem, "Sparkles") };
            return gem;
        }
        GameObject own = Gem(), other = Gem(), later = Gem();

        // Sound is off only for the first gem. The star sound must still be unmuted after the
        // later gems.
        game.soundEnabled = false;
        own.SendMessage("OnTriggerEnter2D", Play.Balls[0].GetComponent<Collider2D>());
        game.soundEnabled = true;
        other.SendMessage("OnTriggerEnter2D", Play.Balls[1].GetComponent<Collider2D>());
        later.SendMessage("OnTriggerEnter2D", Play.Balls[0].GetComponent<Collider2D>());
        EngineHost.Run(0.1f);

        // UnityEngine.Object converts to false once destroyed, so this checks that the met gems
        // removed themselves.
        Assert.False(own);
        Assert.False(other);
        Assert.Equal(2, UnityEngine.Object.FindSceneObjectsOfType(typeof(Transform)).Count(t => t.name == "StarExplosion(Clone)"));
        Assert.Equal(1, UnityEngine.Object.FindSceneObjectsOfType(typeof(Transform)).Count(t => t.name == "SmokeExplosion(Clone)"));
        Assert.False(starSound.mute);
    }

    [Fact]
    public void TimerLevelCountsDownAndSpikyComesAtTimeUp()
    {
        // On the timer level 26, the count stays at 30 while the help screen is up and only starts
        // once the screen is touched.
        GameManager game = Play.Level(26, 25);
        PlayPanelManager panel = game.ppmScript;
        Assert.Equal("30", panel.timerText.text);
        EngineHost.Run(2f);
        Assert.Equal("30", panel.timerText.text);

        Host.Find<HelpScreenManager>("HelpScreen").panelTouched();
        // 26.5 s after the touch the timer reads "4". The timer-up sound starts at "3", and at "0"
        // spiky is released.
        EngineHost.Run(26.5f);
        Assert.Equal("4", panel.timerText.text);
        Assert.False(game.timerUpAudio.isPlaying);
        EngineHost.Run(1f);
        Assert.Equal("3", panel.timerText.text);
        Assert.True(game.timerUpAudio.isPlaying);
        EngineHost.Run(3.5f);
        Assert.Equal("0", panel.timerText.text);
        Assert.True(panel.spikyMoved);
        float falling = panel.spikyObj.transform.position.y;
        EngineHost.Run(2f);

        // Spiky must fall more than 30 units in the next 2 s, so it is really moving and not just
        // flagged as moved.
        Assert.True(panel.spikyObj.transform.position.y < falling - 30f);
        Host.NoErrors();
    }

    [Fact]
    public void SnailSlowsTheMonstersOnceAndIsRefusedAfterARelease()
    {
        GameManager game = Play.Level(10, 9);
        StoreInventory.GiveItem("snails", 1);

        // Pressing the snail pauses the game (timeScale 0) behind a confirmation alert. Answering
        // yes slows every monster to speed 3 and spends the one snail in stock.
        game.ppmScript.snailPressed();
        EngineHost.Run(0.1f);
        Assert.Equal(0f, Time.timeScale);
        Play.Alert.onYes();
        EngineHost.Run(0.1f);

        Assert.All(Play.Balls, b => Assert.Equal(3f, b.speed));
        Assert.Equal(0, StoreInventory.GetItemBalance("snails"));
        Assert.True(game.ppmScript.snailImage.activeSelf);
        Play.Tap(Play.Balls[0]);
        // Once a monster has been released, a second press shows the message panel instead of the
        // snail panel, so the snail is refused.
        game.ppmScript.snailPressed();
        EngineHost.Run(0.1f);
        Assert.True(Play.Alert.msgPanel.activeSelf);
        Assert.False(Play.Alert.snailPanel.activeSelf);
        Host.NoErrors();
    }

    [Fact]
    public void SnailAtMinimumSpeedShowsTheErrorPanel()
    {
        GameManager game = Play.Level(10, 9);
        // Setting a single monster to speed 0.5 is enough to show the error panel. No time is run,
        // so the panel appears within snailPressed itself.
        Play.Balls[1].speed = 0.5f;

        game.ppmScript.snailPressed();

        Assert.StartsWith("A snail cannot be applied", Host.Find<ErrorPanelManager>("ErrorPanel").GetComponentInChildren<Text>().text);
    }

    [Theory]
    [InlineData("snail", _Enums.ShopCategorySelected.SNAILS)]
    [InlineData("shield", _Enums.ShopCategorySelected.SHIELDS)]
    public void PowerUpsOutOfStockOpenTheShop(string powerUp, _Enums.ShopCategorySelected category)
    {
        GameManager game = Play.Level(10, 9);

        // With none in stock, either power-up switches to the shop, opened at its own category.
        if (powerUp == "snail") game.ppmScript.snailPressed();
        else game.ppmScript.shieldPressed();
        EngineHost.Run(0.1f);

        Assert.Equal(category, game.categorySelected);
        Assert.Contains("SHOPPINGSCENE", EngineHost.ScenesLoaded);
    }

    [Fact]
    public void ShieldGoesOnTheTappedMonster()
    {
        GameManager game = Play.Level(10, 9);
        // The shield goes through a confirmation panel, a help screen that must be touched, and
        // then a tap. The tapped monster gets the shield instead of being released, the booster is
        // spent and selectShield is cleared.
        StoreInventory.GiveItem("boosters", 1);

        game.ppmScript.shieldPressed();
        EngineHost.Run(0.1f);
        Play.Alert.onShieldPanelOk();
        EngineHost.Run(0.1f);
        Assert.NotNull(game.ppmScript.shieldHelpScreen);
        game.ppmScript.panelTouched();
        EngineHost.Run(0.1f);
        Play.Tap(Play.Balls[2]);
        EngineHost.Run(0.1f);

        Assert.True(Play.Balls[2].shieldMarked);
        Assert.False(Play.Balls[2].ballClicked);
        Assert.Equal(0, StoreInventory.GetItemBalance("boosters"));
        Assert.False(game.selectShield);
        Host.NoErrors();
    }

    [Fact]
    public void SkipUsesASkipAndMovesToTheNextLevel()
    {
        GameManager game = Play.Level(25, 24);
        StoreInventory.GiveItem("skips", 1);

        // Skipping level 25 spends the skip, records 25 as reached, selects 26 and opens the first
        // small star lock. It then reloads PLAYSCENE.
        game.ppmScript.skipLevel();
        EngineHost.Run(0.1f);
        Assert.EndsWith("skip level 25?", Play.Alert.skipText.text);
        Play.Alert.onSkipYes();
        EngineHost.Run(0.1f);

        Assert.Equal(0, StoreInventory.GetItemBalance("skips"));
        Assert.Equal(25, game.maxLevelAchieved);
        Assert.Equal(26, game.selectedLevel);
        Assert.True(game.smallStarsOpened[1]);
        Assert.Equal(new[] { "MAIN", "PLAYSCENE", "PLAYSCENE" }, EngineHost.ScenesLoaded);
        Host.NoErrors();
    }

    [Fact]
    public void ASkippedLevelIsScoredAndTheNextLevelsFirstClearGivesItsReward()
    {
        // A skipped level is stored with a score of 2000 and the next level starts unscored.
        // Clearing level 6 for the first time, with one star, gives a skip as its reward and no
        // coins.
        GameManager game = Play.Level(5, 4);
        StoreInventory.GiveItem("skips", 1);
        game.ppmScript.skipLevel();
        EngineHost.Run(0.1f);
        Play.Alert.onSkipYes();
        EngineHost.Run(2.5f);

        Assert.Equal(2000, game.gScores[4]);
        Assert.Equal(0, game.gScores[5]);
        Play.TapAllThroughTheirStars(1);
        EngineHost.Run(5f);

        Assert.True(game.ppmScript.rewardsPanel.transform.Find("reward_skip").gameObject.activeSelf);
        Assert.Equal(1, StoreInventory.GetItemBalance("skips"));
        Assert.Equal(0, StoreInventory.GetItemBalance("jhulo_coins"));
        Host.NoErrors();
    }

    [Fact]
    public void ANewlyReachedLevelIsKeptAcrossARestart()
    {
        // A new record reached by winning level 37 must survive Host.Restart, so it is checked on
        // the new GameManager.Instance.
        GameManager game = Play.Level(37, 36);
        Play.TapAll();
        EngineHost.Run(3.2f);
        Assert.True(game.isSuccess);

        Host.Restart();

        Assert.Equal(37, GameManager.Instance.maxLevelAchieved);
        Host.NoErrors();
    }

    [Fact]
    public void SkipWithNoneInStockOpensTheShop()
    {
        GameManager game = Play.Level(10, 9);

        // With no skips in stock, confirming opens the shop at the skips category and
        // maxLevelAchieved stays 9.
        game.ppmScript.skipLevel();
        EngineHost.Run(0.1f);
        Play.Alert.onSkipYes();

        Assert.Equal(_Enums.ShopCategorySelected.SKIPS, game.categorySelected);
        Assert.Equal(9, game.maxLevelAchieved);
    }

    [Theory]
    [InlineData(true, "MAIN")]
    [InlineData(false, "LEVELSELECTSCENE")]
    public void HomeAndMapDuringPlayAskFirst(bool home, string scene)
    {
        GameManager game = Play.Level(10, 9);

        // Home and map both ask first through the abort panel. Confirming loads their scene and
        // sets timeScale back to 1, undoing the pause taken while the panel was up.
        if (home) game.ppmScript.homePressed();
        else game.ppmScript.mapPressed();
        EngineHost.Run(0.1f);
        Assert.True(Play.Alert.abortGamePanel.activeInHierarchy);
        Play.Alert.onAbortGameOk();
        EngineHost.Run(0.1f);

        Assert.Equal(scene, EngineHost.ScenesLoaded.Last());
        Assert.Equal(1f, Time.timeScale);
    }

    [Theory]
    [InlineData("retry", 10, "PLAYSCENE")]
    [InlineData("map", 10, "LEVELSELECTSCENE")]
    [InlineData("next", 11, "PLAYSCENE")]
    public void GameOverPanelButtons(string button, int level, string scene)
    {
        // After a win on level 10, retry keeps level 10, map goes to level select and next selects
        // 11; retry and next both load PLAYSCENE.
        GameManager game = Play.Level(10, 9);
        Play.TapAll();
        EngineHost.Run(4f);
        GameOverManager gameOver = game.ppmScript.gameOverPanel.GetComponent<GameOverManager>();

        if (button == "retry") gameOver.retryPressed();
        if (button == "map") gameOver.mapPressed();
        if (button == "next") gameOver.nextLevelPressed();
        EngineHost.Run(0.1f);

        Assert.Equal(level, game.selectedLevel);
        Assert.Equal(scene, EngineHost.ScenesLoaded.Last());
        Host.NoErrors();
    }

    [Fact]
    public void CloseHidesTheGameOverPanel()
    {
        GameManager game = Play.Level(10, 9);
        Play.TapAll();
        EngineHost.Run(4f);

        game.ppmScript.gameOverPanel.GetComponent<GameOverManager>().closeButtonPressed();

        // Closing deactivates every direct child of the game over panel.
        Assert.All(game.ppmScript.gameOverPanel.transform.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));
    }

    [Theory]
    [InlineData(25, false, false, "LEVELSELECTSCENE")]
    [InlineData(25, true, false, "PLAYSCENE")]
    [InlineData(35, true, false, "LEVELSELECTSCENE")]
    [InlineData(100, true, true, "LEVELSELECTSCENE")]
    public void NextLevelStopsAtALockedStarGateAndAfterTheLast(int finished, bool smallOpen, bool largeOpen, string scene)
    {
        // maxLevelAchieved equals the finished level, so the level counts as already reached. The
        // panel is activated by hand so nextLevelPressed runs without playing the level.
        GameManager game = Play.Level(finished, finished);
        // Row by row: finishing 25 goes on to PLAYSCENE only when smallStarsOpened[1] is set.
        // Finishing 35 goes to level select even with the small locks open. Finishing 100 goes to
        // level select with every set lock open, as it is the last level.
        game.smallStarsOpened[1] = game.smallStarsOpened[3] = smallOpen;
        game.largeStarsOpened[3] = largeOpen;
        var gameOver = game.ppmScript.gameOverPanel.GetComponent<GameOverManager>();
        game.ppmScript.gameOverPanel.SetActive(true);
        EngineHost.Run(0.05f);

        gameOver.nextLevelPressed();
        EngineHost.Run(0.05f);

        Assert.Equal(scene, EngineHost.ScenesLoaded.Last());
    }

    [Theory]
    [InlineData(1, "red_pend_1", false, 6f, 1)]
    [InlineData(2, "red_pend_2", true, 6f, 1)]
    [InlineData(2, "red_pend_2", false, 6f, 1)]
    [InlineData(2, "red_pend_1", true, 3f, 2)]
    [InlineData(9, "red_pend_1", false, 6f, 2)]
    public void WaitTimeForSuccessDependsOnTheLevelAndTheSpeed(int level, string pendulum, bool oneBallClicked, float speed, int seconds)
    {
        // waitTimeForSuccess is called on a bare BallController whose parent is named after a
        // pendulum. Level 1 gives 1 s. On level 2, red_pend_2 gives 1 s whether or not a ball was
        // clicked, while red_pend_1 at speed 3 after a click gives 2 s. Level 9 with red_pend_1
        // gives 2 s.
        GameManager game = Host.Boot();
        game.setLevel(level);
        game.oneBallClicked = oneBallClicked;
        BallController ball = SceneRoots.Child<BallController>(new GameObject(pendulum), "BallObject");
        ball.speed = speed;

        Assert.Equal(seconds, ball.waitTimeForSuccess());
    }

    [Theory]
    [InlineData(10, 0, 1, "reward_coins", 10)]
    [InlineData(12, 0, 2, "reward_coins", 20)]
    [InlineData(12, 0, 3, "reward_coins", 40)]
    [InlineData(12, 1, 3, "reward_coins", 10)]
    [InlineData(12, 3, 3, null, 0)]
    [InlineData(4, 0, 1, "reward_snail", 0)]
    [InlineData(5, 0, 1, "reward_shield", 0)]
    [InlineData(6, 0, 1, "reward_skip", 0)]
    public void RewardsGoToBetterStarsAndRewardLevels(int level, int oldStars, int stars, string reward, int coins)
    {
        GameManager game = Play.Level(level, level - 1);
        // Earlier stars are preset, and a score of 100 marks the level as already played whenever
        // it had stars.
        game.gStars[level - 1] = oldStars;
        game.gScores[level - 1] = oldStars > 0 ? 100 : 0;
        // Coins follow the number of new stars. At level 12 a first clear gives 10, 20 or 40 for
        // 1, 2 or 3 stars. Going from 1 to 3 stars gives 10, and repeating 3 stars gives nothing.
        // Levels 4, 5 and 6 give a snail, a shield or a skip instead.
        Play.TapAllThroughTheirStars(stars);
        EngineHost.Run(5f);

        Transform rewards = game.ppmScript.rewardsPanel.transform;
        // The rewards panel and the top crown are exclusive: the crown shows only when no reward
        // is given, and then exactly one reward item is active.
        Assert.Equal(reward != null, rewards.gameObject.activeSelf);
        Assert.Equal(reward == null, game.ppmScript.topCrown.activeSelf);
        if (reward != null)
            foreach (string name in new[] { "reward_coins", "reward_snail", "reward_shield", "reward_skip" })
                Assert.Equal(name == reward, rewards.Find(name).gameObject.activeSelf);
        Assert.Equal(coins, StoreInventory.GetItemBalance("jhulo_coins"));
        if (reward == "reward_snail") Assert.Equal(1, StoreInventory.GetItemBalance("snails"));
        if (reward == "reward_skip") Assert.Equal(1, StoreInventory.GetItemBalance("skips"));
    }

    [Theory]
    [InlineData(24, "small", 1)]
    [InlineData(34, "large", 1)]
    [InlineData(50, "small", 2)]
    [InlineData(59, "large", 2)]
    [InlineData(75, "small", 3)]
    [InlineData(85, "large", 3)]
    [InlineData(40, null, 0)]
    public void SkippingOntoAGateLevelOpensItsLock(int maxBefore, string lockKind, int world)
    {
        // Skipping the level after maxBefore opens one lock: small for worlds 1, 2 and 3 after 24,
        // 50 and 75, and large after 34, 59 and 85; after 40 none opens. No time is run after
        // onSkipYes, so the lock is set at once.
        GameManager game = Play.Level(maxBefore + 1, maxBefore);
        StoreInventory.GiveItem("skips", 1);
        game.ppmScript.skipLevel();
        EngineHost.Run(0.1f);

        Play.Alert.onSkipYes();

        // The lock arrays are read from index 1, one entry per world, and every entry other than
        // the expected one must stay false.
        for (int i = 1; i < 4; i++)
        {
            Assert.Equal(lockKind == "small" && i == world, game.smallStarsOpened[i]);
            Assert.Equal(lockKind == "large" && i == world, game.largeStarsOpened[i]);
        }
    }
}
