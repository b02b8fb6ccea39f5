/*
 * Keeps the game's lasting state in one singleton component: the selected level, best score and
 * stars per level, star totals per world, achievement counters and sound settings. Start allocates
 * every array with defaults, then Load fills them from PlayerPrefs and sets up sound, purchases
 * and ads. Save and SaveAchievements write the same keys back. After a level, updateScore records
 * the result, adds new stars to the world total and drives the achievement methods, which report
 * to AndroidLeaderboardManager. Music tracks are created half a second after Awake, and Update
 * fades them each frame according to the pause and menuPause flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using Google.Play.Common;
using Google.Play.Review;


/// <summary>
/// Static methods such as Save, SaveAchievements and Load reach the state through
/// Singleton&lt;GameManager&gt;.Instance rather than this. That instance must exist and must have
/// run Start first, or the arrays they index are still null.
/// </summary>
public class GameManager : Singleton<GameManager> {

	public static GameManager instance;

	/// <summary>
	/// Replaced with a new IAPHandler on every call to Load.
	/// </summary>
	public static IAPHandler iapHandler;

	public int attemptsBeforeAd;
	public int maxLevelAchieved;
	public bool hasGameStarted;
	public bool ads_removed=false;
	public bool unlocked_50_levels=false;
	public int day_of_login;
	public bool player_to_be_rewarded=false;
	private CallAppiraterU appRater;

	public bool isPlaying = true;
	public bool soundEnabled = true;
	public bool musicEnabled = true;
	public int selectedLevel = 1;
	public bool isSuccess = true;
	/// <summary>
	/// When true, Update fades the level music down each frame until it pauses; when false, Update
	/// raises its volume. It starts true, so level music stays down until another caller sets it to
	/// false.
	/// </summary>
	public bool pause = true;
	/// <summary>
	/// Same role as pause, but for the single menu track.
	/// </summary>
	public bool menuPause = true;
	public _Enums.ShopCategorySelected categorySelected = _Enums.ShopCategorySelected.SHOPOVERALL;
	public string purchaseItemType = "";
	
	public AudioSource backAudio;
	private AudioSource backAudio1; 
	private AudioSource backAudio2;
    private AudioSource backAudio3;
    private AudioSource backAudio4;
	private GameObject errorPanel;
	public GameObject buttonClickSound;
	public GameObject backMusic1; 
	public GameObject backMusic2; 
	public GameObject backMusic3; 
	public GameObject backMusic4; 
	public AudioSource buttonClickAudio;
	public GameObject levelSelectSound;
	public AudioSource levelSelectAudio;
	public GameObject monsterLoadingSound;
	public AudioSource monsterLoadingAudio;
	public GameObject timerUpSound;
	public AudioSource timerUpAudio;
	public bool restoreInitiated=false;
	public bool collisionOccurred = false;

	
	public int skipLevel ;
	
	
	public static GameObject recObj;
	public bool userEnabledRec;
	public Sprite videoThumbnail;
	public Sprite videoTest;
	public bool recordingReady;
	
	public bool storeInitialized;
	public bool snailEnabled;
	public bool oneBallClicked;
	
	public bool selectShield;
	public bool shieldMarked;
	public bool facebookLoggedIn;
	public bool recordReplays;
	
	public int lastSelectedLevel;
	public int purchaseItemValue;
	public bool sampleIAPGiven;
	
	public bool showAllShoppingItems;
	/// <summary>
	/// Best score per level, indexed by level number minus one and sized Constants.MAX_LEVELS in
	/// Start. It is persisted under the keys scores0, scores1 and so on.
	/// </summary>
	public int[] gScores;
	/// <summary>
	/// Best star count per level, with the same indexing. updateWorldCompleteAchievement also reads
	/// it to decide whether a whole world is beaten.
	/// </summary>
	public int[] gStars;
	/// <summary>
	/// Volume units removed per second while fading out. At the default 1.07, a fade from 0.8
	/// reaches 0.2 in about 0.56 seconds. pauseBackMusic overwrites it with whatever rate it is
	/// given.
	/// </summary>
	public float ratePauseMusic = 1.07f;
	
	/// <summary>
	/// Snapshot of the level's previous best score and stars, taken by updateScore before it raises
	/// them. It sits beside newLevelScore and newLevelStars, which hold the latest attempt.
	/// </summary>
	public int oldLevelScore;
	public int oldStars;
	public int newLevelScore;
	public int maxTime = 10;
	public int timeTakenForLevel;
	public int newLevelStars;
	public bool[] gRewardsGivenAway;
	public int newLevelSuccesses;
	public int rewardRandom;
	public bool timerEnabled;
	/// <summary>
	/// Filled in Start. Finishing one of these levels with at least one star adds one to
	/// spikyBeatenCountAch.
	/// </summary>
	public List<int> timerLevelList;
	/// <summary>
	/// Filled in Start. Finishing one of these levels with a star adds lHappyMagicMonsterCount to
	/// happyMagicMonstersCountAch.
	/// </summary>
	public List<int> coolList;
	public List<int>speedDiffList;
	public List<int> coinsRewardLevels;
	public List<int> snailRewardLevels;
	public List<int> shieldRewardLevels;
	public List<int> skipRewardLevels;
	public List<int> levelsWithHelpScreen;
	public List<string> achievementsUnlockedDisplay;
	public bool skipDone;
	public int levelStarts;
	public bool persistentFileDataLoaded;
	
	/// <summary>
	/// Sum of best stars per world. It grows only by the increase in a level's best star count, so
	/// replaying a level never counts its stars twice.
	/// </summary>
	public int[] worldStars;
	public int happyBubbleMonstersCountAch;
	public int happyMagicMonstersCountAch;
	public int lHappyMagicMonsterCount;
	public int spikyBeatenCountAch;
	/// <summary>
	/// Per-tier flags for the achievement verify arrays. A value of 1 makes the achievement methods
	/// skip that tier's completion report. Apart from being zeroed in Start and persisted through
	/// PlayerPrefs, the methods here only read them.
	/// </summary>
	public int[] stars25ListAchVerify;
	public int[] stars50ListAchVerify;
	public int[] stars75ListAchVerify;
	public int[] worldCompleteAchVerify;
	public int[] happyBubbleMonstersCountAchVerify;
	public int[] happyMagicMonstersCountAchVerify;
	public int[] spikyBeatenCountAchVerify;
	public bool launch = true;
	
	public bool monsterLoaderPlayed=false;
	
	/// <summary>
	/// Set by switchBackMusic to name the track chosen for the current world.
	/// </summary>
	public _Enums.BackMusic bMusic = _Enums.BackMusic.WHISTLE_TWO;
	public int tempBack;
	public int tempBackCount = 0;
	
	/// <summary>
	/// Index 1 to 9 of the ball click clip. getBallClickSound picks a random start, then steps
	/// through the other clips in order.
	/// </summary>
	public int ballClickR = 1;
	public bool ballClickSoundInitialized = false;
	
	public bool[] smallStarsOpened;
	public bool[] largeStarsOpened;
	public int[] smallLevelUnlockStarsRequired;
	public int[] largeLevelUnlockStarsRequired;
	public string[] worldNames;
	
	public GameObject gLevelPanel;
	public PlayPanelManager ppmScript;
	private AudioSource menuBackAudio;
	public GameObject menuBackMusic; 
	/// <summary>
	/// Index of the world whose track is current. The value -99 matches no world index, so the
	/// first switchBackMusic that sees a new level always picks a track.
	/// </summary>
	public int prevMusicIndex = -99;
	
	protected GameManager () {}	// guarantee this will be a singleton

	/// <summary>
	/// Builds the level panel from the LevelPanel_tmp resource at most once, keeps it inactive
	/// under this object and caches its PlayPanelManager in ppmScript. Passing false to SetParent
	/// keeps the panel's local transform rather than its world position. A second call while
	/// gLevelPanel is set does nothing, which lets getLevelPanel call it every time.
	/// </summary>
	public void createLevelPanel(){
		if (Singleton<GameManager>.Instance.gLevelPanel == null) {

			Singleton<GameManager>.Instance.gLevelPanel = Instantiate(Resources.Load("levels/LevelPanel_tmp", typeof(GameObject))) as GameObject;
			Singleton<GameManager>.Instance.gLevelPanel.SetActive(false);
			
			Singleton<GameManager>.Instance.gLevelPanel.transform.SetParent(Singleton<GameManager>.Instance.transform, false);
			ppmScript = gLevelPanel.GetComponent<PlayPanelManager>();
		} 
	}
	
	/// <summary>
	/// Returns the one shared panel and creates it on first use, so every caller gets the same
	/// object. detachLevelPanel puts it back under this object.
	/// </summary>
	public GameObject getLevelPanel(){
		
		createLevelPanel();
		return Singleton<GameManager>.Instance.gLevelPanel ;
	}
	
	/// <summary>
	/// Hides the panel, moves it back under this object, clears ppmScript.objAttached and has the
	/// panel remove its balls and fish. It uses gLevelPanel and ppmScript directly, so
	/// createLevelPanel must already have run, as Start ensures.
	/// </summary>
	public void detachLevelPanel(){
		gLevelPanel.SetActive(false);
		gLevelPanel.transform.SetParent(Singleton<GameManager>.Instance.transform, false);
		ppmScript.objAttached=false;
		
		ppmScript.removeBallsAndFish();
	}
	
	/// <summary>
	/// Returns a resource path for one of nine click clips, ballClickSound1 to ballClickSound9; the
	/// clip itself is not loaded here. The first call floors Random.Range(1.0, 9.9), which gives 1
	/// to 9. Later calls add one and wrap from 9 back to 1, so a start of 8 yields 8, 9, 1, 2.
	/// </summary>
	public string getBallClickSound(){
		if (!ballClickSoundInitialized){
			ballClickR = Mathf.FloorToInt(UnityEngine.Random.Range(1.0f, 9.9f));	
			ballClickSoundInitialized = true;
		}else{
			ballClickR += 1;	
			if (ballClickR > 9){
				ballClickR = 1;
			}
		}
		return "levels/ballClickSound" + ballClickR;
	}
	
	/// <summary>
	/// Writes the star totals per world, the three achievement counters and every verify array to
	/// PlayerPrefs. Each index gets its own key, made by appending the index to the field name,
	/// such as worldStars0. The arrays must be at least as long as the Constants used as loop
	/// bounds; Start guarantees this by sizing them from the same constants.
	/// </summary>
	public static void SaveAchievements(){
		for (int j=0;j<Constants.NO_OF_WORLDS;j++){
			PlayerPrefs.SetInt("worldStars"+j,Singleton<GameManager>.Instance.worldStars[j]);
		}
		PlayerPrefs.SetInt("happyBubbleMonstersCountAch",Singleton<GameManager>.Instance.happyBubbleMonstersCountAch);
		PlayerPrefs.SetInt("happyMagicMonstersCountAch",Singleton<GameManager>.Instance.happyMagicMonstersCountAch);
		PlayerPrefs.SetInt("spikyBeatenCountAch",Singleton<GameManager>.Instance.spikyBeatenCountAch);
		for (int j=0;j<Constants.NO_OF_WORLDS;j++){
			PlayerPrefs.SetInt("stars25ListAchVerify"+j,Singleton<GameManager>.Instance.stars25ListAchVerify[j]);
		}
		for (int j=0;j<Constants.NO_OF_WORLDS;j++){
			PlayerPrefs.SetInt("stars50ListAchVerify"+j,Singleton<GameManager>.Instance.stars50ListAchVerify[j]);
		}
		for (int j=0;j<Constants.NO_OF_WORLDS;j++){
			PlayerPrefs.SetInt("stars75ListAchVerify"+j,Singleton<GameManager>.Instance.stars75ListAchVerify[j]);
		}
		for (int j=0;j<Constants.NO_OF_WORLDS;j++){
			PlayerPrefs.SetInt("worldCompleteAchVerify"+j,Singleton<GameManager>.Instance.worldCompleteAchVerify[j]);
		}
		for (int j=0;j<Constants.HAPPY_BUBBLE_MONSTERS_ACHIEVEMENT_CATEGORIES;j++){
			PlayerPrefs.SetInt("happyBubbleMonstersCountAchVerify"+j,Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[j]);
		}
		for (int j=0;j<Constants.HAPPY_MAGIC_MONSTERS_ACHIEVEMENT_CATEGORIES;j++){
			PlayerPrefs.SetInt("happyMagicMonstersCountAchVerify"+j,Singleton<GameManager>.Instance.happyMagicMonstersCountAchVerify[j]);
		}
		for (int j=0;j<Constants.SPIKY_BEATEN_ACHIEVEMENT_CATEGORIES;j++){
			PlayerPrefs.SetInt("spikyBeatenCountAchVerify"+j,Singleton<GameManager>.Instance.spikyBeatenCountAchVerify[j]);
		}
	}
	
	/// <summary>
	/// Writes the selected level, the sound and music switches, the max level, the launch flag,
	/// each level's best score and stars, both reward flags and the star-opened flags per world,
	/// then calls SaveAchievements. Every key here matches one read in loadPlayerPrefs, so a newly
	/// saved field needs a matching read there.
	/// </summary>
	public static void Save(){
		PlayerPrefs.SetInt("currLevel",Singleton<GameManager>.Instance.selectedLevel );
		
		
		// Bools go through setBool as 1 or 0, which is the value loadPlayerPrefs tests for.
		Singleton<GameManager>.Instance.setBool("soundEnabled",Singleton<GameManager>.Instance.soundEnabled);
		Singleton<GameManager>.Instance.setBool("musicEnabled",Singleton<GameManager>.Instance.musicEnabled);
		PlayerPrefs.SetInt("maxLevelAchieved",Singleton<GameManager>.Instance.maxLevelAchieved);
		Singleton<GameManager>.Instance.setBool("launch",Singleton<GameManager>.Instance.launch);
		
		// Level n is stored under index n-1, so level 1 lives at scores0 and stars0.
		for (int i = 0; i < Constants.MAX_LEVELS;i++){
			PlayerPrefs.SetInt("scores"+i,Singleton<GameManager>.Instance.gScores[i]);
		}
		
		for (int i  = 0; i < Constants.MAX_LEVELS;i++){
			PlayerPrefs.SetInt("stars"+i,Singleton<GameManager>.Instance.gStars[i]);
		}
		
		// gRewardsGivenAway has exactly two entries, allocated in Start.
		for (int i=0;i<2;i++){
			Singleton<GameManager>.Instance.setBool("rewardsGivenAway"+i,Singleton<GameManager>.Instance.gRewardsGivenAway[i]);
		}
	
		for (int i=0;i<Constants.NO_OF_WORLDS;i++){
			Singleton<GameManager>.Instance.setBool("smallStarsOpened"+i,Singleton<GameManager>.Instance.smallStarsOpened[i]);	
		}
		for (int i=0;i<Constants.NO_OF_WORLDS;i++){
			Singleton<GameManager>.Instance.setBool("largeStarsOpened"+i,Singleton<GameManager>.Instance.largeStarsOpened[i]);	
		}
		
		SaveAchievements();
	}
	
	
	/// <summary>
	/// Records a finished attempt at selectedLevel, where newTime is the time taken and starsTaken
	/// the stars earned. It raises the per-level bests only when they are beaten, then updates
	/// world stars, achievements and PlayerPrefs. selectedLevel must lie between 1 and
	/// Constants.MAX_LEVELS, because it indexes the arrays at selectedLevel minus one.
	/// </summary>
	public void updateScore (int newTime, int starsTaken){
		int sc =  0;
		int extraStars = 0;
		Singleton<GameManager>.Instance.oldLevelScore = gScores[Singleton<GameManager>.Instance.selectedLevel-1];
		Singleton<GameManager>.Instance.oldStars = gStars[Singleton<GameManager>.Instance.selectedLevel-1];
		timeTakenForLevel = newTime;
		// Past MAX_TIME_FOR_SCORE the time bonus is dropped. Otherwise each time unit costs 50
		// from MAX_TIME_SCORE, so a time of 4 adds MAX_TIME_SCORE minus 200 to the completion
		// score.
		if (newTime>Constants.MAX_TIME_FOR_SCORE){
			 sc=Constants.MAX_LEVEL_COMPLETE_SCORE;
		}else{
			 sc=(Constants.MAX_LEVEL_COMPLETE_SCORE+(Constants.MAX_TIME_SCORE-newTime*50));
		}

		// Two stars add MAX_TWO_STAR_SCORE and three add MAX_THREE_STAR_SCORE instead; zero or one
		// star adds nothing.
		if (starsTaken>1){
			if (starsTaken>2){
				sc+=Constants.MAX_THREE_STAR_SCORE;
			}else{
				sc+=Constants.MAX_TWO_STAR_SCORE;
			}
		}


		
		Singleton<GameManager>.Instance.newLevelScore = sc;
		Singleton<GameManager>.Instance.newLevelStars = starsTaken;
		
		// Only the best score and best stars are kept. extraStars is the gain over the old best:
		// raising a level from 1 to 3 stars adds 2 to its world, and a replay at 2 stars adds
		// nothing.
		if (gScores[Singleton<GameManager>.Instance.selectedLevel-1] < sc){
			gScores[Singleton<GameManager>.Instance.selectedLevel-1] = sc;
		}
		if (gStars[Singleton<GameManager>.Instance.selectedLevel-1] < starsTaken){
			extraStars = starsTaken - gStars[Singleton<GameManager>.Instance.selectedLevel-1];
			gStars[Singleton<GameManager>.Instance.selectedLevel-1] = starsTaken;
		}
		
		// Levels map to worlds in blocks of 25: levels 1 to 25 are world 0, 26 to 50 world 1, 51
		// to 75 world 2, and above 75 world 3. The star achievement is consulted only once a world
		// total reaches 15, the lowest total whose percentage, 15*100/75=20, is a multiple of 20.
		if (extraStars>0){
			if (Singleton<GameManager>.Instance.selectedLevel>75){
				worldStars[3] += extraStars;
				if (worldStars[3] >=15){
					updateStarAchievement(3,worldStars[3]);
				}
			}else if (Singleton<GameManager>.Instance.selectedLevel>50){
				worldStars[2] += extraStars;
				if (worldStars[2] >=15){
					updateStarAchievement(2,worldStars[2]);
				}
			}else if (Singleton<GameManager>.Instance.selectedLevel>25){
				worldStars[1] += extraStars;
				if (worldStars[1] >=15){
					updateStarAchievement(1,worldStars[1]);
				}
			}else{
				worldStars[0] += extraStars;
				if (worldStars[0] >=15){
					updateStarAchievement(0,worldStars[0]);
				}
			}
		}
		
		// Achievements advance only when the level is finished with at least one star. The level
		// lists decide which counters grow.
		if (starsTaken>0){
			// The bubble counter is passed unchanged, so this call re-evaluates its thresholds
			// without advancing it.
			int lHappyBubbleMonsterCount = happyBubbleMonstersCountAch;
			updateHappyMonstersAchievement(lHappyBubbleMonsterCount);
			
			//magic
			int lLevel = Singleton<GameManager>.Instance.selectedLevel;
			if (Singleton<GameManager>.Instance.coolList.Contains(lLevel)){
				happyMagicMonstersCountAch += lHappyMagicMonsterCount;
				updateHappyMagicMonstersAchievement(happyMagicMonstersCountAch);
				
			}
			
			//hazard
			if (Singleton<GameManager>.Instance.timerLevelList.Contains(lLevel)){
				spikyBeatenCountAch ++;
				updateSpikyBeatenAchievement(spikyBeatenCountAch);
			}
			
			SaveAchievements();
		}
		// Save runs for every attempt, starred or not, so the best score and stars are written
		// even when no star was earned.
		Save();
	}
	
	/// <summary>
	/// Tracks progress toward five spiky wins as a percentage: the count times 100 over 5. Counts 1
	/// to 4 give 20, 40, 60 and 80, all multiples of 20, so every win below five is reported. From
	/// five on, completion goes out through the Spiky call with tier index 0 unless
	/// spikyBeatenCountAchVerify[0] is already 1.
	/// </summary>
	public void updateSpikyBeatenAchievement (int lSpikyBeatenCountAch){
		int lIdToUpdate=9999;
		
		double newVal = ((double)lSpikyBeatenCountAch*100.0)/5.0;
		if (lSpikyBeatenCountAch >= 5){
			lIdToUpdate=0;
		}else{
			if (newVal%20== 0){
				//tell google whatever val we have
				Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_SPIKY_BEATEN", newVal);
			}
			return;
		}
		if (Singleton<GameManager>.Instance.spikyBeatenCountAchVerify[lIdToUpdate] != 1){
			// Exceptions from the completion report are caught and dropped, so updateScore still
			// goes on to save.
			try{
				Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgressSpiky("ACHIEVEMENT_ID_SPIKY_BEATEN", 100.0, lIdToUpdate);
			}catch (Exception e){
			
			}
		}
	}
	
	/// <summary>
	/// Uses the same scheme for ten magic monsters, where the percentage is the count times 10.
	/// Only even counts below ten are reported: 4 gives 40 and is sent, 3 gives 30 and is not. From
	/// ten on, completion goes out through the Magic call with index 0 while
	/// happyMagicMonstersCountAchVerify[0] is not 1.
	/// </summary>
	public void updateHappyMagicMonstersAchievement (int happyMagicMonstersCount){
		string lAchievementId;
		int lIdToUpdate=9999;
		
		double newVal = ((double)happyMagicMonstersCount*100.0)/10.0;
		if (happyMagicMonstersCount >= 10){
			lAchievementId="ACHIEVEMENT_ID_HAPPY_MAGIC";
			lIdToUpdate=0;
		}else{
			if (newVal%20== 0){
				//tell google whatever val we have
				Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_HAPPY_MAGIC", newVal);
			}
			return;
		}
		if (Singleton<GameManager>.Instance.happyMagicMonstersCountAchVerify[lIdToUpdate] != 1){
			try{
				Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgressMagic(lAchievementId, 100.0, lIdToUpdate);
			}catch (Exception e){
			
			}
		}
	}
	
	/// <summary>
	/// Handles five bubble tiers of 25, 50, 100, 200 and 300. A tier's percentage is the count
	/// times 100 over its size, sent only at multiples of 20. For a count of 10, the 25 tier gets
	/// 40 and the 50 tier gets 20. A count of 7 gives 28 and 14 and sends nothing.
	/// </summary>
	public void updateHappyMonstersAchievement (int happyMonstersCount){
		string lAchievementId="";
		int lIdToUpdate=9999;
		
		// Each band below 300 reports the tiers just above it: under 25 covers 25 and 50, under 50
		// covers 50 and 100, and under 100 covers 100, 200 and 300.
		if (happyMonstersCount<25){
			double newVal = ((double)happyMonstersCount*100.0)/25.0;
			if (newVal%20== 0){
				//tell google whatever val we have
				Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_HAPPY_25", newVal);
			}
			newVal = ((double)happyMonstersCount*100.0)/50.0;
			if (newVal%20== 0){
				//tell google whatever val we have
				Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_HAPPY_50", newVal);
			}
		}else if (happyMonstersCount<50){
			double newVal = ((double)happyMonstersCount*100.0)/50.0;
			if (newVal%20== 0){
				//tell google whatever val we have
				Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_HAPPY_50", newVal);
			}
			newVal = ((double)happyMonstersCount*100.0)/100.0;
			if (newVal%20== 0){
				//tell google whatever val we have
				Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_HAPPY_100", newVal);
			}
		}else if (happyMonstersCount<100){
			double newVal = ((double)happyMonstersCount*100.0)/100.0;
			if (newVal%20== 0){
				//tell google whatever val we have
				Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_HAPPY_100", newVal);
			}
			newVal = ((double)happyMonstersCount*100.0)/200.0;
			if (newVal%20== 0){
				//tell google whatever val we have
				Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_HAPPY_200", newVal);
			}
			newVal = ((double)happyMonstersCount*100.0)/300.0;
			if (newVal%20== 0){
				//tell google whatever val we have
				Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_HAPPY_300", newVal);
			}
		}else if (happyMonstersCount<200){
			double newVal = ((double)happyMonstersCount*100.0)/200.0;
			if (newVal%20== 0){
				//tell google whatever val we have
				Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_HAPPY_200", newVal);
			}
			
			newVal = ((double)happyMonstersCount*100.0)/300.0;
			if (newVal%20== 0){
				//tell google whatever val we have
				Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_HAPPY_300", newVal);
			}
		}else if (happyMonstersCount<300){
			double newVal = ((double)happyMonstersCount*100.0)/300.0;
			if (newVal%20== 0){
				//tell google whatever val we have
				Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_HAPPY_300", newVal);
			}
		}
		
		
		// Each reached tier, from the top down, gets a completion report through
		// markAchievementComplete if its verify flag is not 1. A single call at 120 therefore
		// sends the 100, 50 and 25 tiers. Below 25 the method returns at the else.
		if (happyMonstersCount>=300){
			lIdToUpdate=4;
			if (Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[lIdToUpdate] != 1){
				lAchievementId="ACHIEVEMENT_ID_HAPPY_300";
				markAchievementComplete(lAchievementId,lIdToUpdate);
			}
		}
		if (happyMonstersCount>=200){
			lIdToUpdate=3;
			if (Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[lIdToUpdate] != 1){
				lAchievementId="ACHIEVEMENT_ID_HAPPY_200";
				markAchievementComplete(lAchievementId,lIdToUpdate);
			}
		}
		if (happyMonstersCount>=100){
			lIdToUpdate=2;
			if (Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[lIdToUpdate] != 1){
				lAchievementId="ACHIEVEMENT_ID_HAPPY_100";
				markAchievementComplete(lAchievementId,lIdToUpdate);
			}
		}
		if (happyMonstersCount>=50){
			lIdToUpdate=1;
			if (Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[lIdToUpdate] != 1){
				lAchievementId="ACHIEVEMENT_ID_HAPPY_50";
				markAchievementComplete(lAchievementId,lIdToUpdate);
			}
		}
		if (happyMonstersCount>=25){
			lIdToUpdate=0;
			if (Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[lIdToUpdate] != 1){
				lAchievementId="ACHIEVEMENT_ID_HAPPY_25";
				markAchievementComplete(lAchievementId,lIdToUpdate);
			}
		}else{
			return;
		}
		// lIdToUpdate and lAchievementId now hold the 25 tier, the last one set above, and that
		// tier is reported again while its flag is still not 1.
		if (Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[lIdToUpdate] != 1){
			try{
				Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgressHappyMonsters(lAchievementId, 100.0, lIdToUpdate);
			}catch (Exception e){
			
			}
		}
	}
	
	/// <summary>
	/// Sends a 100 percent report for one bubble tier, with indices 0 to 4 standing for 25 to 300.
	/// It skips the report when happyBubbleMonstersCountAchVerify at that index is 1. It checks
	/// only the bubble verify array, so it suits bubble tiers only.
	/// </summary>
	public void markAchievementComplete(string achievementId, int verifyIdToUpdate){
		if (Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[verifyIdToUpdate] != 1){
			try{
				Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgressHappyMonsters(achievementId, 100.0, verifyIdToUpdate);
			}catch (Exception e){
			
			}
		}
	}
	
	/// <summary>
	/// Reports world-complete progress for a level passed in by setMaxLevel. Levels 25, 50, 75 and
	/// 100 report no partial value and go straight to the full check of their world and every
	/// earlier one; level 50, for example, checks worlds 0 and 1.
	/// </summary>
	public void updateWorldCompleteAchievement (int level){
		int lLastWorldToCheck = -1;
		if (level == 100){
			lLastWorldToCheck=3;
		}else if (level == 75){
			lLastWorldToCheck=2;
		}else if (level == 50){
			lLastWorldToCheck=1;
		}else if (level == 25){
			lLastWorldToCheck=0;
		}else{
			// For a level that is not the last one of a world, progress is its position in the
			// world as a percentage of 25. Only every fifth level is reported: level 30 gives
			// (5*100)/25=20, level 33 gives 32 and sends nothing. lLastWorldToCheck is then set to
			// the last earlier world, so those worlds get rechecked as well.
			double newVal = ((level%25)*100)/25.0;
			if (newVal%20== 0){
				if (level < 25){
					Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_WORLD1_COMPLETE", newVal);
				}else if (level < 50){
					Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_WORLD2_COMPLETE", newVal);
					lLastWorldToCheck=0;
				}else if (level < 75){
					Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_WORLD3_COMPLETE", newVal);
					lLastWorldToCheck=1;
				}else if (level < 100){
					Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_WORLD4_COMPLETE", newVal);
					lLastWorldToCheck=2;
				}
			}
		}
		
		// lLastWorldToCheck is -1 when nothing was reported, which skips the loop. Otherwise every
		// world up to that index is scanned for a star on each of its 25 levels.
		for (int i=0;i<=lLastWorldToCheck;i++){
			bool lHasCompleteWorldBeenBeat = true;
			for (int j=1;j<=25;j++){
				// currLevel is a zero-based index, so world 1 spans indices 25 to 49. Indices 0
				// and 1, which are levels 1 and 2, are excused from the star test, so world 0
				// counts as beaten without stars there.
				int currLevel = (25*i)+j-1;
				if (gStars[currLevel] <= 0 && currLevel != 0 && currLevel != 1){
					lHasCompleteWorldBeenBeat = false;
					break;
				}
			}
			// A world with a star on every checked level gets a 100 percent report with its world
			// index, unless worldCompleteAchVerify for that world is already 1.
			if (lHasCompleteWorldBeenBeat && Singleton<GameManager>.Instance.worldCompleteAchVerify[i] != 1){
				
				string lworldCompleteAchId = getWorldCompleteAchievementId(i);
				
				try{
					Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgressWorldComplete(lworldCompleteAchId, 100.0, i);
				}catch (Exception e){
				
				}
			}
		}
	}
	
	/// <summary>
	/// Called from updateScore once a world total reaches 15. Below 75, the world's progress toward
	/// 75 stars is reported at multiples of 20 percent: totals of 15, 30, 45 and 60 send 20, 40, 60
	/// and 80, while 16 sends nothing.
	/// </summary>
	public void updateStarAchievement (int worldNum,int stars){
		string lStarsAchId;
		if (stars<75){
			double newVal = ((double)stars*100.0)/75.0;
			if (newVal%20== 0){
				//tell google whatever val we have
				if (worldNum==0){
					Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_WORLD1_STARS", newVal);
				}else if (worldNum==1){
					Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_WORLD2_STARS", newVal);
				}else if (worldNum==2){
					Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_WORLD3_STARS", newVal);
				}else if (worldNum==3){
					Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgress("ACHIEVEMENT_ID_WORLD4_STARS", newVal);
				}
			}
		}
				
		// Completion is checked from 25 stars on. A call for world 1, 2 or 3 with 75 or more
		// rechecks all three of those worlds and reports each one at 75 or above whose stars75
		// flag is not 1. World 0 is checked on every such call, whatever the world, and needs only
		// 69 stars.
		if (stars >= 25 && worldNum<Constants.NO_OF_WORLDS){
			if (stars >= 75 && worldNum>0){
				for (int i = 1; i <= 3;i++){
					if (worldStars[i] >= 75 && Singleton<GameManager>.Instance.stars75ListAchVerify[i] != 1){
						// getStarsAchievementId receives the caller's stars rather than
						// worldStars[i]. Both are at least 75 in this branch, so it returns the
						// world's id.
						lStarsAchId = getStarsAchievementId(i,stars);
						try{
							Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgressWorldAbsolute(lStarsAchId, 100.0, i);
						}catch (Exception e){
						
						}
					}
				}
				
				
			}
			if (worldStars[0] >= 69){
				if (Singleton<GameManager>.Instance.stars75ListAchVerify[0] != 1){
					lStarsAchId = getStarsAchievementId(0,worldStars[0]);
					try{
						Singleton<AndroidLeaderboardManager>.Instance.reportAchievementProgressWorldAbsolute(lStarsAchId, 100.0, 0);
					}catch (Exception e){
					
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Maps world index 0 to 3 to its completion id. Any other index returns the placeholder BLAH.
	/// </summary>
	private string getWorldCompleteAchievementId(int worldNum){
		string lWorldCompleteAchievement="BLAH";
		if (worldNum == 0){
			lWorldCompleteAchievement="ACHIEVEMENT_ID_WORLD1_COMPLETE";
		}
		if (worldNum == 1){
			lWorldCompleteAchievement="ACHIEVEMENT_ID_WORLD2_COMPLETE";
		}
		if (worldNum == 2){
			lWorldCompleteAchievement="ACHIEVEMENT_ID_WORLD3_COMPLETE";
		}
		if (worldNum == 3){
			lWorldCompleteAchievement="ACHIEVEMENT_ID_WORLD4_COMPLETE";
		}
		return lWorldCompleteAchievement;
	}
	/// <summary>
	/// Returns a world's star id only when stars meets that world's threshold: 69 for world 0 and
	/// 75 for the others. Otherwise it returns BLAH. The callers above check these thresholds
	/// before calling.
	/// </summary>
	private string getStarsAchievementId(int worldNum,int stars){
		string lStarsAchId = "BLAH";
			if (worldNum==0){
				if (stars >=69){
					lStarsAchId="ACHIEVEMENT_ID_WORLD1_STARS";
				}
			}
			if (worldNum==1){
				if (stars >= 75){
					lStarsAchId="ACHIEVEMENT_ID_WORLD2_STARS";
				}
			}
			if (worldNum==2){
				if (stars >= 75){
					lStarsAchId="ACHIEVEMENT_ID_WORLD3_STARS";
				}
			}
			if (worldNum==3){
				if (stars >= 75){
					lStarsAchId="ACHIEVEMENT_ID_WORLD4_STARS";
				}
			}
		return lStarsAchId;
	}
	
	
	
	/// <summary>
	/// Reloads MAIN only when an object tagged SkipLevelButton is present; otherwise it does
	/// nothing.
	/// </summary>
	public void reloadHome(){
		if (GameObject.FindWithTag ("SkipLevelButton")) {
			SceneManager.LoadScene("MAIN");
		}
	}
	
	/// <summary>
	/// Reloads LEVELSELECTSCENE only when an object tagged LevelSelectionPanel is present.
	/// </summary>
	public void reloadLevelSelectionGrid(){
		if (GameObject.FindWithTag ("LevelSelectionPanel")) {
			SceneManager.LoadScene("LEVELSELECTSCENE");
		}
	}
	
	
	private void setBool(string name,bool value){
		PlayerPrefs.SetInt(name,(value?1:0));
	}
	
	/// <summary>
	/// Returns true only for a stored 1. A missing key reads as PlayerPrefs' default of 0 and gives
	/// false.
	/// </summary>
	private bool getBool(string name){
		if (PlayerPrefs.GetInt(name) == 1){
			return true;
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// Copies every key written by Save and SaveAchievements back into the fields. A field is
	/// touched only when its key exists, so on a first run the defaults from Start remain. The
	/// arrays it writes into must already be allocated, which is why Start builds them before
	/// calling Load.
	/// </summary>
	public void loadPlayerPrefs(){
		if (PlayerPrefs.HasKey("currLevel")){
			Singleton<GameManager>.Instance.selectedLevel = PlayerPrefs.GetInt("currLevel");
		}
		if (PlayerPrefs.HasKey("soundEnabled")){
			Singleton<GameManager>.Instance.soundEnabled = (PlayerPrefs.GetInt("soundEnabled")==1?true:false);
		}
		if (PlayerPrefs.HasKey("musicEnabled")){
			Singleton<GameManager>.Instance.musicEnabled = (PlayerPrefs.GetInt("musicEnabled")==1?true:false);
		}
		if (PlayerPrefs.HasKey("maxLevelAchieved")){
			Singleton<GameManager>.Instance.maxLevelAchieved = PlayerPrefs.GetInt("maxLevelAchieved");
		}
		if (PlayerPrefs.HasKey("launch")){
			Singleton<GameManager>.Instance.launch = (PlayerPrefs.GetInt("launch")==1?true:false);
		}
		
		for (int i = 0; i < Constants.MAX_LEVELS;i++){
			if (PlayerPrefs.HasKey("scores"+i)){
				Singleton<GameManager>.Instance.gScores[i] = PlayerPrefs.GetInt("scores"+i);
			}
		}
		
		for (int i  = 0; i < Constants.MAX_LEVELS;i++){
			if (PlayerPrefs.HasKey("stars"+i)){
				Singleton<GameManager>.Instance.gStars[i] = PlayerPrefs.GetInt("stars"+i);
			}
		}
		
		for (int i=0;i<2;i++){
			if (PlayerPrefs.HasKey("rewardsGivenAway"+i)){
				Singleton<GameManager>.Instance.gRewardsGivenAway[i] = (PlayerPrefs.GetInt("rewardsGivenAway"+i)==1?true:false);
			}
		}
		
		for (int i=0;i<Constants.NO_OF_WORLDS;i++){
			if (PlayerPrefs.HasKey("smallStarsOpened"+i)){
				Singleton<GameManager>.Instance.smallStarsOpened[i] = (PlayerPrefs.GetInt("smallStarsOpened"+i)==1?true:false);
			}
		}
		for (int i=0;i<Constants.NO_OF_WORLDS;i++){
			
			if (PlayerPrefs.HasKey("largeStarsOpened"+i)){
				Singleton<GameManager>.Instance.largeStarsOpened[i] = (PlayerPrefs.GetInt("largeStarsOpened"+i)==1?true:false);
			}
		}
		
		for (int j=0;j<Constants.NO_OF_WORLDS;j++){
			if (PlayerPrefs.HasKey("worldStars"+j)){
				Singleton<GameManager>.Instance.worldStars[j] = PlayerPrefs.GetInt("worldStars"+j);
			}
		}
		if (PlayerPrefs.HasKey("happyBubbleMonstersCountAch")){
			Singleton<GameManager>.Instance.happyBubbleMonstersCountAch = PlayerPrefs.GetInt("happyBubbleMonstersCountAch"); 
		}
		if (PlayerPrefs.HasKey("spikyBeatenCountAch")){
			Singleton<GameManager>.Instance.spikyBeatenCountAch = PlayerPrefs.GetInt("spikyBeatenCountAch");
		}
		if (PlayerPrefs.HasKey("happyMagicMonstersCountAch")){
			Singleton<GameManager>.Instance.happyMagicMonstersCountAch = PlayerPrefs.GetInt("happyMagicMonstersCountAch");
		}
		for (int j=0;j<Constants.NO_OF_WORLDS;j++){
			if (PlayerPrefs.HasKey("stars25ListAchVerify"+j)){
				Singleton<GameManager>.Instance.stars25ListAchVerify[j] = PlayerPrefs.GetInt("stars25ListAchVerify"+j);
			}
		}
		for (int j=0;j<Constants.NO_OF_WORLDS;j++){
			if (PlayerPrefs.HasKey("stars50ListAchVerify"+j)){
				Singleton<GameManager>.Instance.stars50ListAchVerify[j] = PlayerPrefs.GetInt("stars50ListAchVerify"+j);
			}
		}
		for (int j=0;j<Constants.NO_OF_WORLDS;j++){
			if (PlayerPrefs.HasKey("stars75ListAchVerify"+j)){
				Singleton<GameManager>.Instance.stars75ListAchVerify[j] = PlayerPrefs.GetInt("stars75ListAchVerify"+j);
			}
		}
		for (int j=0;j<Constants.NO_OF_WORLDS;j++){
			if (PlayerPrefs.HasKey("worldCompleteAchVerify"+j)){
				Singleton<GameManager>.Instance.worldCompleteAchVerify[j] = PlayerPrefs.GetInt("worldCompleteAchVerify"+j);
			}
		}
		for (int j=0;j<Constants.HAPPY_BUBBLE_MONSTERS_ACHIEVEMENT_CATEGORIES;j++){
			if (PlayerPrefs.HasKey("happyBubbleMonstersCountAchVerify"+j)){
				Singleton<GameManager>.Instance.happyBubbleMonstersCountAchVerify[j] = PlayerPrefs.GetInt("happyBubbleMonstersCountAchVerify"+j);
			}
		}
		for (int j=0;j<Constants.HAPPY_MAGIC_MONSTERS_ACHIEVEMENT_CATEGORIES;j++){
			if (PlayerPrefs.HasKey("happyMagicMonstersCountAchVerify"+j)){
				Singleton<GameManager>.Instance.happyMagicMonstersCountAchVerify[j] = PlayerPrefs.GetInt("happyMagicMonstersCountAchVerify"+j);
			}
		}
		for (int j=0;j<Constants.SPIKY_BEATEN_ACHIEVEMENT_CATEGORIES;j++){
			if (PlayerPrefs.HasKey("spikyBeatenCountAchVerify"+j)){
				Singleton<GameManager>.Instance.spikyBeatenCountAchVerify[j] = PlayerPrefs.GetInt("spikyBeatenCountAchVerify"+j);
			}
		}
	}
	/// <summary>
	/// Loads the prefs first, then configures sound, then creates a new IAPHandler, then
	/// initialises AdvMgr.
	/// </summary>
	public static void Load(){
		Singleton<GameManager>.Instance.loadPlayerPrefs();
		configureSound();
		
		iapHandler = new IAPHandler();
		
		Singleton<AdvMgr>.Instance.init();
	}
	
	/// <summary>
	/// Returns the sum of best scores over all levels; levels never finished add their starting 0.
	/// </summary>
	public int getTotalScore(){
		int totalScore = 0;
		for (int i=0;i<Constants.MAX_LEVELS;i++){
			totalScore += gScores[i];
		}
		return totalScore;
	}
	
	
	/// <summary>
	/// Takes the first Canvas found in the scene and, if it carries a SoundHandler, asks that
	/// handler to initialise sound. At least one Canvas must exist, because index 0 is read before
	/// the null test.
	/// </summary>
	private static void configureSound(){
		Canvas canvasObj = (FindSceneObjectsOfType(typeof(Canvas)) as Canvas[])[0];
		if (canvasObj != null){
			SoundHandler handler = (canvasObj.GetComponent(typeof(SoundHandler)) as SoundHandler);
			if (handler){
				handler.initializeSound();	
			}
		}
	}
	
	/// <summary>
	/// Plays the click sound and loads PLAYSCENE whatever the selected level.
	/// </summary>
	public void LoadScene () {
			Singleton<GameManager>.Instance.playButtonClick();
			if (Singleton<GameManager>.Instance.selectedLevel > 50){
				SceneManager.LoadScene("PLAYSCENE");
			}else{
				SceneManager.LoadScene("PLAYSCENE");
			}
	}
	
	/// <summary>
	/// Advances through setLevel, which saves and wraps a value past Constants.MAX_LEVELS back to
	/// level 1, then loads PLAYSCENE. Going through setLevel also updates lastSelectedLevel, which
	/// is how switchBackMusic notices the change.
	/// </summary>
	public void LoadNextScene () {
			int nextLevel = Singleton<GameManager>.Instance.selectedLevel +1;
			Singleton<GameManager>.Instance.setLevel(nextLevel);	
			nextLevel = Singleton<GameManager>.Instance.selectedLevel;
			if (nextLevel > 50){
				SceneManager.LoadScene("PLAYSCENE");
			}else{
				SceneManager.LoadScene("PLAYSCENE");
			}
	}	
	
	/// <summary>
	/// Run by Invoke half a second after Awake. It creates four level tracks and the menu track as
	/// children of this object and caches their AudioSources. Slot 1 comes from BackgroundMusic_6,
	/// slot 2 from _2, slot 3 from _5 and slot 4 from _4. Until it runs, backAudio1 to backAudio4
	/// and menuBackAudio are null.
	/// </summary>
	private void instantiateBackMusic(){
		string path = "audio/BackgroundMusic_6";
		string path3 = "audio/BackgroundMusic_4";
		string path4 = "audio/BackgroundMusic_5";
		string path2 = "audio/BackgroundMusic_2";
		backMusic1 = Instantiate(Resources.Load (path, typeof(GameObject))) as GameObject;
		backMusic1.transform.parent = Singleton<GameManager>.Instance.transform;
		backAudio1 = backMusic1.GetComponent<AudioSource>();
		
		backMusic2 = Instantiate(Resources.Load (path2, typeof(GameObject))) as GameObject;
		backMusic2.transform.parent = Singleton<GameManager>.Instance.transform;
		backAudio2 = backMusic2.GetComponent<AudioSource>();
		
		backMusic3 = Instantiate(Resources.Load (path4, typeof(GameObject))) as GameObject;
		backMusic3.transform.parent = Singleton<GameManager>.Instance.transform;
		backAudio3 = backMusic3.GetComponent<AudioSource>();
		
		backMusic4 = Instantiate(Resources.Load (path3, typeof(GameObject))) as GameObject;
		backMusic4.transform.parent = Singleton<GameManager>.Instance.transform;
		backAudio4 = backMusic4.GetComponent<AudioSource>();
		
		this.menuBackMusic = Instantiate(Resources.Load ("audio/MenuMusic", typeof(GameObject))) as GameObject;
		menuBackMusic.transform.parent = Singleton<GameManager>.Instance.transform;
		menuBackAudio = menuBackMusic.GetComponent<AudioSource>();
		
		// The first track is chosen here, once the sources exist.
		switchBackMusic();
	}
	
	/// <summary>
	/// Picks the track by world. It acts only when selectedLevel differs from lastSelectedLevel and
	/// the world index differs from prevMusicIndex. The old track is stopped, but the new one is
	/// not started here; resumeBackMusic calls Play right after.
	/// </summary>
	public void switchBackMusic(){
		if (isNewLevel()){
			
			// For example, level 26 gives (25)/25 = 1, which selects backAudio2; level 100 gives
			// 3.
			int newBMusic = (Singleton<GameManager>.Instance.selectedLevel-1)/25;
			if (prevMusicIndex != newBMusic){
				if (backAudio){
					backAudio.Stop();
				}
				switch (newBMusic){
					case 0:
						Singleton<GameManager>.Instance.bMusic = _Enums.BackMusic.FUNKY_PIANO;
						backAudio = backAudio1;
						break;
					case 1:
						Singleton<GameManager>.Instance.bMusic = _Enums.BackMusic.HAPPY_WHISTLE;
						backAudio = backAudio2;
						break;
					case 2:
						Singleton<GameManager>.Instance.bMusic = _Enums.BackMusic.MARIMBA;
						backAudio = backAudio3;
						break;
					case 3:
						Singleton<GameManager>.Instance.bMusic = _Enums.BackMusic.WHISTLE_TWO;
						backAudio = backAudio4;
						break;
				}
				prevMusicIndex = newBMusic;
			}
		}
	}
	
	/// <summary>
	/// Immediate form of the fade: it sets the volume to 0.2 and pauses at once, ignoring rate.
	/// backAudio must already be set.
	/// </summary>
	public void pauseBackMusicNow(float rate){
		if (Singleton<GameManager>.Instance.musicEnabled  ){	
			pause = true;
			backAudio.volume = 0.2f;
			backAudio.Pause();
		}
	}
	
	/// <summary>
	/// Performs one fade step and is called every frame from Update while pause is true. The volume
	/// drops by rate times the frame time until it is at or below 0.2, then the source pauses, and
	/// later calls keep pausing it. With music disabled the call does nothing.
	/// </summary>
	public void pauseBackMusic(float rate){
		if (Singleton<GameManager>.Instance.musicEnabled  ){	
			pause = true;
			ratePauseMusic = rate;
			if (backAudio) {            
				float vol = backAudio.volume;
				if (vol > 0.2){
					vol=vol-rate*Time.deltaTime;	
					backAudio.volume = vol;
				}
				if (vol <= 0.2){
					backAudio.Pause();
				}
			}
		}
	}
	
	/// <summary>
	/// Menu counterpart with a fixed rate of 0.9 per second, so a fade from 0.8 to 0.2 takes about
	/// two thirds of a second. Unlike pauseBackMusic, it runs whether music is enabled or not.
	/// </summary>
	public void pauseMenuBackMusic(){
		menuPause = true;
		if (menuBackAudio) {            
			float vol = menuBackAudio.volume;
			if (vol > 0.2){
				vol=vol-(float)((0.9)*Time.deltaTime);	
				menuBackAudio.volume = vol;
			}
			if (vol <= 0.2){
				menuBackAudio.Pause();
			}
		}
	}
	
	/// <summary>
	/// To restart the menu track, a caller must call this directly while menuPause is true: Play
	/// runs once and menuPause is cleared. Update reaches it only with menuPause false, and then it
	/// just raises the volume by 0.5 per second up to 0.8, which takes 1.2 seconds from 0.2.
	/// </summary>
	public void resumeMenuBackMusic(){ 
		if (Singleton<GameManager>.Instance.musicEnabled && menuBackAudio){
			if (menuPause){
				menuBackAudio.Play();
			}
			menuPause = false;
			float vol = menuBackAudio.volume;
			if (vol < 0.8){
				vol=vol+(float)(0.5*Time.deltaTime);	
				menuBackAudio.volume = vol;
			}
		} 
	} 
	
	/// <summary>
	/// Returns true when selectedLevel differs from lastSelectedLevel. setLevel sets
	/// lastSelectedLevel to the prior level on every real change.
	/// </summary>
	private bool isNewLevel(){
		bool newLevel = false;
		if (Singleton<GameManager>.Instance.lastSelectedLevel != Singleton<GameManager>.Instance.selectedLevel){
			newLevel = true;	
		}
		return newLevel;
	}
	
	/// <summary>
	/// Called directly while pause is true, it reselects the track for the current world, calls
	/// Play and clears pause. After that, Update keeps calling it to raise the volume by 0.5 per
	/// second up to 0.8. Update alone never reaches the Play branch, because it calls this only
	/// when pause is already false.
	/// </summary>
	public void resumeBackMusic(){
		
		if (Singleton<GameManager>.Instance.musicEnabled && backAudio ){
			if (pause){
				switchBackMusic();
				backAudio.Play();
				
			}
			pause = false;
			
			float vol = backAudio.volume;
			if (vol < 0.8){
				vol=vol+(float)(0.5*Time.deltaTime);	
				backAudio.volume = vol;
			}
		}
	}
	
	/// <summary>
	/// Creates an ErrorPanel and hands msg to its TheStart method through SendMessage. It then
	/// attaches the panel, on the Player sorting layer, to the last Canvas whose GameObject name
	/// contains Canvas. The panel needs its own Canvas component for the sorting-layer line. With
	/// no matching canvas in the scene, the panel is destroyed and nothing shows.
	/// </summary>
	public void loadErrorPanel(String msg){
		errorPanel = Instantiate(Resources.Load("levels/ErrorPanel", typeof(GameObject))) as GameObject ;
		if (!errorPanel){
			 Debug.Log("errorPanel NOT created");
			return ;	
		}
		errorPanel.SendMessage("TheStart",msg);
		var canvasList = FindSceneObjectsOfType(typeof(Canvas));
		Canvas cv = null;
		foreach (Canvas item in canvasList)
         {
             if(item.gameObject.name.Contains("Canvas"))
             {
               cv = item;
             }
         }
	 	if (cv!= null) {
			errorPanel.transform.SetParent(cv.transform, false);
			errorPanel.transform.GetComponent<Canvas>().sortingLayerName = "Player";
		}else{
			Destroy(errorPanel);	
		}
	}

	/// <summary>
	/// Runs both fades every frame: exactly one level-music branch and one menu branch runs, chosen
	/// by pause and menuPause. The two flags are independent, so level music and menu music can
	/// fade in opposite directions at the same time.
	/// </summary>
	void Update(){
		if (pause ){
			pauseBackMusic(ratePauseMusic);	
		}
		
		if (!pause){
			resumeBackMusic();
		}
		
		if(menuPause){
			pauseMenuBackMusic();
		}
		
		if(!menuPause){
			resumeMenuBackMusic();
		}
	}

	void OnApplicationPause (bool pause) {
	}

	/// <summary>
	/// Delays track creation by half a second with Invoke and starts the leaderboard login. Code
	/// that runs before the Invoke fires sees backAudio1 to backAudio4 as null.
	/// </summary>
	void Awake(){
		Singleton<GameManager>.Instance.Invoke("instantiateBackMusic",0.5f);
		Singleton<AndroidLeaderboardManager>.Instance.Login();
	}
	
	public void rateRTBPrompt(){	
		Debug.Log("in rateRTBPrompt");
		UniRate.Instance.PromptIfNetworkAvailable();	
	}
	
	public void didSignificantEventForRate(){
	}
	
	/// <summary>
	/// Creates the button, level-select and timer clip objects under this object and caches their
	/// sources. The level-select and timer sources are lowered by 0.6 and 0.7 from the volumes set
	/// on their prefabs; the button source keeps its own volume.
	/// </summary>
	private void initializeClickSound(){
		buttonClickSound = Instantiate(Resources.Load("levels/buttonClickSound", typeof(GameObject)))as GameObject;
		buttonClickSound.transform.SetParent(transform, false);
		buttonClickAudio = buttonClickSound.GetComponent<AudioSource>();
		buttonClickAudio.volume = buttonClickAudio.volume;
		
		levelSelectSound = Instantiate(Resources.Load("levels/levelSelectSound", typeof(GameObject)))as GameObject;
		levelSelectSound.transform.SetParent(transform, false);
		levelSelectAudio = levelSelectSound.GetComponent<AudioSource>();
		levelSelectAudio.volume = (levelSelectAudio.volume - 0.6f);
		
		timerUpSound = Instantiate(Resources.Load("levels/timerUpSound", typeof(GameObject)))as GameObject;
		timerUpSound.transform.SetParent(transform, false);
		timerUpAudio = timerUpSound.GetComponent<AudioSource>();
		timerUpAudio.volume = (timerUpAudio.volume - 0.7f);
	}
	
	/// <summary>
	/// Builds every default before any saved data is read: it sizes the arrays from Constants and
	/// fills the level lists and unlock thresholds. The fixed writes up to index 3 need
	/// Constants.NO_OF_WORLDS to be at least 4.
	/// </summary>
	public void Start () {
		// Clearing gLevelPanel makes createLevelPanel at the end build a fresh panel.
		gLevelPanel = null;
		initializeClickSound();
		
		worldNames = new string[Constants.NO_OF_WORLDS];
		worldNames[0] = "Blue Reef";
		worldNames[1] = "Glazed Slopes";
		worldNames[2] = "Hill Grove";
		worldNames[3] = "Celestial Spell";
		
		smallStarsOpened = new bool[Constants.NO_OF_WORLDS];
		for (int i=0;i<Constants.NO_OF_WORLDS;i++){
			smallStarsOpened[i]=false;
		}
		
		largeStarsOpened = new bool[Constants.NO_OF_WORLDS];
		for (int i=0;i<Constants.NO_OF_WORLDS;i++){
			largeStarsOpened[i]=false;
		}
		// Only world 0 starts with both star unlocks opened; saved flags replace these values in
		// Load.
		smallStarsOpened[0]=true;
		largeStarsOpened[0]=true;
		
		// Stars needed per world for the small and large unlocks, with world 0 needing none.
		smallLevelUnlockStarsRequired = new int[Constants.NO_OF_WORLDS];
		smallLevelUnlockStarsRequired[0]=0;
		smallLevelUnlockStarsRequired[1]=25;
		smallLevelUnlockStarsRequired[2]=70;
		smallLevelUnlockStarsRequired[3]=115;
		
		largeLevelUnlockStarsRequired = new int[Constants.NO_OF_WORLDS];
		largeLevelUnlockStarsRequired[0]=0;
		largeLevelUnlockStarsRequired[1]=45;
		largeLevelUnlockStarsRequired[2]=90;
		largeLevelUnlockStarsRequired[3]=135;
		
		gScores = new int[Constants.MAX_LEVELS];
		for (int i = 0; i < Constants.MAX_LEVELS;i++){
			gScores[i] = 0;
		}
		gStars = new int[Constants.MAX_LEVELS];
		for (int i = 0; i < Constants.MAX_LEVELS;i++){
			gStars[i] = 0;
		}
		
		worldStars = new int[Constants.NO_OF_WORLDS];
		for (int i = 0; i < Constants.NO_OF_WORLDS;i++){
			worldStars[i] = 0;
		}
		stars25ListAchVerify = new int[Constants.NO_OF_WORLDS];
		for (int i = 0; i < Constants.NO_OF_WORLDS;i++){
			stars25ListAchVerify[i] = 0;
		}
		
		stars50ListAchVerify = new int[Constants.NO_OF_WORLDS];
		for (int i = 0; i < Constants.NO_OF_WORLDS;i++){
			stars50ListAchVerify[i] = 0;
		}
		stars75ListAchVerify = new int[Constants.NO_OF_WORLDS];
		for (int i = 0; i < Constants.NO_OF_WORLDS;i++){
			stars75ListAchVerify[i] = 0;
		}
		worldCompleteAchVerify = new int[Constants.NO_OF_WORLDS];
		for (int i = 0; i < Constants.NO_OF_WORLDS;i++){
			worldCompleteAchVerify[i] = 0;
		}
		happyBubbleMonstersCountAchVerify = new int[Constants.HAPPY_BUBBLE_MONSTERS_ACHIEVEMENT_CATEGORIES];
		for (int i = 0; i < Constants.HAPPY_BUBBLE_MONSTERS_ACHIEVEMENT_CATEGORIES;i++){
			happyBubbleMonstersCountAchVerify[i] = 0;
		}
		happyMagicMonstersCountAchVerify = new int[Constants.HAPPY_MAGIC_MONSTERS_ACHIEVEMENT_CATEGORIES];
		for (int i = 0; i < Constants.HAPPY_MAGIC_MONSTERS_ACHIEVEMENT_CATEGORIES;i++){
			happyMagicMonstersCountAchVerify[i] = 0;
		}
		spikyBeatenCountAchVerify = new int[Constants.SPIKY_BEATEN_ACHIEVEMENT_CATEGORIES];
		for (int i = 0; i < Constants.SPIKY_BEATEN_ACHIEVEMENT_CATEGORIES;i++){
			spikyBeatenCountAchVerify[i] = 0;
		}
		
		
		timerLevelList = new List<int>();
		timerLevelList.Add(26);
		timerLevelList.Add(36);
		timerLevelList.Add(42);
		timerLevelList.Add(52);
		timerLevelList.Add(62);
		timerLevelList.Add(70);
		timerLevelList.Add(76);
		timerLevelList.Add(88);
		
		coolList = new List<int>();
		coolList.Add(31);
		coolList.Add(43);
		coolList.Add(48);
		coolList.Add(54);
		coolList.Add(60);
		coolList.Add(67);
		coolList.Add(79);
		coolList.Add(81);
		coolList.Add(95);
		coolList.Add(100);
		speedDiffList = new List<int>();
		speedDiffList.Add(73);
		speedDiffList.Add(83);
		
		shieldRewardLevels = new List<int>();
		shieldRewardLevels.Add(3);
		shieldRewardLevels.Add(5);
		shieldRewardLevels.Add(11);
		
		snailRewardLevels = new List<int>();
		snailRewardLevels.Add(4);
		snailRewardLevels.Add(8);
		snailRewardLevels.Add(16);
		
		skipRewardLevels=new List<int>();
		skipRewardLevels.Add(6);
		skipRewardLevels.Add(9);
		
		
		levelsWithHelpScreen = new List<int>();
		levelsWithHelpScreen.Add(1);
		levelsWithHelpScreen.Add(2);
		levelsWithHelpScreen.Add(3);
		levelsWithHelpScreen.Add(16);
		levelsWithHelpScreen.Add(23);
		levelsWithHelpScreen.Add(26);
		levelsWithHelpScreen.Add(36);
		levelsWithHelpScreen.Add(31);
		levelsWithHelpScreen.Add(43);
		levelsWithHelpScreen.Add(73);
		levelsWithHelpScreen.Add(83);
		
		// Exactly two reward flags, matching the fixed loop bound of 2 in Save and
		// loadPlayerPrefs.
		gRewardsGivenAway = new bool[2];
		gRewardsGivenAway[0]=false;
		gRewardsGivenAway[1]=false;
		achievementsUnlockedDisplay = new List<string>();
		
		// Load must stay after the allocations above, because loadPlayerPrefs writes into these
		// arrays by index.
		Load();
		
		
		// Two seconds later loadPlayerPrefs runs again on its own, without the sound, purchase and
		// ad setup in Load. A field changed in the meantime but not saved is overwritten by its
		// stored value.
		Invoke("loadPlayerPrefs",2.0f);
		
		createLevelPanel();
	}
	
	/// <summary>
	/// Plays only when soundEnabled is set. The source comes from initializeClickSound in Start, so
	/// this needs Start to have run.
	/// </summary>
	public void playButtonClick(){
		if (Singleton<GameManager>.Instance.soundEnabled ){
			buttonClickAudio.Play();
		}
	}
	
	public void playLevelSelectSound(){
		if (Singleton<GameManager>.Instance.soundEnabled ){
			levelSelectAudio.Play();
		}
	}
	
	public void playTimerUpSound(){
		if (Singleton<GameManager>.Instance.soundEnabled ){
			timerUpAudio.Play();
		}
	}
	
	/// <summary>
	/// Stops the clip regardless of soundEnabled, so it also silences a clip started before sound
	/// was switched off.
	/// </summary>
	public void stopTimerUpSound(){
		timerUpAudio.Stop();
	}
	/// <summary>
	/// When level is a new maximum, it saves and, if that level already holds a star, checks
	/// world-complete progress. A level at or below the current maximum triggers a recheck only
	/// when it closes a world (25, 50, 75 or 100), so replaying level 50 with a maximum of 80
	/// checks worlds 0 and 1.
	/// </summary>
	public void setMaxLevel(int level){
		if (Singleton<GameManager>.Instance.maxLevelAchieved < level){
			Singleton<GameManager>.Instance.maxLevelAchieved = level;
			Save();
			if (Singleton<GameManager>.Instance.gStars[level-1] > 0 ){
				updateWorldCompleteAchievement(level);
				SaveAchievements();
			}
		}else {
		    switch (level) 
			{
			   case 25:
			   case 50:
			   case 75:
			   case 100:
				updateWorldCompleteAchievement(level);
				SaveAchievements();	
				break;
			}
		}
	}
	
	/// <summary>
	/// lastSelectedLevel takes the previous level only when the level actually changes, and that
	/// difference is what isNewLevel and switchBackMusic look for. Levels above
	/// Constants.MAX_LEVELS wrap to 1. Every call saves, and any level above 5 starts a new review
	/// request.
	/// </summary>
	public void setLevel(int level){
		if (Singleton<GameManager>.Instance.selectedLevel != 1 || level != 1){
			if (Singleton<GameManager>.Instance.selectedLevel != level){
				Singleton<GameManager>.Instance.lastSelectedLevel = Singleton<GameManager>.Instance.selectedLevel;
			}
		}
		if (level <= Constants.MAX_LEVELS) {
			Singleton<GameManager>.Instance.selectedLevel = level;
		}else{
			Singleton<GameManager>.Instance.selectedLevel = 1;
		}

		if (Singleton<GameManager>.Instance.selectedLevel > 5)
		{
			StartCoroutine(RequestFlowOperationRoutine());
		}
		
		Save();
	}
	
	/// <summary>
	/// First half of the in-app review. It waits for RequestReviewFlow to finish and prints and
	/// stops on any error code. Otherwise it passes the returned PlayReviewInfo, with the same
	/// fresh ReviewManager, to a second coroutine that launches the flow.
	/// </summary>
	private  IEnumerator RequestFlowOperationRoutine()
	{
		print("requestFlowOperationRoutine");
		var _myReviewManager = new ReviewManager();		
		var requestFlowOperation = _myReviewManager.RequestReviewFlow();
		yield return requestFlowOperation;

		//--------------------------------------
		// Error with the reviews
		//--------------------------------------
		if (requestFlowOperation.Error != ReviewErrorCode.NoError)
		{
			print("review info error: " + requestFlowOperation.Error);
			yield break;
		}

		var _myPlayReviewInfo = requestFlowOperation.GetResult();
		StartCoroutine(LaunchFlowOperationRoutine(_myReviewManager, _myPlayReviewInfo));
	}

	/// <summary>
	/// Waits for LaunchReviewFlow to finish and prints the error code if it failed; nothing else in
	/// the game depends on the outcome.
	/// </summary>
	private  IEnumerator LaunchFlowOperationRoutine(ReviewManager _myReviewManager, PlayReviewInfo _myPlayReviewInfo)
	{
		print("launchFlowOperationRoutine");
		var launchFlowOperation = _myReviewManager.LaunchReviewFlow(_myPlayReviewInfo);
		yield return launchFlowOperation;

		//--------------------------------------
		// Error with the reviews
		//--------------------------------------
		if (launchFlowOperation.Error != ReviewErrorCode.NoError)
		{
			print("review launch error: " + launchFlowOperation.Error);
			yield break;
		}
		yield return null;
	}
}
