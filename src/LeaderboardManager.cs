/*
 * Wraps Unity's Social API in a singleton. Login authenticates the local user and, on success,
 * loads achievements into an empty handler. Each report variant other than
 * reportAchievementProgress sets an entry of a GameManager verify array to 1, but only when the
 * platform accepts the report; the entry is indexed by the id or world number passed in.
 * reportScore posts to a single leaderboard id, and the display methods open the platform UIs.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LeaderboardManager : Singleton<LeaderboardManager> {

	public static 		LeaderboardManager		instance;

    private				string					leaderboardID1 = "SylaLin_Leaderboard_1";

	/// <summary>
	/// Protected, so other classes cannot create instances with new.
	/// </summary>
	protected LeaderboardManager () { }

	public void Login()
	{
		Social.localUser.Authenticate(ProcessAuthentication);
	}


	public void ProcessAuthentication(bool success)
	{

		if (success)
		{
			// Request loaded achievements, and register a callback for processing them
			Social.LoadAchievements(ProcessLoadedAchievements);
		}
		else
		{
			Debug.Log ("Failed to authenticate");
		}
	}

	public void ProcessLoadedAchievements(IAchievement[] achievements)
	{
	}

	public void reportAchievementProgress(string id, double progress) 
	{
		Social.ReportProgress(id, progress, (bool result) => {
		});
	}

	public void reportAchievementProgressHappyMonsters(string id, double progress, int verifyIdToUpdate) 
	{
		// The callback runs after the platform answers, so the verify entry stays unchanged if the
		// report fails or never returns.
		Social.ReportProgress(id, progress, (bool result) => {
			if (result)
			{
				GameManager.Instance.happyBubbleMonstersCountAchVerify[verifyIdToUpdate] = 1;
			}
		});
	}

	public void reportAchievementProgressSpiky(string id, double progress, int verifyIdToUpdate) 
	{
		Social.ReportProgress(id, progress, (bool result) => {
			if (result)
			{
				GameManager.Instance.spikyBeatenCountAchVerify[verifyIdToUpdate] = 1;
			}
		});
	}

	public void reportAchievementProgressMagic(string id, double progress, int verifyIdToUpdate) 
	{
		Social.ReportProgress(id, progress, (bool result) => {
			if (result)
			{
				GameManager.Instance.happyMagicMonstersCountAchVerify[verifyIdToUpdate] = 1;
			}
		});
	}

	public void reportAchievementProgressWorldComplete(string id, double progress, int worldNum) 
	{
		Social.ReportProgress(id, progress, (bool result) => {
			if (result)
			{
				GameManager.Instance.worldCompleteAchVerify[worldNum] = 1;
			}
		});
	}

	public void reportAchievementProgressWorldAbsolute(string id, double progress, int worldNum) 
	{
		Social.ReportProgress(id, progress, (bool result) => {
			if (result)
			{
				GameManager.Instance.stars75ListAchVerify[worldNum] = 1;
			}
		});
	}

	public void displayLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}

	public void displayAchievements()
	{
		Social.ShowAchievementsUI();
	}


    public void reportScore (long score)
    {
        // The success result is ignored, so a failed score report leaves no trace.
        Social.ReportScore (score, leaderboardID1, ( bool success )    => {

        });
    }
}
