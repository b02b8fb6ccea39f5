/*
 * Runs the in-level HUD and the end-of-level screens for the play scene. initiateStart must run
 * first: it calls resetObjects, picks the background, wave and particle system by 25-level group,
 * builds the timer creature, and starts the wave tween whose completion reveals the arcs and
 * starts the level clock. Update does nothing until initiateStart has set levelManager and
 * objAttached; from then on it polls GameManager flags and Soomla Store balances every frame to
 * refresh counters, run shield selection and count down the timer. At the end, showGameOverEffects
 * leads to showGameOverPanel, then activateSuccessFailPanel, then activateBottomPanel, which
 * animate the stars, score and time, and grant rewards. Power-up and navigation buttons open an
 * AlertPanel prefab and freeze Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;


public class PlayPanelManager : Singleton<PlayPanelManager>
{
    public static PlayPanelManager instance;
    public Animator outOfLivesPanelAnim;

    public Animator gameOverPanelAnim;

    public GameObject backgroundPanel;

    public Sprite[] backImages;


    /// <summary>
    /// Whole seconds left on the countdown, recomputed in Update as the ceiling of maxTime minus
    /// activeTime. The reset value only needs to stay above 3 until the timer first ticks, because
    /// values of 3 or less start the warning sound and values of 0 or less start the spiky drop.
    /// </summary>
    public int remainingTime = 100;
    public GameObject gameOverPanel;
    public GameObject subGameOverPanel;

    public GameObject snail;

    public GameObject shield;
    public GameObject skip;

    public GameObject levelMap;

    public GameObject backButton;

    public Text snailsAvailable, skipsAvailable, coinsAvailable, shieldsAvailable;

    public Text currentLevel;
    GameObject confetti;

    public Sprite fullStar, emptyStar;
    /// <summary>
    /// Latch that lets Update dim the clicked balls only once per shield selection; resetLevelPanel
    /// and resetObjects clear it.
    /// </summary>
    bool shieldSelectInProgress = false;

    public LevelManager levelManager;
    GameObject gObjectChild;

    public Text timeText, scoreText;

    int currDisplayedTime;
    int currDisplayedScore;
    int scoreUpdateBy;

    public GameObject blockClickPanelObj, levelMapButton;
    int rewardRandom;


    public Sprite snailImg;
    public Sprite shieldImg;
    public Sprite coinImg;

    /// <summary>
    /// Set by showGameOverPanel. While it is true, homePressed and mapPressed leave the level at
    /// once instead of asking for confirmation through the alert panel.
    /// </summary>
    bool gameOverPanelDisplayed = false;

    //for timer
    public GameObject timerPanel;
    public Image timerImage;

    /// <summary>
    /// Seconds the countdown has actually run. It grows only on frames where Update is counting, so
    /// time spent with every ball clicked or after a collision is not charged against maxTime.
    /// </summary>
    public float activeTime = 0;
    public Text timerText;
    /// <summary>
    /// Gate for the countdown in Update. It is set by displayArcs, setHelpScreenClosed or
    /// enableTimer, depending on whether the level has a help screen and when that screen is
    /// closed.
    /// </summary>
    public bool timerStart = false;
    public GameObject spikyObj;
    /// <summary>
    /// Latch so the drop and shake of the timer creature starts only once, on the first frame the
    /// countdown reaches zero.
    /// </summary>
    public bool spikyMoved = false;
    public GameObject spikyPupil, spikyMouth1, spikyMouth2, spikyShineObj;
    bool spikyShining = false;

    public GameObject spikyShakeObj;

    //for monsters and arcs
    public GameObject waveObj, waveBubbles;
    bool monsterActivated = false;

    //used for stars
    public GameObject[] stars;

    //used for rewards
    public GameObject tube1, tube2, shine1, shine2, bubblesLeft, bubblesRight;

    public GameObject timePanel, scorePanel, imagePanel, bottomTextPanel, bottomImagePanel;

    public GameObject videoPanelShareObj;

    public bool rewardAvailable = false;

    public GameObject topCrown;
    public GameObject rewardsPanel;
    public _Enums.RewardCategory rewardType;
    public int coinsToBeRewarded;
    public GameObject rightCrownObj;

    public GameObject skipObject;
    public bool helpScreenClosed = false;
    public GameObject gameOverPanelBack, successShineImage, successGameOverPanel, failGameOverPanel;
    public GameObject shieldHelpScreen;

    public GameObject panel;

    bool shieldHelpScreenClosed = false;
    bool shieldHelpScreenDisplayed = false;
    /// <summary>
    /// Copied from GameManager in enableScoreText and used as the target of the time count-up. It
    /// stays 0 until then.
    /// </summary>
    public int timeTaken = 0;

    /// <summary>
    /// Both are copied from GameManager in showGameOverEffects on success. activateBottomPanel
    /// compares them to choose between the new-record panel and the old-record text, and uses
    /// oldScore &lt;= 0 to detect a level's first clear.
    /// </summary>
    public int score = 0, oldScore = 0;
    /// <summary>
    /// Values currently shown by the count-up. updateScoreDisplay starts from them, and
    /// resetObjects zeroes them so each level counts up from 0.
    /// </summary>
    int displayedScore = 0, displayedTime = 0;
    bool timerSoundStarted = false;
    /// <summary>
    /// Length in seconds of the score and time count-up in updateScoreDisplay.
    /// </summary>
    float duration = 1.5f;
    public GameObject snailImage;
    public GameObject swirl;
    public Sprite[] waveImages;
    /// <summary>
    /// Set at the end of initiateStart. Together with a non-null levelManager it is what lets
    /// Update run.
    /// </summary>
    public bool objAttached = false;

    public GameObject optionsObj, optionsLaunchObj, textPanelObj, textPanelLaunchObj, topPanel, bottomPanel;
    /// <summary>
    /// Target y for the creature's periodic dip in moveSpikyPupil. Start overwrites any value set
    /// in the inspector with 30.
    /// </summary>
    public float spikyDownDistance;

    public ParticleSystem[] particlesSystems;
    public ParticleSystem activeParticleSystem;
    public ParticleSystem[] starParticlesSystems;
    public ParticleSystem rewardParticleSystem;

    /// <summary>
    /// A start value of -1 makes the first comparison in Update differ from any real balance of
    /// zero or more, so each counter label is written on the first frame after the store is ready.
    /// </summary>
    int prevSnailAvailCount = -1;
    int prevShieldAvailCount = -1;
    int prevSkipAvailCount = -1;

    /// <summary>
    /// Being protected, this constructor stops other classes from creating the component with new;
    /// Unity creates it when it is added to a GameObject.
    /// </summary>
    protected PlayPanelManager()
    {
    }

    /// <summary>
    /// After game over this loads the main menu directly. During play it asks for confirmation with
    /// an ABORT_GAME_FOR_HOME alert and sets the time scale to 0; this method does not restore the
    /// time scale.
    /// </summary>
    public void homePressed()
    {
        GameManager.Instance.playButtonClick();
        if (gameOverPanelDisplayed)
        {
            Utility util = new Utility();
            util.loadMainMenu();
            return;
        }

        GameObject obj = (GameObject)Instantiate(Resources.Load("levels/AlertPanel", typeof(GameObject)));

        if (obj != null)
        {
            obj.SendMessage("TheStart", _Enums.AlertType.ABORT_GAME_FOR_HOME);
            // Passing false to SetParent keeps the prefab's local layout under the new parent. The
            // alert becomes a sibling of this panel, so it can cover it.
            obj.transform.SetParent(this.transform.parent, false);
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Called when a help screen closes. For levels listed in levelsWithHelpScreen it starts the
    /// level clock, and the countdown if enabled, because displayArcs holds them back while the
    /// help screen is open. It also resumes the particle system that initiateStart paused, and
    /// shows the bottom buttons.
    /// </summary>
    public void setHelpScreenClosed()
    {
        helpScreenClosed = true;
        if (GameManager.Instance.levelsWithHelpScreen.Contains(GameManager.Instance.selectedLevel) && levelManager != null)
        {
            levelManager.startTime = Time.time;
            if (GameManager.Instance.timerEnabled)
            {
                timerStart = true;
            }

        }
        showBottomPanel();
        //start the level
        //start particles

        if (activeParticleSystem != null)
        {
            activeParticleSystem.Play();
        }
    }

    /// <summary>
    /// Same flow as homePressed, but it targets the level map and uses the ABORT_GAME_FOR_MAP
    /// alert.
    /// </summary>
    public void mapPressed()
    {
        GameManager.Instance.playButtonClick();
        if (gameOverPanelDisplayed)
        {
            Utility util = new Utility();
            util.loadLevelMap();
            return;
        }

        GameObject obj = (GameObject)Instantiate(Resources.Load("levels/AlertPanel", typeof(GameObject)));

        if (obj != null)
        {
            obj.SendMessage("TheStart", _Enums.AlertType.ABORT_GAME_FOR_MAP);
            obj.transform.SetParent(this.transform.parent, false);
            Time.timeScale = 0;
        }
    }

    public void backPressed()
    {

        GameManager.Instance.playButtonClick();
        // The legacy active property sets this panel's own GameObject active state, the same as
        // SetActive(false).
        transform.gameObject.active = false;
    }

    /// <summary>
    /// Rebuilds the stars array from the first three children of a grandchild whose name contains
    /// "Stars", found under a child whose name contains "TopPanel". If several match, the last one
    /// in hierarchy order wins. The hierarchy must contain such a node, because initiateStart
    /// indexes all three entries right after this call.
    /// </summary>
    void assignStars()
    {
        stars = new GameObject[3];
        foreach (Transform childTransform in transform)
        {
            if (childTransform.gameObject.name.Contains("TopPanel"))
            {
                foreach (Transform grandchildTrans in childTransform)
                {
                    if (grandchildTrans.gameObject.name.Contains("Stars"))
                    {
                        stars[0] = grandchildTrans.GetChild(0).gameObject;
                        stars[1] = grandchildTrans.GetChild(1).gameObject;
                        stars[2] = grandchildTrans.GetChild(2).gameObject;
                    }
                }
            }
        }
    }

    /// <summary>
    /// i must be 0, 1 or 2. The star's first child is its filled overlay; it is shown and scaled
    /// from 1.3 back down to its current scale over 0.5 s.
    /// </summary>
    public void markStar(int i)
    {
        GameObject objChild = stars[i].transform.GetChild(0).gameObject;
        objChild.SetActive(true);
        iTween.ScaleFrom(objChild, iTween.Hash("y", 1.3, "x", 1.3, "time", 0.5f));
    }

    public void unmarkStar(int i)
    {
        GameObject objChild = stars[i].transform.GetChild(0).gameObject;
        // The scale is reset before hiding because ScaleFrom ends at whatever the current scale
        // is. If a pop was cut off mid-tween, the next markStar would otherwise settle at that
        // partial size.
        objChild.transform.localScale = new Vector3(1, 1, 1);
        objChild.SetActive(false);
    }

    public void hideBottomPanel()
    {
        snail.SetActive(false);
        shield.SetActive(false);
        skip.SetActive(false);
        levelMap.SetActive(false);
    }

    /// <summary>
    /// Levels 1 to 3 get only the map button; the snail, shield and skip buttons appear from level
    /// 4.
    /// </summary>
    public void showBottomPanel()
    {
        if (GameManager.Instance.selectedLevel > 3)
        {
            snail.SetActive(true);
            shield.SetActive(true);
            skip.SetActive(true);
        }
        levelMap.SetActive(true);
    }

    /// <summary>
    /// Destroys children of this panel whose names match the same four patterns that
    /// setGameOverAsLastSibling moves under this panel, so it clears the level objects gathered
    /// there at game over. Unity defers Destroy to the end of the frame, so the loop's enumeration
    /// is not disturbed.
    /// </summary>
    public void removeBallsAndFish()
    {
        List<Transform> fishes = new List<Transform>();
        foreach (Transform childTransform in transform)
        {
            if (childTransform.gameObject.name.Contains("red_pend") || childTransform.gameObject.name.Contains("StarPoints_Panel") || childTransform.gameObject.name.Contains("fish") || childTransform.gameObject.name.Contains("Spiky"))
            {
                Destroy(childTransform.gameObject);
            }
        }
    }

    /// <summary>
    /// Restores per-level state before a new level starts. levelManager is set to null here, which
    /// keeps Update idle until initiateStart assigns it again.
    /// </summary>
    private void resetObjects()
    {
        successShineImage.SetActive(false);
        if (GameManager.Instance.launch)
        {
            textPanelLaunchObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "";
        }
        bottomImagePanel.SetActive(false);
        bottomTextPanel.SetActive(false);
        rewardsPanel.SetActive(false);
        topCrown.SetActive(false);
        bottomPanel.SetActive(true);

        // The snail button is restored to full opacity and re-enabled only if it is showing.
        // snailColorChanged is cleared so Update can dim it again after the next first ball click.
        if (snail.activeSelf)
        {
            snail.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            snail.GetComponent<Button>().enabled = true;
            foreach (Transform childTransform in snail.transform)
            {
                if (childTransform.gameObject.name == "snail_image")
                {
                    childTransform.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
            }
            snailColorChanged = false;
        }
        GameManager.Instance.selectShield = false;
        snailImage.active = false;

        timerPanel.active = false;
        levelManager = null;
        gameOverPanel.SetActive(false);
        waveObj.SetActive(true);
        // Chooses the wave's resting height by level group. Levels 1 to 25 give (level - 1) / 25 =
        // 0, so y = 380. Level 26 gives 25 / 25 = 1, so y = 400, as does every later level.
        int iUpwardMultipleOf25 = (GameManager.Instance.selectedLevel - 1) / 25;
        RectTransform waveObjRect = waveObj.transform.GetComponent<RectTransform>();
        if (iUpwardMultipleOf25 == 0)
        {
            waveObjRect.anchoredPosition = new Vector2(waveObjRect.anchoredPosition.x, 380.0f);
        }
        else
        {
            waveObjRect.anchoredPosition = new Vector2(waveObjRect.anchoredPosition.x, 400.0f);
        }
        shieldSelectInProgress = false;
        gameOverPanelDisplayed = false;
        activeTime = 0;
        remainingTime = 100;
        timerStart = false;
        spikyMoved = false;
        // Matches the mouth state that changeSpikyMouth expects at the start, so its first toggle
        // shows the second mouth.
        spikyMouth1Set = true;
        spikyShining = false;
        monsterActivated = false;

        rewardAvailable = false;
        coinsToBeRewarded = 0;

        helpScreenClosed = false;
        shieldHelpScreenClosed = false;
        shieldHelpScreenDisplayed = false;

        timeTaken = 0;
        score = 0;
        oldScore = 0;
        displayedScore = 0;
        displayedTime = 0;
        duration = 1.5f;
        timerSoundStarted = false;

        successGameOverPanel.SetActive(false);
        failGameOverPanel.SetActive(false);

    }

    void Start()
    {
        spikyDownDistance = 30;
    }

    /// <summary>
    /// Starts a level. It expects GameManager.selectedLevel to be set and this panel to sit two
    /// levels below the object that holds the LevelManager.
    /// </summary>
    public void initiateStart()
    {
        //pause particle system if there is any help screen
        if (GameManager.Instance.levelsWithHelpScreen.Contains(GameManager.Instance.selectedLevel) && activeParticleSystem != null)
        {
            // Pauses the current system before the possible switch below, so a help-screen level
            // shows no running particles until setHelpScreenClosed plays them.
            activeParticleSystem.Pause();
        }
        resetObjects();
        // The group index selects BackgroundImage(levelGroup+1), WaveImage(levelGroup+1) and
        // particlesSystems[levelGroup]. Level 100 gives levelGroup = 3, the last of the four
        // particle systems looped over below.
        int levelGroup = (GameManager.Instance.selectedLevel - 1) / 25;
        int lastLevelGroup  = (GameManager.Instance.lastSelectedLevel - 1) / 25;
        bool specialLevel = false;
        // When the previously selected level was the first of a group (1, 26, 51 or 76), the
        // particle systems are re-selected even if the group is unchanged.
        if(GameManager.Instance.lastSelectedLevel == 1 || GameManager.Instance.lastSelectedLevel == 26 || GameManager.Instance.lastSelectedLevel == 51 || GameManager.Instance.lastSelectedLevel == 76)
        {
            specialLevel = true;
        }

        // The prefab is instantiated only to copy its sprite onto the background panel, and the
        // instance is destroyed right after.
        GameObject bgImgObj = (GameObject)Instantiate(Resources.Load("levels/BackgroundImage" + (levelGroup + 1), typeof(GameObject)));
        backgroundPanel.transform.GetComponent<Image>().sprite = bgImgObj.GetComponent<Image>().sprite;
        Destroy(bgImgObj);
        if (levelGroup == 0)
        {
            swirl.SetActive(true);
        }
        else
        {
            swirl.SetActive(false);
        }

        GameObject waveImgObj = (GameObject)Instantiate(Resources.Load("levels/WaveImage" + (levelGroup + 1), typeof(GameObject)));
        waveObj.GetComponent<Image>().sprite = waveImgObj.GetComponent<Image>().sprite;
        Destroy(waveImgObj);

        // Particles are switched only when needed. For example, going from level 30 to level 31
        // with a system already active stays in group 1 and is not a special level, so the running
        // system keeps playing. Going from level 25 to level 26 changes the group and switches
        // systems.
        if ((levelGroup != lastLevelGroup) || activeParticleSystem == null || specialLevel)
        {
            // particlesSystems must hold at least Constants.NO_OF_WORLDS entries, and levelGroup
            // must be smaller than that count.
            for(int k = 0; k < Constants.NO_OF_WORLDS; k++)
            {
                particlesSystems[k].gameObject.SetActive(false);
            }
            particlesSystems[levelGroup].gameObject.SetActive(true);
            activeParticleSystem = particlesSystems[levelGroup];
            // Help-screen levels leave the new system stopped; setHelpScreenClosed starts it.
            if (!GameManager.Instance.levelsWithHelpScreen.Contains(GameManager.Instance.selectedLevel))
            {
                activeParticleSystem.Play();
            }
        }

        if (GameManager.Instance.selectedLevel <= 3)
        {
            snail.SetActive(false);
            shield.SetActive(false);
            skip.SetActive(false);
        }
        else
        {
            snail.SetActive(true);
            shield.SetActive(true);
            skip.SetActive(true);
        }


        // Once maxLevelAchieved equals MAX_LEVELS, the skip button is dimmed to alpha 150 and its
        // Button component is disabled. resetLevelPanel repeats this rule.
        if (GameManager.Instance.maxLevelAchieved == Constants.MAX_LEVELS && skip.activeSelf)
        {
            skip.GetComponent<Image>().color = new Color32(255, 255, 255, 150);
            skip.GetComponent<Button>().enabled = false;
            foreach (Transform childTransform in skip.transform)
            {
                if (childTransform.gameObject.name == "skip_image")
                {
                    childTransform.GetComponent<Image>().color = new Color32(255, 255, 255, 150);
                }
            }
        }

        currentLevel.text = GameManager.Instance.selectedLevel.ToString();

        //handle stars
        assignStars();
        // Levels 1 and 2 hide the three stars. From level 3 they are shown empty so markStar can
        // fill them during play, which means level 3 shows stars while its power-up buttons are
        // still hidden.
        if (GameManager.Instance.selectedLevel < 3)
        {
            for (int counter = 0; counter < 3; counter++)
            {
                stars[counter].SetActive(false);
            }
        }
        else
        {
            for (int counter = 0; counter < 3; counter++)
            {
                unmarkStar(counter);
                stars[counter].SetActive(true);
            }
        }
        //handle timer
        if (GameManager.Instance.timerEnabled)
        {
            // Builds the timer creature and finds its parts by name under the child whose name
            // contains "body". Because "mouth_1" also contains "mouth", spikyMouth1 ends up as the
            // last matching child in hierarchy order, so the order of the mouth children decides
            // which mouth is which.
            spikyObj = (GameObject)Instantiate(Resources.Load("levels/Spiky", typeof(GameObject)));
            foreach (Transform childTransform in spikyObj.transform)
            {
                if (childTransform.gameObject.name.Contains("body"))
                {
                    spikyShakeObj = childTransform.gameObject;

                    foreach (Transform grandChildTransform in childTransform)
                    {
                        if (grandChildTransform.gameObject.name.Contains("pupil"))
                        {
                            spikyPupil = grandChildTransform.gameObject;
                        }
                        if (grandChildTransform.gameObject.name.Contains("mouth"))
                        {
                            spikyMouth1 = grandChildTransform.gameObject;
                        }
                        if (grandChildTransform.gameObject.name.Contains("mouth_1"))
                        {
                            spikyMouth2 = grandChildTransform.gameObject;
                        }
                        if (grandChildTransform.gameObject.name.Contains("shine"))
                        {
                            spikyShineObj = grandChildTransform.gameObject;
                        }
                    }
                }
            }
            timerPanel.active = true;
            // Lerp(0, 1, 1) is 1, so the ring starts full and Update drains it as time passes.
            timerImage.fillAmount = Mathf.Lerp(0f, 1f, 1f);
            timerText.text = GameManager.Instance.maxTime.ToString();
            spikyObj.transform.SetParent(this.transform.parent, false);
            // Placing the creature last among the panel's siblings draws it above them.
            spikyObj.transform.SetAsLastSibling();
            spikyObj.SetActive(true);
            // Scaling to x = 1 is used as a repeating timer. Each 4.5 s cycle ends by calling
            // moveSpikyPupil on this object, and the second 0.2 s loop calls spikyShine to blink
            // the shine.
            iTween.ScaleTo(spikyObj, iTween.Hash("x", 1, "time", 4.5f, "delay", 1.5,
                           "oncomplete", "moveSpikyPupil", "oncompletetarget", this.gameObject, "looptype", "loop"
                          )
                          );
            iTween.ScaleTo(spikyObj, iTween.Hash("x", 1, "time", 0.2f, "delay", 0.5,
                           "oncomplete", "spikyShine", "oncompletetarget", this.gameObject, "looptype", "loop"
                          )
                          );

        }

        // The coroutine is not awaited; the rest of this method runs in the same call.
        StartCoroutine(waitForParentInit());



        //level part from here
        levelManager = this.transform.parent.parent.GetComponent<LevelManager>();
        // For levels in coolList, the two disappearing sprites are copied from the
        // DisappearingMonster prefab into the LevelManager, and the temporary instance is
        // destroyed.
        if (GameManager.Instance.coolList.Contains(GameManager.Instance.selectedLevel))
        {
            GameObject disappearingMonster = (GameObject)Instantiate(Resources.Load("levels/DisappearingMonster", typeof(GameObject)));
            foreach (Transform childTransform in disappearingMonster.transform)
            {
                if (childTransform.gameObject.name == "disappearImage1")
                {
                    levelManager.cloudMonsterDisappear1 = childTransform.GetComponent<Image>().sprite;
                }
                if (childTransform.gameObject.name == "disappearImage2")
                {
                    levelManager.cloudMonsterDisappear2 = childTransform.GetComponent<Image>().sprite;
                }
            }
            Destroy(disappearingMonster);
        }

        // The wave rises from y -600 to its resting position in 0.8 s, and its completion calls
        // invokeDisplayArcs. Meanwhile the looping 0.1 s scale tween calls displayMonsters to
        // reveal balls as the wave passes them. displayArcs stops both tweens with iTween.Stop.
        iTween.MoveFrom(waveObj, iTween.Hash(
            "y", -600, "time", 0.8f, "easetype", "linear",
            "oncomplete", "invokeDisplayArcs", "oncompletetarget", this.gameObject));
        iTween.ScaleTo(waveObj, iTween.Hash("x", 1, "time", 0.1f, "looptype", "loop",
            "oncomplete", "displayMonsters", "oncompletetarget", this.gameObject));

        objAttached = true;
    }

    IEnumerator waitForParentInit()
    {
        while (this.transform.parent == null && this.transform.parent.parent == null)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Runs displayMonsters 0.1 s later.
    /// </summary>
    private void invokeDisplayMonsters()
    {
        Invoke("displayMonsters", 0.1f);
    }

    /// <summary>
    /// Reveals the inactive BallObject children of each red_pend sibling that lies more than 50
    /// units below the wave. For example, with the wave at y 200, a pendulum at y 120 qualifies
    /// because 200 &gt; 170. monsterActivated blocks later pendulums in the same pass, so each call
    /// reveals the balls of at most one pendulum. It is cleared at the end so the next tick can
    /// reveal another.
    /// </summary>
    private void displayMonsters()
    {
        foreach (Transform gTransform in this.transform.parent.gameObject.transform)
        {
            if (gTransform.gameObject.name.Contains("red_pend") && !monsterActivated && waveObj.GetComponent<RectTransform>().anchoredPosition.y > gTransform.GetComponent<RectTransform>().anchoredPosition.y + 50)
            {
                foreach (Transform childTransform in gTransform)
                {
                    if (childTransform.gameObject.name.Contains("BallObject") && !childTransform.gameObject.activeSelf)
                    {
                        childTransform.gameObject.SetActive(true);
                        monsterActivated = true;
                    }
                }
            }

        }
        monsterActivated = false;


    }




    /// <summary>
    /// Runs displayArcs 0.2 s after the wave finishes rising.
    /// </summary>
    private void invokeDisplayArcs()
    {
        Invoke("displayArcs", 0.2f);
    }

    /// <summary>
    /// Ends the wave intro. It stops the wave tweens, keeps the wave visible only for levels 1 to
    /// 25, and activates every child of each red_pend sibling, including balls not yet revealed,
    /// along with the StarPoints siblings. It then starts the level clock, and starts the countdown
    /// only if the level has no help screen or it is already closed.
    /// </summary>
    private void displayArcs()
    {
        iTween.Stop(waveObj);

        if ((GameManager.Instance.selectedLevel - 1) / 25 == 0)
        {
            waveObj.SetActive(true);
        }
        else
        {
            waveObj.SetActive(false);
        }

        foreach (Transform gTransform in this.transform.parent.gameObject.transform)
        {
            if (gTransform.gameObject.name.Contains("red_pend"))
            {
                foreach (Transform childTransform in gTransform)
                {
                    childTransform.gameObject.SetActive(true);
                }
            }
            if (gTransform.gameObject.name.Contains("StarPoints"))
            {
                gTransform.gameObject.SetActive(true);
            }

        }
        levelManager.startTime = Time.time;

        if (!GameManager.Instance.levelsWithHelpScreen.Contains(GameManager.Instance.selectedLevel) || helpScreenClosed)
        {
            if (GameManager.Instance.timerEnabled)
            {
                timerStart = true;
            }
            levelManager.startTime = Time.time;
        }

    }

    /// <summary>
    /// Reverse of the reveal in displayArcs: it hides pendulum children and star point panels.
    /// </summary>
    private void hideMonstersAndArcs()
    {
        foreach (Transform gTransform in this.transform.parent.gameObject.transform)
        {
            if (gTransform.gameObject.name.Contains("red_pend"))
            {
                foreach (Transform childTransform in gTransform)
                {
                    childTransform.gameObject.SetActive(false);
                }
            }
            if (gTransform.gameObject.name.Contains("StarPoints"))
            {
                gTransform.gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Toggles the shine on each 0.2 s loop of the tween set up in initiateStart, so it blinks at
    /// about 2.5 flashes a second.
    /// </summary>
    private void spikyShine()
    {
        if (spikyShining)
        {
            spikyShineObj.SetActive(false);
            spikyShining = false;
        }
        else
        {
            spikyShineObj.SetActive(true);
            spikyShining = true;
        }
    }

    /// <summary>
    /// Used once the countdown hits zero; it moves the pupil to y -25 over 1 s.
    /// </summary>
    private void moveSpikyPupilDown()
    {
        if (spikyPupil)
        {
            iTween.MoveTo(spikyPupil, iTween.Hash("y", -25, "time", 1
                                                 )
                         );
        }
    }


    /// <summary>
    /// Runs a 4 s routine on each 4.5 s cycle. The creature dips to spikyDownDistance in the first
    /// second. The pupil moves to x 12 at 1 s and back to x -4 at 2 s, and the creature rises to y
    /// 150 at 3 s. Eight mouth toggles run from 0.25 s to 2 s at 0.25 s steps. Because the count is
    /// even, the mouth ends in the state it started in.
    /// </summary>
    private void moveSpikyPupil()
    {
        if (spikyObj && spikyPupil)
        {
            iTween.MoveTo(spikyObj, iTween.Hash("y", spikyDownDistance, "time", 1, "easetype", "easeOutExpo"
                                               )
                         );

            iTween.MoveTo(spikyPupil, iTween.Hash("x", 12, "time", 1,
                          "delay", 1
                                                 )
                         );

            iTween.MoveTo(spikyPupil, iTween.Hash("x", -4, "time", 1,
                          "delay", 2
                                                 )
                         );

            iTween.MoveTo(spikyObj, iTween.Hash("y", 150, "time", 1,
                          "delay", 3, "easetype", "easeOutExpo"
                                                )
                         );

            Invoke("changeSpikyMouth", 0.25f);
            Invoke("changeSpikyMouth", 0.5f);
            Invoke("changeSpikyMouth", 0.75f);
            Invoke("changeSpikyMouth", 1f);
            Invoke("changeSpikyMouth", 1.25f);
            Invoke("changeSpikyMouth", 1.5f);
            Invoke("changeSpikyMouth", 1.75f);
            Invoke("changeSpikyMouth", 2f);

        }

    }

    /// <summary>
    /// Tracks which mouth is showing, so that alternate calls to changeSpikyMouth swap between the
    /// two.
    /// </summary>
    bool spikyMouth1Set = true;

    /// <summary>
    /// Does nothing unless both mouth objects were found.
    /// </summary>
    private void changeSpikyMouth()
    {
        if (spikyMouth1Set && spikyMouth2 && spikyMouth1)
        {
            spikyMouth2.SetActive(true);
            spikyMouth1.SetActive(false);
            spikyMouth1Set = false;
        }
        else
        {
            if (spikyMouth2 && spikyMouth1)
            {
                spikyMouth2.SetActive(false);
                spikyMouth1.SetActive(true);
                spikyMouth1Set = true;
            }
        }
    }

    /// <summary>
    /// Entry point of the end screen. On success it copies the scores, hides the backdrop, grows
    /// the success panel from 0.2 scale over 0.6 s, and calls showGameOverPanel at 0.7 s, just
    /// after the grow ends. On failure it tints the backdrop dark and translucent (22, 22, 22,
    /// alpha 100) and grows the failure panel over 0.4 s. It calls showGameOverPanel after only 0.2
    /// s, so the content appears while the panel is still growing.
    /// </summary>
    public void showGameOverEffects()
    {

        bool isSuccess = GameManager.Instance.isSuccess;

        if (activeParticleSystem != null)
        {
            activeParticleSystem.Stop();
        }

        if (isSuccess)
        {
            //its showing gameoverpanel + invoke function  which increments gamescore (int) 
            this.transform.parent.parent.GetComponent<LevelManager>().soundPlayer.playSuccessSound();
            score = GameManager.Instance.newLevelScore;
            oldScore = GameManager.Instance.oldLevelScore;

            gameOverPanelBack.SetActive(false);
            gameOverPanelBack.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            setGameOverAsLastSibling();
            gameOverPanel.SetActive(true);
            iTween.ScaleFrom(successGameOverPanel, iTween.Hash("x", 0.2f, "y", 0.2f, "time", 0.6f, "easetype", "linear"));
            Invoke("showGameOverPanel", 0.7f);
        }
        else
        {
            gameOverPanelBack.GetComponent<Image>().color = new Color32(22, 22, 22, 100);
            setGameOverAsLastSibling();
            gameOverPanel.SetActive(true);
            iTween.ScaleFrom(failGameOverPanel, iTween.Hash("x", 0.2f, "y", 0.2f, "time", 0.4f, "easetype", "linear"));
            Invoke("showGameOverPanel", 0.2f);

        }

    }

    /// <summary>
    /// Gathers the pendulums, star point panels, fish and the timer creature from the sibling layer
    /// and moves them under this panel, below the game-over panel, so it covers them. They are
    /// collected first because reparenting while iterating the parent's children would change that
    /// enumeration. SetParent with the default argument keeps their on-screen positions.
    /// </summary>
    public void setGameOverAsLastSibling()
    {
        List<Transform> monstersFishesParentsList = new List<Transform>();
        foreach (Transform gTransform in this.transform.parent.gameObject.transform)
        {
            if (gTransform.gameObject.name.Contains("red_pend") || gTransform.gameObject.name.Contains("StarPoints_Panel") || gTransform.gameObject.name.Contains("fish") || gTransform.gameObject.name.Contains("Spiky"))
            {
                monstersFishesParentsList.Add(gTransform);
            }
        }


        foreach (Transform gTransform in monstersFishesParentsList)
        {
            gTransform.SetParent(this.transform);
        }

        gameOverPanel.transform.SetAsLastSibling();

    }

    /// <summary>
    /// Marks the game-over state, which changes how the home and map buttons behave. On success it
    /// also schedules the tube and bubble effects for 0.7 s later. videoAvailable is passed as
    /// false.
    /// </summary>
    public  void showGameOverPanel()
    {

        gameOverPanelDisplayed = true;
        bool isSuccess = GameManager.Instance.isSuccess;
        bool videoAvailable = false;
        if (isSuccess)
        {
            Invoke("gameOverEffects", 0.7f);
        }


        activateSuccessFailPanel(isSuccess, videoAvailable);


        gameOverPanelBack.SetActive(true);
        if (isSuccess)
        {
            successShineImage.SetActive(true);
        }
        else {
            successShineImage.SetActive(false);
        }



        //hide the bottom panel
        bottomPanel.SetActive(false);
    }

	/// <summary>
	/// ScreenCapture.CaptureScreenshot saves the image after the current frame renders, so the file
	/// does not exist yet when this returns.
	/// </summary>
	private void captureScreen(){

		ScreenCapture.CaptureScreenshot ("GameOverScreenshot.png");
	}

    /// <summary>
    /// Shows an ErrorPanel with the given text under the same parent as the alerts. Unlike the
    /// alert flows, it leaves the time scale unchanged.
    /// </summary>
    private void loadErrorPanel(string msg)
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load("levels/ErrorPanel", typeof(GameObject)));

        if (!obj)
        {
            Debug.Log("errorPanel NOT created");
            return;
        }
        obj.SendMessage("TheStart", msg);
        obj.transform.SetParent(this.transform.parent, false);
    }

    /// <summary>
    /// Before any ball is clicked: if any ball's speed is 0.5 or less, an error is shown and
    /// nothing else happens. Otherwise a player who owns snails gets a confirmation alert, and a
    /// player with none is sent to the snail shop. Once a ball has been clicked, a SNAIL_DISABLED
    /// alert is shown instead.
    /// </summary>
    public void snailPressed()
    {
        GameManager.Instance.playButtonClick();
        if (!GameManager.Instance.oneBallClicked)
        {
            // For example, with ball speeds 1.0 and 0.5, the second ball meets the 0.5 limit, so
            // no snail can be used.
            foreach (GameObject ballObj in levelManager.balls)
            {
                if (ballObj.GetComponent<BallController>().speed <= 0.5f)
                {
                    string msg = "A snail cannot be applied since the bubble monsters have reached their minimum speed.";
                    loadErrorPanel(msg);
                    return;
                }
            }
            if (Soomla.Store.StoreInventory.GetItemBalance("snails") > 0)
            {
                GameManager.Instance.playButtonClick();
                GameObject obj = (GameObject)Instantiate(Resources.Load("levels/AlertPanel", typeof(GameObject)));

                if (obj != null)
                {
                    obj.SendMessage("TheStart", _Enums.AlertType.SNAIL);
                    obj.transform.SetParent(this.transform.parent, false);
                    Time.timeScale = 0;
                }
            }
            else
            {
                Utility util = new Utility();
                util.showShoppingPanel(_Enums.ShopCategorySelected.SNAILS);
            }
        }
        else
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("levels/AlertPanel", typeof(GameObject)));

            if (obj != null)
            {
                obj.SendMessage("TheStart", _Enums.AlertType.SNAIL_DISABLED);
                obj.transform.SetParent(this.transform.parent, false);
                Time.timeScale = 0;
            }

        }
    }

    /// <summary>
    /// Latch so Update dims the snail button only once after the first ball click; resetObjects
    /// clears it.
    /// </summary>
    bool snailColorChanged = false;

    /// <summary>
    /// Uses its own LevelManager lookup two levels up rather than the field. showMessage becomes
    /// true when at least one ball is still unclicked. If every ball is clicked, or there are no
    /// balls, only the click sound plays.
    /// </summary>
    public void shieldPressed()
    {
        GameManager.Instance.playButtonClick();
        LevelManager levelManager = this.transform.parent.parent.GetComponent<LevelManager>();
        bool showMessage = false;
        foreach (GameObject ballObj in levelManager.balls)
        {
            if (!ballObj.GetComponent<BallController>().ballClicked)
            {
                showMessage = true;
            }
        }
        if (showMessage)
        {
            // "boosters" is the store item for shields. The same id is used for the shields
            // counter in Update and for the shield reward.
            if (Soomla.Store.StoreInventory.GetItemBalance("boosters") > 0)
            {
                GameManager.Instance.playButtonClick();
                GameObject obj = (GameObject)Instantiate(Resources.Load("levels/AlertPanel", typeof(GameObject)));

                if (obj != null)
                {
                    obj.SendMessage("TheStart", _Enums.AlertType.SHIELD_ENABLED);
                    obj.transform.SetParent(this.transform.parent, false);
                    Time.timeScale = 0;
                }
            }
            else
            {
                Utility util = new Utility();
                util.showShoppingPanel(_Enums.ShopCategorySelected.SHIELDS);
            }
        }
    }


    /// <summary>
    /// Looks up the child named GameOverNewPanel, keeping the last match, sets the animator's
    /// isHidden flag, and deactivates that panel's children. The panel must exist, because the loop
    /// over its children runs unguarded.
    /// </summary>
    public void hideGameOverPanel()
    {
        Transform gameOverPanelTransform = null;
        foreach (Transform childTransform in this.transform)
        {
            if (childTransform.gameObject.name == "GameOverNewPanel")
            {
                gameOverPanelTransform = childTransform;
            }
        }
        gameOverPanelAnim.SetBool("isHidden", true);

        foreach (Transform childTransform in gameOverPanelTransform)
        {
            childTransform.gameObject.SetActive(false);
        }
    }

    private void enableShine1()
    {
        shine1.SetActive(true);
    }
    
    private void disableShine1()
    {
        shine1.SetActive(false);
    }

    
    private void enableShine2()
    {
        shine2.SetActive(true);
    }
    
    private void disableShine2()
    {
        shine2.SetActive(false);
    }

    
    /// <summary>
    /// Plays the success decoration. Each tube makes three bounces of 0.4 s (0.2 s out, 0.2 s
    /// back), ending at 1.2 s. tube1 keeps a negative x scale throughout, so it stays mirrored. The
    /// bubbles rise to y 300 in 1 s, fade out, snap back to 0 at 1.1 s, fade in at 1.2 s and rise
    /// again at 1.3 s, giving two puffs that end reset at 2.4 s.
    /// </summary>
    private void gameOverEffects()
    {

        tube1.SetActive(true);
        tube2.SetActive(true);

        iTween.MoveTo(tube1, iTween.Hash(
            "x", -133, "y", 300, "time", 0.2f
        ));
        iTween.ScaleTo(tube1, iTween.Hash("x", -1.15f, "y", 1.2f, "time", 0.2f));
        
        iTween.MoveTo(tube1, iTween.Hash(
            "x", -125, "y", 295, "time", 0.2f,
            "delay", 0.2f,
            "islocal", true
        ));
        iTween.ScaleTo(tube1, iTween.Hash("x", -1, "y", 1, "time", 0.2f, "delay", 0.2f));

        //second
        
        iTween.MoveTo(tube1, iTween.Hash(
            "x", -133, "y", 300, "time", 0.2f,
            "delay", 0.4f,
            "islocal", true
        ));
        iTween.ScaleTo(tube1, iTween.Hash("x", -1.15f, "y", 1.2f, "time", 0.2f, "delay", 0.4f));
        
        iTween.MoveTo(tube1, iTween.Hash(
            "x", -125, "y", 295, "time", 0.2f,
            "delay", 0.6f,
            "islocal", true
        ));
        iTween.ScaleTo(tube1, iTween.Hash("x", -1, "y", 1, "time", 0.2f, "delay", 0.6f));

        //third
        
        iTween.MoveTo(tube1, iTween.Hash(
            "x", -133, "y", 300, "time", 0.2f,
            "delay", 0.8f,
            "islocal", true
        ));
        iTween.ScaleTo(tube1, iTween.Hash("x", -1.15f, "y", 1.2f, "time", 0.2f, "delay", 0.8f));
        
        iTween.MoveTo(tube1, iTween.Hash(
            "x", -125, "y", 295, "time", 0.2f,
            "delay", 1f,
            "islocal", true
        ));
        iTween.ScaleTo(tube1, iTween.Hash("x", -1, "y", 1, "time", 0.2f, "delay", 1f));

        iTween.MoveTo(tube2, iTween.Hash(
            "x", 133, "y", 297, "time", 0.2f
        ));
        iTween.ScaleTo(tube2, iTween.Hash("x", 1.15f, "y", 1.2f, "time", 0.2f));
        
        iTween.MoveTo(tube2, iTween.Hash(
            "x", 128, "y", 292, "time", 0.2f,
            "delay", 0.2f,
            "islocal", true
        ));
        iTween.ScaleTo(tube2, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "delay", 0.2f));

        //second
        
        iTween.MoveTo(tube2, iTween.Hash(
            "x", 133, "y", 297, "time", 0.2f,
            "delay", 0.4f,
            "islocal", true
        ));
        iTween.ScaleTo(tube2, iTween.Hash("x", 1.15f, "y", 1.2f, "time", 0.2f, "delay", 0.4f));
        
        iTween.MoveTo(tube2, iTween.Hash(
            "x", 128, "y", 292, "time", 0.2f,
            "delay", 0.6f,
            "islocal", true
        ));
        iTween.ScaleTo(tube2, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "delay", 0.6f));

        //third
        
        iTween.MoveTo(tube2, iTween.Hash(
            "x", 133, "y", 297, "time", 0.2f,
            "delay", 0.8f,
            "islocal", true
        ));
        iTween.ScaleTo(tube2, iTween.Hash("x", 1.15f, "y", 1.2f, "time", 0.2f, "delay", 0.8f));
        
        iTween.MoveTo(tube2, iTween.Hash(
            "x", 128, "y", 292, "time", 0.2f,
            "delay", 1f,
            "islocal", true
        ));
        iTween.ScaleTo(tube2, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "delay", 1f));
        
        bubblesLeft.SetActive(true);
        bubblesRight.SetActive(true);

        //1st
        iTween.MoveTo(bubblesLeft, iTween.Hash("y", 300, "time", 1, "easetype", "linear"));
        iTween.ColorTo(bubblesLeft, iTween.Hash("a", 0, "time", 0.1f, "delay", 1));
        //2nd
        iTween.MoveTo(bubblesLeft, iTween.Hash("y", 0, "time", 0.1f, "delay", 1.1f, "easetype", "linear"));
        iTween.ColorTo(bubblesLeft, iTween.Hash("a", 255, "time", 0.1f, "delay", 1.2f));
        //3rd
        iTween.MoveTo(bubblesLeft, iTween.Hash("y", 300, "time", 1, "delay", 1.3f, "easetype", "linear"));
        iTween.ColorTo(bubblesLeft, iTween.Hash("a", 0, "time", 0.1f, "delay", 2.3f));
        //4th
        iTween.MoveTo(bubblesLeft, iTween.Hash("y", 0, "time", 0.1f, "delay", 2.4f, "easetype", "linear"));

        //1st
        iTween.MoveTo(bubblesRight, iTween.Hash("y", 300, "time", 1, "easetype", "linear"));
        iTween.ColorTo(bubblesRight, iTween.Hash("a", 0, "time", 0.1f, "delay", 1));
        //2nd
        iTween.MoveTo(bubblesRight, iTween.Hash("y", 0, "time", 0.1f, "delay", 1.1f, "easetype", "linear"));
        iTween.ColorTo(bubblesRight, iTween.Hash("a", 255, "time", 0.1f, "delay", 1.2f));
        //3rd
        iTween.MoveTo(bubblesRight, iTween.Hash("y", 300, "time", 1, "delay", 1.3f, "easetype", "linear"));
        iTween.ColorTo(bubblesRight, iTween.Hash("a", 0, "time", 0.1f, "delay", 2.3f));
        //4th
        iTween.MoveTo(bubblesRight, iTween.Hash("y", 0, "time", 0.1f, "delay", 2.4f, "easetype", "linear"));
        
    }

    /// <summary>
    /// Counts both labels up from the displayed values to score and timeTaken over duration
    /// seconds, using timer / duration as the lerp progress on each frame. The loop stops before
    /// progress reaches 1, so the final values are written after it. Time is shown as
    /// minutes:seconds without padding, so 65 s reads "1:5", and hours appear only from 3600 s, so
    /// 3725 s reads "1:2:5". Nothing happens if either label is missing.
    /// </summary>
    IEnumerator updateScoreDisplay()
    {

        float updateTimeInSec = 1.5f / timeTaken;
        if (scoreText && timeText)
        {
            int start = displayedScore;
            int startTime = displayedTime;
            for (float timer = 0; timer < duration; timer += Time.deltaTime)
            {
                float progress = timer / duration;
                displayedScore = (int)Mathf.Lerp(start, score, progress);
                displayedTime = (int)Mathf.Lerp(startTime, timeTaken, progress);
                scoreText.text = "" + displayedScore;
                TimeSpan time = TimeSpan.FromSeconds(displayedTime);
                string timeInString;
                if (time.Hours > 0)
                {
                    timeInString = time.Hours + ":" + time.Minutes + ":" + time.Seconds;
                }
                else
                {
                    timeInString = time.Minutes + ":" + time.Seconds;
                }
                timeText.text = timeInString;
                yield return null;
            }
            displayedScore = score;
            scoreText.text = "" + score;
            TimeSpan timeFinal = TimeSpan.FromSeconds(timeTaken);

            string timeStrFinal;
            if (timeFinal.Hours > 0)
            {
                timeStrFinal = timeFinal.Hours + ":" + timeFinal.Minutes + ":" + timeFinal.Seconds;
            }
            else
            {
                timeStrFinal = timeFinal.Minutes + ":" + timeFinal.Seconds;
            }
            timeText.text = timeStrFinal;
        }
    }

    /// <summary>
    /// Shows the share panel (the share object's parent) only when GameManager holds a video
    /// thumbnail.
    /// </summary>
    private void activateVideoPanel()
    {
        bool videoAvailable = false;
        if (GameManager.Instance.videoThumbnail != null)
        {
            videoAvailable = true;
        }

        if (!videoAvailable)
        {
            videoPanelShareObj.transform.parent.gameObject.SetActive(false);
            return;
        }

        videoPanelShareObj.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Finds the time label and schedules enableScoreText 0.1 s later. activateScorePanel runs
    /// right after this in activateSuccessFailPanel, so scoreText is already set when the coroutine
    /// checks both labels.
    /// </summary>
    private void activateTimePanel()
    {
        timePanel.SetActive(true);
        timeText = timePanel.GetComponentInChildren<Text>();
        Invoke("enableScoreText", 0.1f);
    }

    private void activateScorePanel()
    {
        scorePanel.SetActive(true);
        scoreText = scorePanel.GetComponentInChildren<Text>();
    }

    /// <summary>
    /// Decides and grants the reward. A reward is given only if this run earned more stars than
    /// before. Previously starred levels get 10 coins. A first-time star gives 40 coins for 3
    /// stars, 20 for 2 and 10 for 1. If oldScore is 0 or less, a level in an item list gets an item
    /// instead of coins, and a level in several lists takes the last one checked, in the order
    /// snail, shield, skip. For example, a first clear with 2 stars on a level only in
    /// shieldRewardLevels gives a shield, not 20 coins.
    /// </summary>
    private void activateBottomPanel()
    {
        if (levelManager.starsTaken <= GameManager.Instance.oldStars)
        {
            rewardAvailable = false;
        }
        else
        {
            rewardAvailable = true;
            rewardType = _Enums.RewardCategory.COINS;
            if (GameManager.Instance.oldStars > 0)
            {
                if (levelManager.starsTaken > 2)
                {
                    coinsToBeRewarded = 10;
                }
                else
                {
                    coinsToBeRewarded = 10;
                }
            }
            else {
                if (levelManager.starsTaken > 2)
                {
                    coinsToBeRewarded = 40;
                }
                else if (levelManager.starsTaken > 1)
                {
                    coinsToBeRewarded = 20;
                }
                else
                {
                    coinsToBeRewarded = 10;
                }
            }
            if (oldScore <= 0)
            {
                if (GameManager.Instance.snailRewardLevels.Contains(GameManager.Instance.selectedLevel))
                {
                    rewardAvailable = true;
                    rewardType = _Enums.RewardCategory.SNAIL;
                }
                if (GameManager.Instance.shieldRewardLevels.Contains(GameManager.Instance.selectedLevel))
                {
                    rewardAvailable = true;
                    rewardType = _Enums.RewardCategory.SHIELD;
                }
                if (GameManager.Instance.skipRewardLevels.Contains(GameManager.Instance.selectedLevel))
                {
                    rewardAvailable = true;
                    rewardType = _Enums.RewardCategory.SKIP;
                }
            }
        }

        // Outside launch mode, a new record shows the image panel; otherwise the text panel shows
        // the old record. Launch mode shows fixed messages for levels 1 to 3, and level 3 turns
        // launch mode off so later levels use the normal panels.
        if (!GameManager.Instance.launch)
        {
            if (score > oldScore)
            {
                bottomImagePanel.SetActive(true);
                bottomTextPanel.SetActive(false);
            }
            else
            {
                foreach (Transform childTransform in bottomTextPanel.transform)
                {
                    if (childTransform.gameObject.name.Contains("RecordValue"))
                    {
                        childTransform.GetComponent<Text>().text = oldScore.ToString();
                    }
                }
                bottomTextPanel.SetActive(true);
                bottomImagePanel.SetActive(false);
            }

        }
        else
        {
            textPanelLaunchObj.SetActive(true);
            Text textComponent = textPanelLaunchObj.transform.GetChild(0).gameObject.GetComponent<Text>();

            if (GameManager.Instance.selectedLevel == 1)
            {
                textComponent.text = "Well Done!";
            }
            else if (GameManager.Instance.selectedLevel == 2)
            {
                textComponent.text = "Superb!";
            }
            else if (GameManager.Instance.selectedLevel == 3)
            {
                textComponent.text = "Congratulations!\nYou are all set!";
                GameManager.Instance.launch = false;
            }

        }

        // With no reward, the rewards panel stays hidden and the top crown bobs instead.
        if (!rewardAvailable)
        {
            rewardsPanel.SetActive(false);
            topCrown.SetActive(true);
            moveTopCrown();
            return;
        }
        topCrown.SetActive(false);

        // Hides every child of the rewards panel, then re-shows the background, the right crown
        // and the one reward that matches rewardType. The matching item is shown either way, but
        // it is only added to the Soomla inventory when the store is initialized.
        foreach (Transform childTransform in rewardsPanel.transform)
        {
            childTransform.gameObject.SetActive(false);

            if (childTransform.gameObject.name.Contains("BackgroundImage"))
            {
                childTransform.gameObject.SetActive(true);
            }
            if (childTransform.gameObject.name.Contains("crown_right"))
            {
                childTransform.gameObject.SetActive(true);
                rightCrownObj = childTransform.gameObject;
                // moveRightCrown waits another 0.1 s, so the rewards panel appears about 0.6 s
                // after this point.
                Invoke("moveRightCrown", 0.5f);

            }
            if (childTransform.gameObject.name.Contains("reward_coins"))
            {
                if (rewardType == _Enums.RewardCategory.COINS)
                {
                    childTransform.GetComponentInChildren<Text>().text = ("+" + coinsToBeRewarded);
                    if (GameManager.Instance.storeInitialized)
                    {
                        Soomla.Store.StoreInventory.GiveItem("jhulo_coins", coinsToBeRewarded);
                    }
                    childTransform.gameObject.SetActive(true);
                }
                else
                {
                    childTransform.gameObject.SetActive(false);
                }
            }
            if (childTransform.gameObject.name.Contains("reward_snail"))
            {
                if (rewardType == _Enums.RewardCategory.SNAIL)
                {
                    childTransform.gameObject.SetActive(true);
                    if (GameManager.Instance.storeInitialized)
                    {
                        Soomla.Store.StoreInventory.GiveItem("snails", 1);
                    }
                }
                else
                {
                    childTransform.gameObject.SetActive(false);
                }
            }
            if (childTransform.gameObject.name.Contains("reward_shield"))
            {
                if (rewardType == _Enums.RewardCategory.SHIELD)
                {
                    childTransform.gameObject.SetActive(true);
                    if (GameManager.Instance.storeInitialized)
                    {
                        Soomla.Store.StoreInventory.GiveItem("boosters", 1);
                    }
                }
                else
                {
                    childTransform.gameObject.SetActive(false);
                }
            }
            if (childTransform.gameObject.name.Contains("reward_skip"))
            {
                if (rewardType == _Enums.RewardCategory.SKIP)
                {
                    childTransform.gameObject.SetActive(true);
                    if (GameManager.Instance.storeInitialized)
                    {
                        Soomla.Store.StoreInventory.GiveItem("skips", 1);
                    }
                }
                else
                {
                    childTransform.gameObject.SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// Two bobs between y 105 and 97, each leg 0.2 s, ending at 0.8 s.
    /// </summary>
    void moveTopCrown()
    {
        iTween.MoveTo(topCrown, iTween.Hash(
            "y", 105, "time", 0.2f
        ));
        iTween.MoveTo(topCrown, iTween.Hash(
            "y", 97, "time", 0.2f,
            "delay", 0.2f
        ));

        iTween.MoveTo(topCrown, iTween.Hash(
            "y", 105, "time", 0.2f,
            "delay", 0.4f
        ));
        iTween.MoveTo(topCrown, iTween.Hash(
            "y", 97, "time", 0.2f,
            "delay", 0.6f
        ));

    }

    void moveRightCrown()
    {
        Invoke("setRewardsPanelActive", 0.1f);

    }

    /// <summary>
    /// Shows the rewards panel, then rocks the crown between -33 and -17 degrees on z every 0.2 s
    /// from 0.6 s to 1.8 s, and settles it at -25 at 2 s.
    /// </summary>
    void setRewardsPanelActive()
    {
        rewardsPanel.SetActive(true);

        iTween.RotateTo(rightCrownObj, iTween.Hash(
             "z", -33, "time", 0.2f, "delay",0.6
         ));

        iTween.RotateTo(rightCrownObj, iTween.Hash(
            "z", -17, "time", 0.2f, "delay", 0.8f 
        ));

        iTween.RotateTo(rightCrownObj, iTween.Hash(
            "z", -33, "time", 0.2f, "delay", 1f
        ));
        iTween.RotateTo(rightCrownObj, iTween.Hash(
            "z", -17, "time", 0.2f, "delay", 1.2f
        ));

        iTween.RotateTo(rightCrownObj, iTween.Hash(
            "z", -33, "time", 0.2f, "delay", 1.4f
        ));
        iTween.RotateTo(rightCrownObj, iTween.Hash(
            "z", -17, "time", 0.2f, "delay", 1.6f
        ));

        iTween.RotateTo(rightCrownObj, iTween.Hash(
            "z", -33, "time", 0.2f, "delay", 1.8f
        ));

        iTween.RotateTo(rightCrownObj, iTween.Hash(
            "z", -25, "time", 0.2f, "delay", 2f
        ));
    }

    /// <summary>
    /// Plays the particle system on the first child of the given transform.
    /// </summary>
    void createStarEffect(Transform objChild)
    {
        objChild.GetChild(0).gameObject.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Finds the child named GameOverNewPanel, keeping the last match, and its GameOverManager. It
    /// shows either SuccessPanelWithRecord, after calling setupForSelectedLevel, or FailurePanel.
    /// It swaps the launch-mode and normal text and option objects, and on success it starts the
    /// star, time, score and reward sequence.
    /// </summary>
    void activateSuccessFailPanel(bool success, bool videoAvailable)
    {
        Transform successFailPanelTransform = null;
        GameOverManager gameOverManager = null;
        foreach (Transform childTransform in this.transform)
        {
            if (childTransform.gameObject.name == "GameOverNewPanel")
            {
                successFailPanelTransform = childTransform;
                gameOverManager = successFailPanelTransform.transform.GetComponent<GameOverManager>();
            }
        }
        if (successFailPanelTransform)
        {
            foreach (Transform childTransform in successFailPanelTransform)
            {
                if (childTransform.gameObject.name == "SuccessPanelWithRecord")
                {
                    if (success)
                    {
                        childTransform.gameObject.SetActive(true);
                        gameOverManager.setupForSelectedLevel();
                    }
                    else
                    {
                        childTransform.gameObject.SetActive(false);
                    }

                    if (GameManager.Instance.launch)
                    {
                        textPanelLaunchObj.SetActive(true);
                        optionsLaunchObj.SetActive(true);

                        textPanelObj.SetActive(false);
                        optionsObj.SetActive(false);
                    }
                    else
                    {
                        textPanelLaunchObj.SetActive(false);
                        optionsLaunchObj.SetActive(false);

                        textPanelObj.SetActive(true);
                        optionsObj.SetActive(true);
                    }

                    if (success && childTransform.gameObject.active)
                    {
                        foreach (Transform childChildTransform in childTransform)
                        {
                            if (childChildTransform.gameObject.name == "Stars" && childChildTransform.gameObject.activeSelf)
                            {

                                foreach (Transform childChildChildTransform in childChildTransform)
                                {
                                    if (childChildChildTransform.gameObject.name == "Score")
                                    {
                                        childChildChildTransform.gameObject.GetComponent<Text>().text = "Level " + GameManager.Instance.selectedLevel + " complete!";
                                    }

                                    // star1 always fills 0.1 s in. star2 fills at 0.4 s only if
                                    // starsTaken > 1, and star3 at 0.7 s only if starsTaken > 2;
                                    // otherwise they take the empty sprite. The scale to 1 acts
                                    // only as a delay before scaleFirst. For example, starsTaken =
                                    // 2 fills star1 and star2 and leaves star3 empty.
                                    if (childChildChildTransform.name == "star1")
                                    {
                                        iTween.ScaleTo(childChildChildTransform.gameObject, iTween.Hash(
                                        "x", 1, "y", 1, "time", 0.1f,

                                        "oncomplete", "scaleFirst",
                                        "oncompletetarget", this.gameObject,
                                        "oncompleteparams", childChildChildTransform.gameObject, "easetype", "easeOutExpo"
                                    ));
                                    }
                                    if (childChildChildTransform.name == "star2")
                                    {
                                        if (levelManager.starsTaken > 1)
                                        {
                                            iTween.ScaleTo(childChildChildTransform.gameObject, iTween.Hash(
                                            "x", 1, "y", 1, "time", 0.1f, "delay", 0.3,
                                            "oncomplete", "scaleFirst",
                                            "oncompletetarget", this.gameObject,
                                            "oncompleteparams", childChildChildTransform.gameObject, "easetype", "easeOutExpo"
                                        ));
                                        }
                                        else
                                        {
                                            childChildChildTransform.gameObject.GetComponent<Image>().sprite = emptyStar;
                                        }
                                    }
                                    if (childChildChildTransform.name == "star3")
                                    {
                                        if (levelManager.starsTaken > 2)
                                        {
                                            iTween.ScaleTo(childChildChildTransform.gameObject, iTween.Hash(
                                            "x", 1, "y", 1, "time", 0.1f, "delay", 0.6,
                                            "oncomplete", "scaleFirst",
                                            "oncompletetarget", this.gameObject,
                                            "oncompleteparams", childChildChildTransform.gameObject, "easetype", "easeOutExpo"
                                        ));
                                        }
                                        else
                                        {
                                            childChildChildTransform.gameObject.GetComponent<Image>().sprite = emptyStar;
                                        }
                                    }
                                }
                            }
                        }
                        // The time and score labels are set up now, and the reward section follows
                        // 0.8 s later, after the stars have popped.
                        activateTimePanel();
                        activateScorePanel();
                        Invoke("activateBottomPanel", 0.8f);
                    }
                }
                if (childTransform.gameObject.name == "FailurePanel")
                {
                    if (!success)
                    {
                        childTransform.gameObject.SetActive(true);
                    }
                    else
                    {
                        childTransform.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads the level time from GameManager only now, when the count-up starts, and launches it.
    /// </summary>
    public void enableScoreText()
    {
        timeTaken = GameManager.Instance.timeTakenForLevel; //time taken for level
        StartCoroutine(updateScoreDisplay());
    }

    /// <summary>
    /// Swaps in the full-star sprite, pops the star from twice its size, and plays the particle
    /// system that matches its name. starParticlesSystems needs three entries.
    /// </summary>
    void scaleFirst(GameObject go)
    {
        go.GetComponent<Image>().sprite = fullStar;
        iTween.ScaleFrom(go, iTween.Hash("x", 2, "y", 2, "time", 0.3f, "easetype", "easeOutBack"));
        if (go.name == "star1")
        {
            starParticlesSystems[0].Play();
        }
        if (go.name == "star2")
        {
            starParticlesSystems[1].Play();
        }
        if (go.name == "star3")
        {
            starParticlesSystems[2].Play();
        }
    }

    /// <summary>
    /// Reloads PLAYSCENE whatever the selected level is.
    /// </summary>
    public void LoadScene()
    {
        GameManager.Instance.playButtonClick();
        if (GameManager.Instance.selectedLevel > 50)
        {
            SceneManager.LoadScene("PLAYSCENE");
        }
        else
        {
            SceneManager.LoadScene("PLAYSCENE");
        }

    }

    /// <summary>
    /// Closes the shield help screen by sliding it to x -600, hides the click blocker, and moves
    /// the blocker back under this panel. Setting shieldHelpScreenClosed lets the next Update enter
    /// shield selection.
    /// </summary>
    public void panelTouched()
    {
        iTween.MoveTo(shieldHelpScreen, iTween.Hash(
                        "x", -600, "time", 0.5f, "easetype", "spring"
                    ));
        blockClickPanelObj.SetActive(false);
        blockClickPanelObj.transform.SetParent(this.transform, false);
        shieldHelpScreenClosed = true;
        shieldHelpScreenDisplayed = false;
    }

    void Update()
    {
        if (levelManager != null && objAttached)
        {
            // Each counter label is rewritten only when its balance changes. A balance of 0 shows
            // "+" instead of a number.
            if (GameManager.Instance.storeInitialized)
            {
                int snailsAvailableCount = Soomla.Store.StoreInventory.GetItemBalance("snails");
                if (prevSnailAvailCount != snailsAvailableCount)
                {
                    if (snailsAvailableCount > 0)
                    {
                        snailsAvailable.text = snailsAvailableCount.ToString();
                    }
                    else
                    {
                        snailsAvailable.text = "+";
                    }
                    prevSnailAvailCount = snailsAvailableCount;
                }

                int shieldsAvailableCount = Soomla.Store.StoreInventory.GetItemBalance("boosters");
                if (prevShieldAvailCount != shieldsAvailableCount)
                {
                    if (shieldsAvailableCount > 0)
                    {
                        shieldsAvailable.text = shieldsAvailableCount.ToString();
                    }
                    else
                    {
                        shieldsAvailable.text = "+";
                    }
                    prevShieldAvailCount = shieldsAvailableCount;
                }

                int skipsAvailableCount = Soomla.Store.StoreInventory.GetItemBalance("skips");
                if (prevSkipAvailCount != skipsAvailableCount)
                {
                    if (skipsAvailableCount > 0)
                    {
                        skipsAvailable.text = skipsAvailableCount.ToString();
                    }
                    else
                    {
                        skipsAvailable.text = "+";
                    }
                    prevSkipAvailCount = skipsAvailableCount;
                }

            }
            // Dims the snail button to alpha 150 once after the first ball click, matching the
            // SNAIL_DISABLED path in snailPressed.
            if (GameManager.Instance.oneBallClicked && snail.activeSelf && !snailColorChanged)
            {
                snail.GetComponent<Image>().color = new Color32(255, 255, 255, 150);
                foreach (Transform childTransform in snail.transform)
                {
                    if (childTransform.gameObject.name == "snail_image")
                    {
                        childTransform.GetComponent<Image>().color = new Color32(255, 255, 255, 150);
                    }
                }
                snailColorChanged = true;
            }
            // The first time a shield is selected, the help prefab is created under this panel and
            // slides in from x -600. Both it and the click blocker are then moved to the sibling
            // layer and ordered last, with the help screen on top, so they cover the level.
            // Assigning transform.parent keeps world positions, like SetParent with true.
            if (GameManager.Instance.selectShield && !shieldSelectInProgress && !shieldHelpScreenClosed && !shieldHelpScreenDisplayed)
            {
                shieldHelpScreen = (GameObject)Instantiate(Resources.Load("levels/HelpScreenPrefab", typeof(GameObject)));
                shieldHelpScreen.transform.SetParent(this.transform, false);
                iTween.MoveFrom(shieldHelpScreen, iTween.Hash(
                    "x", -600, "time", 0.7f, "easetype", "spring"
                ));
                shieldHelpScreen.SetActive(true);
                blockClickPanelObj.transform.parent = this.transform.parent;
                shieldHelpScreen.transform.parent = this.transform.parent;
                blockClickPanelObj.transform.SetAsLastSibling();
                blockClickPanelObj.SetActive(true);
                shieldHelpScreen.transform.SetAsLastSibling();
                shieldHelpScreenDisplayed = true;
            }

            // Once the help screen is closed, this enters selection mode: it hides the map button
            // and power-ups, shows the back button, and fades every clicked, unshielded ball and
            // its path to alpha 100. The latch limits this to one pass per selection.
            if (GameManager.Instance.selectShield && !shieldSelectInProgress && shieldHelpScreenClosed)
            {
                shieldSelectInProgress = true;
                levelMapButton.active = false; // it gave issue if unclicked when shield was selected, hence incapacitating the map button
                backButton.active = true;

                snail.active = false;
                shield.active = false;
                skip.active = false;

                foreach (Transform childTransform in this.transform.parent)
                {
                    if (childTransform.gameObject.name.Contains("red_pend"))
                    {
                        foreach (Transform grandChildTransform in childTransform)
                        {
                            if (grandChildTransform.gameObject.name == "BallObject")
                            {
                                BallController ballController = grandChildTransform.GetComponent<BallController>();
                                if (ballController.ballClicked && !ballController.shieldMarked)
                                {
                                    foreach (Transform ballTransform in grandChildTransform)
                                    {
                                        if (ballTransform.gameObject.name == "ballImg")
                                        {
                                            ballTransform.GetComponent<Image>().color = new Color32(255, 255, 255, 100);
                                        }

                                    }
                                    foreach (Transform grandGrandChildTransform in childTransform)
                                    {
                                        if (grandGrandChildTransform.gameObject.name == "BallPath")
                                        {
                                            grandGrandChildTransform.GetComponent<Image>().color = new Color32(255, 255, 255, 100);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Each of these flags restores the normal panel through backButtonPressed. The call
            // repeats every frame while the flag stays set.
            if (GameManager.Instance.shieldMarked)
            {
                backButtonPressed();

            }

            if (GameManager.Instance.collisionOccurred)
            {
                backButtonPressed();
            }

            if (GameManager.Instance.isSuccess)
            {
                backButtonPressed();
            }

            // Counts down only while some ball is still unclicked and no collision has happened.
            // For example, with maxTime 30 and activeTime 27.2, remainingTime is ceil(2.8) = 3,
            // the ring fill is about 0.093, and the warning sound starts because 3 <= 3.
            if (GameManager.Instance.timerEnabled && timerStart)
            {
                bool timerStopCondition = false;

                foreach (GameObject go in levelManager.balls)
                {
                    if (!go.GetComponent<BallController>().ballClicked)
                    {
                        timerStopCondition = true;
                    }
                }

                if (!GameManager.Instance.collisionOccurred && timerStopCondition)
                {
                    // Once remainingTime reaches 0, activeTime stops advancing and the label stays
                    // at 0.
                    if (remainingTime > 0)
                    {

                        activeTime += Time.deltaTime;


                        float progress = 1f - activeTime / GameManager.Instance.maxTime;

                        timerImage.fillAmount = Mathf.Lerp(0f, 1f, progress);
                        remainingTime = Mathf.CeilToInt(GameManager.Instance.maxTime - activeTime);

                        timerText.text = remainingTime.ToString();
                    }

                    if (remainingTime <= 3 && !timerSoundStarted)
                    {
                        GameManager.Instance.playTimerUpSound();
                        timerSoundStarted = true;
                    }

                    // On the first frame at zero, this stops the creature's looping tweens, shakes
                    // its body in a loop, slides it down to y -520 over 30 s, and lowers the
                    // pupil.
                    if (remainingTime <= 0 && !spikyMoved)
                    {
                        iTween.Stop(spikyObj);
                        iTween.PunchRotation(spikyShakeObj, iTween.Hash("z", 50.0f, "time", 0.8f,
                                                                    "looptype", "loop")
                                                                   );
                        iTween.MoveTo(spikyObj, iTween.Hash("y", -520, "time", 30,
                                                            "looptype", "linear")
                        );
                        moveSpikyPupilDown();
                        spikyMoved = true;

                    }

                }
                else
                {
                    // While counting is paused with time still left, a warning sound already
                    // started is stopped.
                    if (remainingTime > 0 && timerSoundStarted)
                    {
                        GameManager.Instance.stopTimerUpSound();
                    }
                }
            }
            // The flag is cleared before loading, so the next scene does not see a skip that is
            // still pending.
            if (GameManager.Instance.skipDone)
            {
                GameManager.Instance.skipDone = false;
                GameManager.Instance.LoadScene();
            }
        }
    }

    /// <summary>
    /// A single 1 s shake of the creature's body.
    /// </summary>
    private void shakeSpiky()
    {
        iTween.PunchRotation(spikyShakeObj, iTween.Hash("z", 50.2f, "time", 1
                                                       )
                            );
    }

    /// <summary>
    /// Hides the click blocker, restarts the level clock from now and starts the countdown.
    /// </summary>
    public void enableTimer(GameObject helpPanel)
    {
        disableBlockClickPanel();
        levelManager.startTime = Time.time;
        timerStart = true;

    }

    public void disableBlockClickPanel()
    {
        blockClickPanelObj.active = false;
        // Moving the blocker first puts it behind its siblings, so it no longer sits above them
        // even if it is re-enabled.
        blockClickPanelObj.transform.SetAsFirstSibling();
    }

    /// <summary>
    /// Leaves shield selection. It clears the local and GameManager shield flags and destroys the
    /// help screen, then restores the map button and, from level 4, the power-up buttons.
    /// shieldHelpScreenClosed is cleared, so the next shield selection shows the help screen again.
    /// </summary>
    public void resetLevelPanel()
    {
        GameManager.Instance.selectShield = false;
        shieldSelectInProgress = false;
        GameManager.Instance.shieldMarked = false;
        shieldHelpScreenClosed = false;
        shieldHelpScreenDisplayed = false;
        if (shieldHelpScreen != null)
        {
            shieldHelpScreen.SetActive(false);
            Destroy(shieldHelpScreen);
        }
        if (backButton)
        {
            backButton.active = false;
        }
        levelMapButton.active = true;
        if (GameManager.Instance.selectedLevel > 3)
        {
            snail.active = true;
            shield.active = true;
            skip.active = true;
        }

        if (GameManager.Instance.maxLevelAchieved == Constants.MAX_LEVELS && skip.activeSelf)
        {
            skip.GetComponent<Image>().color = new Color32(255, 255, 255, 150);
            skip.GetComponent<Button>().enabled = false;
            foreach (Transform childTransform in skip.transform)
            {
                if (childTransform.gameObject.name == "skip_image")
                {
                    childTransform.GetComponent<Image>().color = new Color32(255, 255, 255, 150);
                }
            }
        }
    }

    /// <summary>
    /// Resets the panel, then returns every pendulum's path and ball image to full opacity, undoing
    /// the fade from shield selection.
    /// </summary>
    public void backButtonPressed()
    {
        resetLevelPanel();

        foreach (Transform childTransform in this.transform.parent)
        {
            if (childTransform.gameObject.name.Contains("red_pend"))
            {
                foreach (Transform grandChildTransform in childTransform)
                {
                    if (grandChildTransform.gameObject.name == "BallPath")
                    {
                        grandChildTransform.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    }
                    if (grandChildTransform.gameObject.name == "BallObject")
                    {
                        foreach (Transform ballTransform in grandChildTransform)
                        {
                            if (ballTransform.gameObject.name == "ballImg")
                            {
                                ballTransform.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Copies GameManager's video thumbnail onto the first Image under each child of the Thumbnail
    /// node in the success panel's VideoPanel. The path to TopPanel is filled in only when success
    /// is true.
    /// </summary>
    public void updateVideoImage(bool success)
    {
        Transform grandChildTransform = null;
        Transform childTransform = null;
        foreach (Transform childChildTransform in this.transform)
        {
            if (childChildTransform.gameObject.name == "GameOverNewPanel")
            {
                childTransform = childChildTransform;
            }
        }

        if (childTransform)
        {
            if (success)
            {
                foreach (Transform childChildTransform in childTransform)
                {
                    if (childChildTransform.gameObject.name == "SuccessPanelWithRecord")
                    {
                        foreach (Transform grandChildChildTransform in childChildTransform)
                        {
                            if (grandChildChildTransform.gameObject.name == "TopPanel")
                            {
                                grandChildTransform = grandChildChildTransform;
                            }
                        }
                    }
                }
            }



            foreach (Transform childGrandTransform in grandChildTransform)
            {
                if (childGrandTransform.gameObject.name == "VideoPanel")
                {
                    foreach (Transform childChildGrandTransform in childGrandTransform)
                    {
                        if (childChildGrandTransform.gameObject.name == "Thumbnail")
                        {
                            if (GameManager.Instance.videoThumbnail != null)
                            {
                                foreach (Transform childChildChildGrandTransform in childChildGrandTransform)
                                {
                                    if (childChildChildGrandTransform != null)
                                    {
                                        childChildChildGrandTransform.gameObject.GetComponentInChildren<Image>().sprite = GameManager.Instance.videoThumbnail;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public void skipLevel()
    {
        GameManager.Instance.playButtonClick();
        buySkipLevel();
    }

    static object _lock1 = new object();

    /// <summary>
    /// True when the level is at or below maxLevelAchieved. For example, with 12 achieved, 12 is
    /// available and 13 is not.
    /// </summary>
    public bool levelAvailable(int level)
    {
        if (level <= GameManager.Instance.maxLevelAchieved)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Opens the SKIP alert and freezes the time scale. A UnityException raised while loading or
    /// placing the prefab is caught, and the game keeps running without the alert.
    /// </summary>
    public void buySkipLevel()
    {
        try
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("levels/AlertPanel", typeof(GameObject)));

            if (obj != null)
            {
                obj.SendMessage("TheStart", _Enums.AlertType.SKIP);
                obj.transform.SetParent(this.transform.parent, false);
                Time.timeScale = 0;
            }
        }
        catch (UnityException)
        {
        }
    }

}
