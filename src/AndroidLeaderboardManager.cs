/*
 * Connects the game to Google Play Games through Unity's Social API. At start it activates the
 * platform; it then signs the player in, opens the leaderboard and achievement screens, and
 * reports scores and achievement progress. After each sign-in attempt, a successful sign-in loads
 * the player's achievements, and ProcessLoadedAchievements clears GameManager's verify flags to 0
 * for achievements that are incomplete or were not returned. The reportAchievementProgress
 * variants set those same flags to 1 once the platform confirms a report. The flag arrays in
 * GameManager are therefore the shared record of which unlocks the server has acknowledged.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using UnityEngine.SceneManagement;

/// <summary>
/// The protected constructor stops code outside the class hierarchy from creating the manager with
/// new.
/// </summary>
public class AndroidLeaderboardManager : Singleton <AndroidLeaderboardManager> {

    public static AndroidLeaderboardManager instance;

	/// <summary>
	/// Leaderboard id used by reportScore; displayLeaderboard opens the general leaderboard screen
	/// without passing any id.
	/// </summary>
	public string leaderboard = "CgkIxLT6tf4PEAIQEA";

    protected AndroidLeaderboardManager() {
    }

    void Start() {
        // This should go in very early.
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    public void Login() {
        // Invoke calls authenticateUser by its name after one second, so renaming that method
        // breaks sign-in without any compile error.
        Invoke("authenticateUser",1);
    }

    void authenticateUser() {
        Social.localUser.Authenticate((bool success) =>
        {
          
            // Every sign-in attempt, whether it succeeds or fails, is routed through
            // ProcessAuthentication.
            ProcessAuthentication(success);

        });
    }

    public void ProcessAuthentication(bool success)
    {
        if (success)
        {
			// Loading is asynchronous, and ProcessLoadedAchievements runs as the callback once the
			// list arrives.
			Social.LoadAchievements(ProcessLoadedAchievements);

        }
        else
            Debug.Log("Failed to authenticate");
    }

    /// <summary>
    /// Reconciles the GameManager verify flags with the server's list. A slot is cleared to 0 when
    /// its achievement is present but not completed, or absent from the list. Completed
    /// achievements leave their flag untouched, so this method can only lower a flag, never raise
    /// it.
    /// </summary>
    public void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        
        // These are "seen in the list" markers, one per world, and all start false. Any world
        // whose id never appears is cleared in the second pass below.
        bool[] stars75 = new bool[Constants.NO_OF_WORLDS];
        bool[] worldComplete = new bool[Constants.NO_OF_WORLDS];

        //happy bubble monsters achievement and asc
        bool[] happyBubbleMonsters = new bool[Constants.HAPPY_BUBBLE_MONSTERS_ACHIEVEMENT_CATEGORIES];

        //spiky beaten achievement and asc
        bool spikyBeaten = false;

        bool magicMonsterFound = false;

        // An empty array skips the scan, so the passes below clear every flag.
        if (achievements.Length > 0)
        {     

			// Ids that match no branch are ignored.
			for(int i = 0; i < achievements.Length; i++){


				// Each branch handles one id: an incomplete achievement clears its flag, and in
				// every case the slot is marked seen. Example: ACHIEVEMENT_ID_WORLD2_STARS with
				// completed false sets stars75ListAchVerify[1] to 0 and stars75[1] to true.
				if(achievements[i].id == "ACHIEVEMENT_ID_WORLD1_STARS"){
                   
                    if (achievements[i].completed != true) {

                        Singleton<GameManager>.Instance.stars75ListAchVerify[0] = 0;

                    }
                    stars75[0] = true;
                    continue;
				}
				else if (achievements[i].id == "ACHIEVEMENT_ID_WORLD2_STARS"){
                    

                        if (achievements[i].completed != true)
                        {

                            Singleton<GameManager>.Instance.stars75ListAchVerify[1] = 0;

                        }

                        stars75[1] = true;

                        continue;

				}
				else if (achievements[i].id == "ACHIEVEMENT_ID_WORLD3_STARS"){
                    

                        if (achievements[i].completed != true)
                        {

                            Singleton<GameManager>.Instance.stars75ListAchVerify[2] = 0;

                        }

                        stars75[2] = true;

                        continue;

                    }
				else if (achievements[i].id == "ACHIEVEMENT_ID_WORLD4_STARS"){
                    

                        if (achievements[i].completed != true)
                        {

                            Singleton<GameManager>.Instance.stars75ListAchVerify[3] = 0;

                        }

                        stars75[3] = true;

                        continue;

                    }

			 	else if(achievements[i].id == "ACHIEVEMENT_ID_WORLD1_COMPLETE"){
                    

                    if (achievements[i].completed != true)
                    {

                        Singleton<GameManager>.Instance.worldCompleteAchVerify[0] = 0;

                    }
                    worldComplete[0] = true;
                    continue;
                }
			 	else if(achievements[i].id == "ACHIEVEMENT_ID_WORLD2_COMPLETE"){
                    

                    if (achievements[i].completed != true)
                    {

                        Singleton<GameManager>.Instance.worldCompleteAchVerify[1] = 0;

                    }
                    worldComplete[1] = true;
                    continue;
                }
				  else if (achievements[i].id == "ACHIEVEMENT_ID_WORLD3_COMPLETE" ){
				  

				  	if(achievements[i].completed != true){

				  		Singleton<GameManager>.Instance.worldCompleteAchVerify[2] = 0;

				  	}
				  	worldComplete[2] = true;
				  	continue;

				  }
				  else if (achievements[i].id == "ACHIEVEMENT_ID_WORLD4_COMPLETE"){

				  	if(achievements[i].completed != true){

				  		Singleton<GameManager>.Instance.worldCompleteAchVerify[3] = 0;

				  	}
				  	worldComplete[3] = true;
				  	continue;

				  }

				  else if(achievements[i].id == "ACHIEVEMENT_ID_HAPPY_25"){
				  	
				  	if(achievements[i].completed != true){

				  		Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[0] = 0;

				  	}
				  	happyBubbleMonsters[0] = true;
				  	continue;

				  }
				  else if(achievements[i].id == "ACHIEVEMENT_ID_HAPPY_50" ){
				  	
				  	if(achievements[i].completed != true){

				  		Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[1] = 0;

				  	}
				  	happyBubbleMonsters[1] = true;
				  	continue;

				  }
				  else if(achievements[i].id == "ACHIEVEMENT_ID_HAPPY_100"){
				  	
				  	if(achievements[i].completed != true){

				  		Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[2] = 0;

				  	}
				  	happyBubbleMonsters[2] = true;
				  	continue;

				  }
				  else if(achievements[i].id == "ACHIEVEMENT_ID_HAPPY_200"){


                     

                    if (achievements[i].completed != true){

				  		Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[3] = 0;

				  	}
				  	happyBubbleMonsters[3] = true;
				  	continue;

				  }
				  else if(achievements[i].id == "ACHIEVEMENT_ID_HAPPY_300"){
				  	

				  	if(achievements[i].completed != true){

				  		Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[4] = 0;

				  	}
				  	happyBubbleMonsters[4] = true;
				  	continue;

				  }

				  else if(achievements[i].id == "ACHIEVEMENT_ID_SPIKY_BEATEN"){
				  	

				  	if(achievements[i].completed != true){

				  		Singleton<GameManager>.Instance.spikyBeatenCountAchVerify[0] = 0;

				  	}

				  	spikyBeaten = true;
				  	continue;

				  }

                  else if(achievements[i].id == "ACHIEVEMENT_ID_HAPPY_MAGIC"){
				  	

				  	if(achievements[i].completed != true){

				  		Singleton<GameManager>.Instance.happyMagicMonstersCountAchVerify[0] = 0;

				  	}

				  	magicMonsterFound = true;
				  	continue;

				  }



			}
		}

		//set persistant variables


		for(int i =0; i < Constants.NO_OF_WORLDS; i++){

			// Second pass: clears the flags of worlds whose achievements were missing from the
			// list, since seen ones were already handled in the scan.
			if(stars75[i] != true){

                Singleton<GameManager>.Instance.stars75ListAchVerify[i] = 0;
				


			}
				
			if(worldComplete[i] != true){

                Singleton<GameManager>.Instance.worldCompleteAchVerify[i] = 0;


			}
		}

		// Same clearing for the happy-monster tiers. Each index from 0 to 4 maps to the slot of
		// the same number.
		for(int i =0; i < Constants.HAPPY_BUBBLE_MONSTERS_ACHIEVEMENT_CATEGORIES; i++){

			if(happyBubbleMonsters[i] != true){

                if(i == 0) {

                    Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[0] = 0;

                }
                if (i == 1) {

                    Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[1] = 0;

                }
                if (i == 2) {

                    Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[2] = 0;

                }
                if (i == 3) {

                    Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[3] = 0;

                }
                if (i == 4) {

                    Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[4] = 0;

                }

            }

		}

		// The single achievements use index 0 of their flag arrays.
		if(spikyBeaten == false){

            Singleton<GameManager>.Instance.spikyBeatenCountAchVerify[0] = 0;

		}

		if(magicMonsterFound == false){

            Singleton<GameManager>.Instance.happyMagicMonstersCountAchVerify[0] = 0;

		}
    }

    public void displayLeaderboard()
    {

        // If not logged in, do that and then display the leaderboard
        if (Social.localUser.authenticated == false)
        {
            // Sign-in comes first, and ProcessAuthentication also starts the achievement sync. The
            // leaderboard opens only when sign-in succeeds, so a failure shows nothing.
            Social.localUser.Authenticate((bool success) =>
            {
                ProcessAuthentication(success);
                if (success)
                    Social.ShowLeaderboardUI();
            });
        }
        else
            Social.ShowLeaderboardUI();
    }

    public void displayAchievements()
    {

        // If not logged in, do that and then display the achievements
        if (Social.localUser.authenticated == false)
        {
            // Same order as displayLeaderboard: sync starts, then the achievements screen opens
            // only on success.
            Social.localUser.Authenticate((bool success) =>
            {
                ProcessAuthentication(success);
                if (success)
                    Social.ShowAchievementsUI();
            });
        }
        else
            Social.ShowAchievementsUI();
    }

    public void revealAchievement(string achievementId)
    {
        // Ensure that the user is logged in
        if (Social.localUser.authenticated)
        {
            // reveal achievement
            Social.ReportProgress(achievementId, 0, (bool success) =>
            {

            });
        }
    }

    public void unlockAchievement(string achievementId)
    {
        // Ensure that the user is logged in
        if (Social.localUser.authenticated)
        {
            // unlock achievement
            Social.ReportProgress(achievementId, 100.0, (bool success) =>
            {

            });
        }
    }

    public void reportScore(long score)
    {
        // Ensure that the user is logged in
        if (Social.localUser.authenticated)
        {
            // set current score
            Social.ReportScore(score, leaderboard, (bool success) =>
            {

            });
        }
    }

    public void OnLogOut() {

        // Signs out through the Play Games plugin directly; the verify flags in GameManager are
        // left as they are.
        PlayGamesPlatform.Instance.SignOut();

    }

    public void reportAchievementProgress(string id, double progress)
    {

        // Unlike the methods above, this makes no sign-in check and ignores the result.
        Social.ReportProgress(id, progress, (result) =>
        {

        });

    }

    /// <summary>
    /// Sets the happy-monster flag at verifyIdToUpdate to 1 only when the platform reports success;
    /// on failure the flag keeps its old value. verifyIdToUpdate must be a valid index into that
    /// array.
    /// </summary>
    public void reportAchievementProgressHappyMonsters(string id, double progress, int verifyIdToUpdate)
    {

        Social.ReportProgress(id, progress, (result) =>
        {

            if (result == true)
            {

                Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[verifyIdToUpdate] = 1;
               
            }

        });

    }

    /// <summary>
    /// Same pattern as the happy-monster report, applied to spikyBeatenCountAchVerify.
    /// </summary>
    public void reportAchievementProgressSpiky(string id, double progress, int verifyIdToUpdate)
    {

        Social.ReportProgress(id, progress, (result) =>
        {

            if (result == true)
            {

                Singleton<GameManager>.Instance.spikyBeatenCountAchVerify[verifyIdToUpdate] = 1;
            }

        });

    }

    /// <summary>
    /// Same pattern, applied to happyMagicMonstersCountAchVerify.
    /// </summary>
    public void reportAchievementProgressMagic(string id, double progress, int verifyIdToUpdate)
    {

        Social.ReportProgress(id, progress, (result) =>
        {

            if (result == true)
            {

                Singleton<GameManager>.Instance.happyMagicMonstersCountAchVerify[verifyIdToUpdate] = 1;
            }

        });

    }

    /// <summary>
    /// Success sets worldCompleteAchVerify[worldNum], the flag that the sync clears for the
    /// WORLDn_COMPLETE ids.
    /// </summary>
    public void reportAchievementProgressWorldComplete(string id, double progress, int worldNum)
    {

        Social.ReportProgress(id, progress, (result) =>
        {

            if (result == true)
            {

                Singleton<GameManager>.Instance.worldCompleteAchVerify[worldNum] = 1;
            }

        });

    }

    /// <summary>
    /// Success sets stars75ListAchVerify[worldNum], the flag that the sync clears for the
    /// WORLDn_STARS ids.
    /// </summary>
    public void reportAchievementProgressWorldAbsolute(string id, double progress, int worldNum)
    {

        Social.ReportProgress(id, progress, (result) =>
        {

            if (result == true)
            {

                Singleton<GameManager>.Instance.stars75ListAchVerify[worldNum] = 1;
            }

        });

    }

}
