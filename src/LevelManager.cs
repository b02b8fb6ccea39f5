/*
 * Builds and runs one play level from the level number stored on the shared GameManager singleton.
 * Start picks and instantiates a level prefab from Resources, attaches the shared level panel to
 * its canvas, counts the tagged balls and sets the timer. updateBallsClicked is called for each
 * ball click or collision, and the first win or fail decides the outcome; displayGameOverPanel
 * then runs later through Invoke. Update applies the snail power-up once each time GameManager's
 * flag is raised.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics.Experimental;

using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using GoogleMobileAds;

using Soomla.Store;
using System;
using Soomla.Levelup;


public class LevelManager : MonoBehaviour
{

	public GameObject levelScene;
    public GameObject levelComponents;
    public GameObject levelPanel;
    public GameObject gameOverPanel;
    public GameObject[] balls; //stores all the balls of the level
    public GameObject helpPanel;

	public int totalBalls; //total number of balls in the current level
	public int ballsLeftToBeClicked; //number of balls left to be clicked to win
	public MonoSoundPlayer soundPlayer;
	public bool statusSet;

	//for score calculations
	public float startTime, endTime;
	public int starsTaken;
	public int numBallsClicked;
	public int numCoolBallsClicked;

	string resToLoad;
    private static System.Object _statusLock = new System.Object();

    public Sprite cloudMonsterDisappear1;
	public Sprite cloudMonsterDisappear2;
	public Sprite cloudMonsterDisappear3;

	public PlayPanelManager ppmScript;

	// Use this for initialization
	//adds the relevant components to the level, and initiates score calculation
	void Start()
	{
		initStart();
	}

	private void initStart()
	{
		GameManager.Instance.ballClickSoundInitialized = false;
		levelPanel = GameManager.Instance.getLevelPanel();
		int levelNo = getSelectedLevel();

		//load the level prefab
		if (levelNo <= 39)
			resToLoad = "final_levels/Canvas_Level_" + levelNo;

		// The blocks run in order and each later match overwrites resToLoad. Levels 1 to 40 load
		// Canvas_Level_(N-1), except 28, which loads 32, and 33, which loads 27. Levels 41 to 50
		// load Canvas_Level_41_(N-40), so level 45 loads Canvas_Level_41_5. Levels 51 to 90 load
		// N-11, so level 60 loads Canvas_Level_49. From level 91 the last block overwrites again,
		// so level 91 loads 81.
		if (levelNo <= 40)
		{
			int val = levelNo - 1;
			if (levelNo == 28)
				resToLoad = "final_levels/Canvas_Level_32";
			else if (levelNo == 33)
				resToLoad = "final_levels/Canvas_Level_27";
			else
				resToLoad = "final_levels/Canvas_Level_" + val;
		}

		if (levelNo > 40 && levelNo <= 50)
		{
			int val = levelNo - 40;
			resToLoad = "final_levels/Canvas_Level_41_" + val;
		}

		if (levelNo > 50)
		{
			int val = levelNo - 10 - 1;
			resToLoad = "final_levels/Canvas_Level_" + val;
		}

		if (levelNo >= 91)
		{
			int val = levelNo - 10;
			resToLoad = "final_levels/Canvas_Level_" + val;
		}

		levelComponents = Instantiate(Resources.Load(resToLoad, typeof(GameObject))) as GameObject;

		GameManager.Instance.resumeBackMusic();
        // The timer flags are set here, before loadCanvas calls the panel's initiateStart.
        InitiateTimersForLevels();
        GameManager.Instance.isPlaying = true;
		GameManager.Instance.oneBallClicked = false;
		GameManager.Instance.hasGameStarted = true;
		// Save persists this counter together with the flags above; the two resets after it are
		// not part of this save.
		GameManager.Instance.attemptsBeforeAd++; //increments after only start is clicked
		GameManager.Instance.collisionOccurred = false;
		GameManager.Instance.isSuccess = false;
		GameManager.Save();

		GameManager.Instance.lHappyMagicMonsterCount = 0;
		GameManager.Instance.videoThumbnail = null;
        
        loadCanvas();

		AnalyticsEvent.LevelStart(levelNo, "Level Start", null);
	}

	void loadCanvas()
	{
		// The level stays inactive while the camera and panel are attached. It is reactivated
		// before the ball search because FindGameObjectsWithTag returns only active objects.
		levelComponents.SetActive(false);

		Canvas canvas = levelComponents.GetComponent<Canvas>();
		if (canvas != null)
		{
			canvas.worldCamera = Camera.main;

			ppmScript = levelPanel.GetComponent<PlayPanelManager>();
            levelPanel.transform.SetParent(canvas.transform, false);
			levelPanel.SetActive(true);
			// Sibling order sets UI draw order; index 2 puts the panel third among the canvas
			// children, so later siblings draw over it.
			levelPanel.transform.SetSiblingIndex(2);
		}

		levelComponents.SetActive(true);
		levelComponents.transform.SetParent(levelScene.transform);

		balls = GameObject.FindGameObjectsWithTag("Ball");
		totalBalls = balls.Length;
		// updateBallsClicked counts this down, and reaching zero is the win condition.
		ballsLeftToBeClicked = totalBalls;

		// Paired with endTime in updateBallsClicked. For example, start 3.2 and end 15.9 give
		// (int)12.7 = 12 seconds for updateScore.
		startTime = Time.time;
		GameManager.Instance.newLevelScore = 0;
		GameManager.Instance.levelStarts++;

		hideMonstersAndArcs(canvas);

		initiateLevelPanel();

		// add star panel to the level
		int iteration = 0;
		// One counter is shared by both kinds of match, so at most two children are handled in
		// total. Each matching panel gets its Image hidden and a copy of the play panel's
		// background; each Text child is hidden. A name containing both "Panel" and "Text" uses up
		// both counts on one child.
		foreach (Transform child in canvas.transform)
		{
			if (child.gameObject.name.Contains("Panel") &&
				!child.gameObject.name.Contains("LevelPanel") &&
				!child.gameObject.name.Contains("Star"))
			{
                //background setting here
                child.GetComponent<Image>().enabled = false;
                GameObject bg = Instantiate(ppmScript.backgroundPanel, ppmScript.backgroundPanel.transform.position, ppmScript.backgroundPanel.transform.rotation);
                bg.transform.SetParent(child, false);
				iteration++;
				if(iteration >= 2) break;
			}
			if (child.gameObject.name.Contains("Text"))
			{
				child.gameObject.SetActive(false);
				iteration++;
				if(iteration >= 2) break;
			}
		}
	}

	void initiateLevelPanel()
	{
		ppmScript.initiateStart();
	}

	void hideMonstersAndArcs(Canvas canvas)
    {
		foreach (Transform child in canvas.transform)
		{
			// Only the children of a red_pend object are hidden, and the object itself stays
			// active; a StarPoints object is hidden whole.
			if (child.gameObject.name.Contains("red_pend"))
			{
				//hide parent's children
				foreach (Transform sprite in child)
				{
					sprite.gameObject.SetActive(false);
				}
			}
			if (child.gameObject.name.Contains("StarPoints"))
			{
				//hide stars
				child.gameObject.SetActive(false);
			}
		}
	}

	//reads the selected level no
	int getSelectedLevel()
	{
		return GameManager.Instance.selectedLevel;
	}

	//enables the timer and sets its limit for timed levels
	public void InitiateTimersForLevels()
	{
		int levelNo = getSelectedLevel();
		// Reset first, so any level missing from the switch has no timer. Levels 26, 36 and 42
		// allow 30 seconds, 52 allows 25, and 62, 70, 76 and 88 allow 20.
		GameManager.Instance.timerEnabled = false;

		switch (levelNo)
		{
			case 26:
				GameManager.Instance.timerEnabled = true;
				GameManager.Instance.maxTime = 30;
				break;
			case 36:
				GameManager.Instance.timerEnabled = true;
				GameManager.Instance.maxTime = 30;
				break;
			case 42:
				GameManager.Instance.timerEnabled = true;
				GameManager.Instance.maxTime = 30;
				break;
			case 52:
				GameManager.Instance.timerEnabled = true;
				GameManager.Instance.maxTime = 25;
				break;
			case 62:
				GameManager.Instance.timerEnabled = true;
				GameManager.Instance.maxTime = 20;
				break;
			case 70:
				GameManager.Instance.timerEnabled = true;
				GameManager.Instance.maxTime = 20;
				break;
			case 76:
				GameManager.Instance.timerEnabled = true;
				GameManager.Instance.maxTime = 20;
				break;
			case 88:
				GameManager.Instance.timerEnabled = true;
				GameManager.Instance.maxTime = 20;
				break;
		}
	}

    //instantiates game over panel
    void instantiateGameOverPanel()
	{
		gameOverPanel = Instantiate(Resources.Load("levels/GameOverPanel", typeof(GameObject))) as GameObject;
		gameOverPanel.transform.SetParent(levelComponents.transform, false);
	}

	void Update()
	{
		// The flag is cleared at the end of this block, so each time it is raised the effect runs
		// only once. One snail is taken from the store inventory each time.
		if (GameManager.Instance.snailEnabled)
		{
			//decrement count in inventory
			StoreInventory.TakeItem("snails", 1);

			//create the snail effect
			GameObject snailEffect = Instantiate(Resources.Load("levels/snail_ring", typeof(GameObject))) as GameObject;
			snailEffect.transform.SetParent(levelComponents.transform, false);
			snailEffect.transform.SetAsLastSibling();
			// The ring grows from 0.2 scale and fades out over 0.6 s, and is destroyed at 0.8 s,
			// after both tweens end.
			iTween.ScaleFrom(snailEffect, iTween.Hash("y", 0.2f, "x", 0.2f, "time", 0.6f));
			iTween.ColorTo(snailEffect, iTween.Hash("a", 0, "time", 0.6f));
			Destroy(snailEffect, 0.8f);

			foreach (GameObject ball in balls)
			{
				BallController ballController = ball.GetComponent<BallController>();
				// This halves the current speed, so a second use in the same level leaves a
				// quarter of the original.
				ballController.speed = ballController.speed / 2;
			}
			soundPlayer.playSnailShieldUsedSound();
			//update the snail icon visibility

			ppmScript = levelComponents.GetComponentInChildren<PlayPanelManager>();
			ppmScript.snailImage.active = true;

            RectTransform panelRect = ppmScript.snailImage.GetComponent<RectTransform>();
            // The snail icon's y offset is -50 while the timer panel shows and -10 otherwise.
            if (ppmScript.timerPanel.activeSelf)
            {
                panelRect.anchoredPosition = new Vector2(panelRect.anchoredPosition.x, -50);
            }
            else
            {
                panelRect.anchoredPosition = new Vector2(panelRect.anchoredPosition.x, -10);
            }

            GameManager.Instance.snailEnabled = false;
		}
	}

	//function which increments the attribute balls_clicked by 1
	//everytime this function is called
	//if the value of balls_clicked touches the value of totalballs
	//then display Gameover gameobject
	public void updateBallsClicked(bool collisionOccurred)
	{
		// The static lock and statusSet make only the first deciding event count; every call after
		// a win or fail does nothing.
		lock (_statusLock)
		{
			if (!statusSet)
			{
				if (collisionOccurred)
				{
					GameManager.Instance.isSuccess = false;
					// On a fail the game-over panel appears after 1 s; on a win it appears after
					// 0.3 s.
					Invoke("displayGameOverPanel", 1f);

					//level fail event
					AnalyticsEvent.LevelFail(GameManager.Instance.selectedLevel, "Level Fail", null);
					statusSet = true;
					// Recording the level here makes createHelpPanel skip the help screen when the
					// same level is played again.
					GameManager.Instance.lastSelectedLevel = GameManager.Instance.selectedLevel;
				}
				else
				{
					ballsLeftToBeClicked--;
					numBallsClicked++;

					if (ballsLeftToBeClicked == 0)
					{
						GameManager.Instance.isSuccess = true;

						//new level completed
						if(GameManager.Instance.gScores[GameManager.Instance.selectedLevel - 1] <= 0)
                        {
							GameManager.Instance.newLevelSuccesses++;
						}

						// endTime is taken only if it is still 0, so a value set earlier is kept.
						if (endTime == 0)
						{
							endTime = Time.time;
						}

                        //for statistics
                        GameManager.Instance.happyBubbleMonstersCountAch += numBallsClicked;
						GameManager.Instance.updateScore ((int) (endTime - startTime), starsTaken);
						Invoke("displayGameOverPanel", 0.3f);
						AndroidLeaderboardManager.Instance.reportScore(GameManager.Instance.getTotalScore());

						//level success event
						int successLevelNo = GameManager.Instance.selectedLevel;

                        AnalyticsEvent.LevelComplete(successLevelNo, "Level Complete", null);

                        GameManager.Instance.setMaxLevel(successLevelNo);

						Invoke("levelComplete", 5f);
						statusSet = true;
						GameManager.Instance.lastSelectedLevel = GameManager.Instance.selectedLevel;
					}
				}
			}
		}
	}

    //to increment star count
    public void incrementStarsTaken()
    {
		starsTaken++;
	}

    //func to load main menu
    public void loadHome(int level)
    {
        // Invoke with zero delay hands loadMainMenu to Unity's invoke scheduler instead of calling
        // it directly.
        Invoke("loadMainMenu", 0f);
	}

	//loads the levelscene to retry the same level again
	public void reloadLevel()
    {
		// LoadScene finishes on a later frame, so detachLevelPanel still runs on the current
		// scene.
		SceneManager.LoadScene("PLAYSCENE");
		GameManager.Instance.detachLevelPanel();
	}

	public void levelComplete()
	{

	}

	private void OnDestroy()
	{
	}

	private void cleanupAll()
	{
		// The instantiated level is destroyed first, so its assets are no longer referenced when
		// UnloadUnusedAssets runs.
		Destroy(levelComponents);
		Resources.UnloadUnusedAssets();
	}

	//creates the help screen
	public void createHelpPanel(string msg, Canvas canvas)
	{
        // The help panel only appears when the level differs from the last one won or failed.
        if (GameManager.Instance.selectedLevel != GameManager.Instance.lastSelectedLevel)
        {
            helpPanel = Instantiate(Resources.Load("levels/HelpPanel_new", typeof(GameObject))) as GameObject;
		
            if (!helpPanel)
            {
                Debug.Log("HelpPanel NOT created");
            }
            else
            {
                // The message text is passed to the panel's TheStart handler before the panel is
                // parented to the canvas.
                helpPanel.SendMessage("TheStart", msg);
                
				helpPanel.transform.SetParent(canvas.transform, false);
                helpPanel.transform.SetAsLastSibling();
            }
            //to animate the help panel to appear from left
            float anchorX = helpPanel.transform.GetComponent<RectTransform>().anchoredPosition.x;
            // The panel starts 600 units to the left and slides to its place over 0.4 s.
            anchorX -= 600;
            iTween.MoveFrom(helpPanel, iTween.Hash("x", anchorX, "time", 0.4f));
			
		}
	}

	void cleanup()
	{
	}

	public void test()
	{
		// Both the level panel and the PlayPanelManager's object are unparented before GameManager
		// detaches the panel.
		levelPanel.transform.parent = null;
		ppmScript.transform.parent = null;
		GameManager.Instance.detachLevelPanel();
	}

	//func to load menu
	private void loadMainMenu()
    {
		SceneManager.LoadScene("MAIN");
	}

	//display gameover screen
	private void displayGameOverPanel()
    {
		// A win, or any outcome while launch is false, shows the game-over effects. A fail while
		// launch is true replays the level after 0.1 s.
		if (GameManager.Instance.isSuccess || !GameManager.Instance.launch)
		{
			// The manager is looked up again inside the level, because the panel was reparented
			// under it in loadCanvas.
			ppmScript = levelComponents.GetComponentInChildren<PlayPanelManager>();
            GameManager.Instance.pauseBackMusicNow(0.3f);
            ppmScript.showGameOverEffects();
        }
		else
		{
            GameManager.Instance.pauseBackMusicNow(0.1f);
            Invoke("replayLevel", 0.1f);
        }
    }

    public void replayLevel()
    {

        // The play scene is reloaded through Utility, and the shared level panel is detached from
        // this level.
        Utility ut = new Utility();
        ut.loadPlayScene();

        GameManager.Instance.detachLevelPanel();
    }

	private void stopVideoRecording()
	{
    }
}
