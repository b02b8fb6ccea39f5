/*
 * Drives the game's play-services, review and Facebook example code through an engine host and
 * checks its log lines and achievement slots. Each achievement has a slot array on GameManager,
 * such as happyBubbleMonstersCountAchVerify, that is set to 1 when the achievement is reported
 * complete. Tests boot with Host.Boot, call GameManager or AndroidLeaderboardManager, then read
 * EngineHost.Log. Signing in through ProcessAuthentication or opening a screen re-syncs the slots
 * with the achievements Social holds. Reports made while signed out are refused and leave the
 * slots and score untouched.
 */
using System.Linq;
using Facebook.Unity.Example;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

// Achievements and leaderboard, the review prompt and the Facebook example menus, and the rules
// they rest on.
public class ServiceTests
{
    /// <summary>
    /// Shared singleton, so OnLogOut in one step changes the sign-in state seen by every later call
    /// in the same test.
    /// </summary>
    static AndroidLeaderboardManager Achievements => AndroidLeaderboardManager.Instance;

    [Fact]
    public void FinishingLevelsReportsAchievementsAndTheScore()
    {
        // Level 25 with 24 earlier levels starred, so tapping through reaches the 25th happy
        // monster and finishes world one in one play.
        GameManager game = Play.Level(25, 24);
        for (int i = 0; i < 24; i++) game.gStars[i] = 1;
        // 22 happy monsters so far, so the few freed in this level carry the count past the 25
        // bound but not the 50 one.
        game.happyBubbleMonstersCountAch = 22;

        Play.TapAllThroughTheirStars();
        EngineHost.Run(3f);

        Assert.Equal(1, game.happyBubbleMonstersCountAchVerify[0]);
        Assert.Equal(1, game.worldCompleteAchVerify[0]);
        Assert.True(Host.Logged("Play Games: score " + game.getTotalScore()));
        IAchievement[] held = null;
        // Social calls back at once here, so held is filled before the asserts read it.
        Social.LoadAchievements(a => held = a);
        Assert.Contains(held, a => a.id == "ACHIEVEMENT_ID_HAPPY_25" && a.completed);
        Assert.Contains(held, a => a.id == "ACHIEVEMENT_ID_WORLD1_COMPLETE" && a.completed);
        Assert.DoesNotContain(held, a => a.id == "ACHIEVEMENT_ID_HAPPY_50");
        Host.NoErrors();
    }

    [Fact]
    public void ReportsMadeWhileSignedOutLeaveTheSlotsAndTheScore()
    {
        GameManager game = Host.Boot();
        // Sign out first, so the next two calls run with no authenticated user.
        Achievements.OnLogOut();

        game.updateHappyMonstersAchievement(100);
        Achievements.reportScore(500);

        // No slot is set while signed out, even though 100 passes every tier up to HAPPY_100.
        Assert.Equal(new[] { 0, 0, 0, 0, 0 }, game.happyBubbleMonstersCountAchVerify);
        Assert.True(Host.Logged("Play Games: progress ACHIEVEMENT_ID_HAPPY_100 100 refused, signed out"));
        Assert.False(Host.Logged("Play Games: score 500"));
    }

    [Fact]
    public void ScreensAndReportsWhenSignedOutAndIn()
    {
        Host.Boot();
        Achievements.OnLogOut();

        Achievements.revealAchievement("ACHIEVEMENT_ID_HAPPY_MAGIC");
        Achievements.displayAchievements();
        // Opening the achievements screen signed the user back in, which is why it is shown and
        // not refused.
        Assert.True(Social.localUser.authenticated);
        Achievements.OnLogOut();
        Achievements.displayLeaderboard();
        Achievements.unlockAchievement("ACHIEVEMENT_ID_SPIKY_BEATEN");
        Achievements.revealAchievement("ACHIEVEMENT_ID_HAPPY_MAGIC");

        Assert.True(Host.Logged("Play Games: achievements screen shown"));
        Assert.True(Host.Logged("Play Games: leaderboard screen shown"));
        Assert.False(Host.Logged("screen refused"));
        // Across both reveals only one progress-0 line for HAPPY_MAGIC appears.
        Assert.Equal(1, Host.CountLogged("progress ACHIEVEMENT_ID_HAPPY_MAGIC 0"));
        Assert.True(Host.Logged("progress ACHIEVEMENT_ID_SPIKY_BEATEN 100"));
    }

    [Fact]
    public void TheSyncAfterSignInClearsTheSlotsOfAchievementsNotHeldComplete()
    {
        GameManager game = Host.Boot();
        // Seeds what Social holds: HAPPY_25 and WORLD2_STARS complete, HAPPY_50 only at 60.
        Social.ReportProgress("ACHIEVEMENT_ID_HAPPY_25", 100, ok => { });
        Social.ReportProgress("ACHIEVEMENT_ID_HAPPY_50", 60, ok => { });
        Social.ReportProgress("ACHIEVEMENT_ID_WORLD2_STARS", 100, ok => { });
        game.happyBubbleMonstersCountAchVerify = new[] { 1, 1, 1, 0, 0 };
        game.stars75ListAchVerify = new[] { 1, 1, 0, 0 };
        game.spikyBeatenCountAchVerify[0] = 1;

        // Signing in syncs the slots against the held achievements: a slot stays 1 only if its
        // achievement is held complete. HAPPY_25 and WORLD2_STARS keep slots 0 and 1, and
        // HAPPY_50, the world-one stars slot and SPIKY_BEATEN are cleared.
        Achievements.ProcessAuthentication(true);

        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, game.happyBubbleMonstersCountAchVerify);
        Assert.Equal(new[] { 0, 1, 0, 0 }, game.stars75ListAchVerify);
        Assert.Equal(0, game.spikyBeatenCountAchVerify[0]);
    }

    /// <summary>
    /// Tier bounds are 25, 50, 100, 200 and 300. Progress for an unfinished tier is reported only
    /// on a multiple of twenty percent: 20 gives 80 and 40, 21 gives 84 and nothing. At 60,
    /// HAPPY_200 would be 30, so it has no line. Passed tiers report 100 from the highest down and
    /// set their slots.
    /// </summary>
    [Theory]
    [InlineData(20, new[] { "HAPPY_25 80", "HAPPY_50 40" }, new int[0])]
    [InlineData(21, new string[0], new int[0])]
    [InlineData(25, new[] { "HAPPY_25 100" }, new[] { 0 })]
    [InlineData(60, new[] { "HAPPY_100 60", "HAPPY_300 20", "HAPPY_50 100", "HAPPY_25 100" }, new[] { 0, 1 })]
    [InlineData(120, new[] { "HAPPY_200 60", "HAPPY_300 40", "HAPPY_100 100", "HAPPY_50 100", "HAPPY_25 100" }, new[] { 0, 1, 2 })]
    [InlineData(300, new[] { "HAPPY_300 100", "HAPPY_200 100", "HAPPY_100 100", "HAPPY_50 100", "HAPPY_25 100" }, new[] { 0, 1, 2, 3, 4 })]
    public void HappyMonsterTiersPastTheirBoundAreMarkedCompleteAtOnce(int count, string[] reports, int[] verified)
    {
        GameManager game = Host.Boot();

        game.updateHappyMonstersAchievement(count);

        // Keeps the part from "HAPPY_" on and drops repeats, so a tier reported twice counts once.
        string[] made = EngineHost.Log.Where(l => l.Contains("progress ACHIEVEMENT_ID_HAPPY_"))
            .Select(l => l.Substring(l.IndexOf("HAPPY_"))).Distinct().ToArray();
        Assert.Equal(reports, made);
        for (int i = 0; i < 5; i++) Assert.Equal(verified.Contains(i) ? 1 : 0, game.happyBubbleMonstersCountAchVerify[i]);
    }

    /// <summary>
    /// Level 30 is five levels into the second 25-level world, giving WORLD2_COMPLETE 20, and 33
    /// gives 32, so there is no line. A world behind the level is reported at 100 only when its
    /// levels have stars: starless level 5 or 40 keeps it out, while indices 0 and 1 do not.
    /// </summary>
    [Theory]
    [InlineData(30, new[] { 5 }, new[] { "WORLD2_COMPLETE 20" }, new int[0])]
    [InlineData(30, new[] { 0, 1 }, new[] { "WORLD2_COMPLETE 20", "WORLD1_COMPLETE 100" }, new[] { 0 })]
    [InlineData(50, new[] { 40 }, new[] { "WORLD1_COMPLETE 100" }, new[] { 0 })]
    [InlineData(50, new int[0], new[] { "WORLD1_COMPLETE 100", "WORLD2_COMPLETE 100" }, new[] { 0, 1 })]
    [InlineData(33, new int[0], new string[0], new int[0])]
    public void WorldCompleteScansTheWorldsUpToTheLevel(int level, int[] starless, string[] reports, int[] verified)
    {
        GameManager game = Host.Boot();
        // Stars every level except the listed ones.
        for (int i = 0; i < 100; i++) game.gStars[i] = starless.Contains(i) ? 0 : 1;

        game.updateWorldCompleteAchievement(level);

        string[] made = EngineHost.Log.Where(l => l.Contains("progress ACHIEVEMENT_ID_WORLD"))
            .Select(l => l.Substring(l.IndexOf("WORLD"))).ToArray();
        Assert.Equal(reports, made);
        for (int i = 0; i < 4; i++) Assert.Equal(verified.Contains(i) ? 1 : 0, game.worldCompleteAchVerify[i]);
    }

    /// <summary>
    /// Spiky's bound is 5 (3 gives 60) and magic's is 10 (4 gives 40). Magic at 3 is 30 percent,
    /// not a multiple of twenty, so it gives no report.
    /// </summary>
    [Theory]
    [InlineData("spiky", 3, "SPIKY_BEATEN 60", 0)]
    [InlineData("spiky", 5, "SPIKY_BEATEN 100", 1)]
    [InlineData("magic", 3, null, 0)]
    [InlineData("magic", 4, "HAPPY_MAGIC 40", 0)]
    [InlineData("magic", 10, "HAPPY_MAGIC 100", 1)]
    public void SpikyAndMagicProgressInStepsOfTwentyUntilComplete(string kind, int count, string report, int verified)
    {
        GameManager game = Host.Boot();

        if (kind == "spiky") game.updateSpikyBeatenAchievement(count);
        else game.updateHappyMagicMonstersAchievement(count);

        // Keeps the text after "ID_", so entries read like "SPIKY_BEATEN 60".
        string[] made = EngineHost.Log.Where(l => l.Contains("progress ACHIEVEMENT_ID_")).Select(l => l.Substring(l.IndexOf("ID_") + 3)).ToArray();
        Assert.Equal(report == null ? new string[0] : new[] { report }, made);
        Assert.Equal(verified, kind == "spiky" ? game.spikyBeatenCountAchVerify[0] : game.happyMagicMonstersCountAchVerify[0]);
    }

    [Fact]
    public void LeaderboardManagerWorksOverUnitysSocial()
    {
        GameManager game = Host.Boot();
        LeaderboardManager board = LeaderboardManager.Instance;
        // Starts signed out, so Login's effect shows in the authenticated check.
        PlayGamesPlatform.Instance.SignOut();

        board.Login();
        // The last argument is the slot index: 0 sets the spiky slot, and 2 in the next call sets
        // stars75ListAchVerify[2].
        board.reportAchievementProgressSpiky("ACHIEVEMENT_ID_SPIKY_BEATEN", 100, 0);
        board.reportAchievementProgressWorldAbsolute("ACHIEVEMENT_ID_WORLD3_STARS", 100, 2);
        board.reportScore(1234);
        board.displayAchievements();
        board.displayLeaderboard();

        Assert.True(Social.localUser.authenticated);
        Assert.Equal(1, game.spikyBeatenCountAchVerify[0]);
        Assert.Equal(1, game.stars75ListAchVerify[2]);
        Assert.True(Host.Logged("score 1234 on SylaLin_Leaderboard_1"));
        Assert.True(Host.Logged("leaderboard screen shown"));
        Host.NoErrors();
    }

    /// <summary>
    /// The review flow runs only for a level above five: 6 gives one request and one launch, and 5
    /// gives none.
    /// </summary>
    [Theory]
    [InlineData(6, 1)]
    [InlineData(5, 0)]
    public void ReviewIsAskedWhenALevelPastFiveIsSelected(int level, int flows)
    {
        GameManager game = Host.Boot();

        game.setLevel(level);
        EngineHost.Run(0.1f);

        Assert.Equal(flows, Host.CountLogged("Review: request flow done"));
        Assert.Equal(flows, Host.CountLogged("Review: launch flow done"));
        Host.NoErrors();
    }

    [Fact]
    public void FacebookExampleMenusAnswerTheirButtons()
    {
        Host.Boot();
        new GameObject("AppLinks").AddComponent<AppLinks>();
        new GameObject("Pay").AddComponent<Pay>();
        EngineHost.Run(0.05f);

        // Both app-link buttons log the same empty-url result, hence the count of 2.
        EngineHost.PressButton("Get App Link");
        EngineHost.PressButton("Fetch Deferred App Link");
        EngineHost.Type("Product: ", "https://example.com/coins.html");
        // The pay dialog comes back cancelled and echoes the product typed into the "Product: "
        // field.
        EngineHost.PressButton("Call Pay");
        EngineHost.Run(0.05f);

        Assert.Equal(2, Host.CountLogged("Result: {\"url\":\"\"}"));
        Assert.True(Host.Logged("Result: cancelled {\"product\":\"https://example.com/coins.html\",\"cancelled\":true}"));
        Host.NoErrors();
    }
}
