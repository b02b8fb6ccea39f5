/*
 * Runs a Unity level-selection screen. Each page up to Constants.NO_OF_WORLDS shows one world's
 * level buttons, and any page after that hides the grid and shows the "more levels" text. Start
 * and Update work out the current page from GameManager.Instance.selectedLevel and call
 * loadLevelSelectionGrid. That method reads GameManager state (highest level reached, stars per
 * level, per-world lock flags and star thresholds) to set each button's sprite, label, stars and
 * interactability, and it starts looping lock-shake and tap-hint tweens when a locked group can be
 * opened. Page arrows, lock buttons and level buttons all lead back into this state through
 * nextPage/previousPage, the unlock methods and replayLevel. Several steps are chained by iTween
 * "oncomplete" and Invoke using method names as strings, so renaming those methods breaks the
 * chains silently.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Screen = UnityEngine.Screen;

/// <summary>
/// A MonoBehaviour whose public fields are assigned in the Unity inspector; most methods assume
/// those references are set and the arrays are long enough for the indexes used below.
/// </summary>
public class LevelSelectionGrid : MonoBehaviour
{
    private int rows = 2; //2 rows
    private int columns = 5;
    private int levelInt;
    /// <summary>
    /// Buttons for one page; its Length is the page size used to turn a page and slot into a level
    /// number, and slots 0-9 are treated as the small group and slots 10 and up as the large group.
    /// </summary>
    public GameObject[] levelButtonsArr;
    public GameObject[] levelPageSprites;
    /// <summary>
    /// One-based page number; every per-world array is indexed with levelPageNum - 1, so page 1
    /// reads element 0.
    /// </summary>
    public int levelPageNum = 1;
    private bool levelUpdated;
    public Sprite myImageLocked;
    public Sprite myImageCompleted;
    public Sprite myImageLevel;
    public Sprite three_stars;
    public Sprite two_stars;
    public Sprite one_stars;
    public Sprite empty_star;
    public Sprite pageSelected;
    public Sprite pageNotSelected;
    public Sprite playedLevelImg;
    public Sprite unplayedLevelImg;
    /// <summary>
    /// Set in loadLevelSelectionGrid to the button for level maxLevelAchieved + 1 when the shown
    /// page holds the selected level; animateSelectedLevel pulses it and the page-turn methods
    /// resize it.
    /// </summary>
    private GameObject selectedLevelObj;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public Sprite lockImg;
    public GameObject nextPageInd;
    public GameObject prevPageInd;
    public Text worldStars;
    private GameObject unlockLevelsPanel;
    private GameObject errorPanel;
    public Text skipsAvailable;
    public GameObject skipLevelObj;
    /// <summary>
    /// Fixed to 5 in Start; it bounds nextPage and the page-indicator loop, so levelPageSprites and
    /// backImages need at least this many entries.
    /// </summary>
    public int numPages;
    private bool selectedLevelScaled;
    public FrontPageBall ballCtrl1;
    public FrontPageBall ballCtrl2;
    public GameObject ballImg1;
    public GameObject ballImg2;
    /// <summary>
    /// Remembers whether ball 1 was the last ball started by manageLevelSelectionBalls, so the
    /// coroutine alternates between the two balls.
    /// </summary>
    private bool ball1Clicked;
    private bool firstBall1ImageUsed;
    private bool firstBall2ImageUsed;
    public Sprite ballImage1;
    public Sprite ballImage2;
    public Sprite ballImage3;
    public Sprite ballImage4;
    public GameObject selectedLevelButton;
    public GameObject starsAchieved;
    public GameObject moreLevelsText;
    public GameObject backgroundPanel;
    public Sprite[] backImages;
    public Sprite noStarLevelImage;
    public Sprite noStarLevelCompleteImage;
    public GameObject levelSelectPanel;
    public GameObject group1Levels;
    public GameObject group2Levels;
    public GameObject smallLevelLock;
    public GameObject largeLevelLock;
    public Text smallLevelLockStarValue;
    public Text largeLevelLockStarValue;
    private int totalStars;
    public Text achievementText;
    public GameObject achievementPanel;
    public GameObject[] worldNames;
    public GameObject swirl;
    public GameObject finger1;
    public GameObject tap1;
    public GameObject finger2;
    public GameObject tap2;
    public bool fingerMoving;
    public GameObject smallLockButton;
    public GameObject largeLockButton;
    public Sprite pageSelectedIndicator;
    public Sprite pageUnselectedIndicator;
    /// <summary>
    /// True while a lock has a looping shake and tap-blink running; the next rebuild uses these
    /// flags to stop those tweens and turn the lock upright again.
    /// </summary>
    private bool smallLockShaking;
    private bool largeLockShaking;
    public MonoSoundPlayer soundPlayer;
    public GameObject topPanel;
    public GameObject bottomPanel;
    public GameObject levelPanel;
    /// <summary>
    /// One particle system per world, indexed by page - 1; activeParticleSystem holds the one
    /// playing now so the next rebuild can pause it.
    /// </summary>
    public ParticleSystem[] particlesSystems;
    public ParticleSystem activeParticleSystem;

    /// <summary>
    /// Polls GameManager.Instance.skipDone every frame; when it is set, the page is worked out
    /// again from the selected level and the grid is rebuilt once, then the flag is cleared so the
    /// rebuild does not repeat each frame.
    /// </summary>
    public void Update()
    {
        if (GameManager.Instance.skipDone)
        {
            var tmpLevel = GameManager.Instance.selectedLevel;
            // Integer division maps a one-based level to a one-based page; with 20 buttons, for
            // example, level 20 gives 19/20+1 = 1 and level 21 gives 20/20+1 = 2.
            levelPageNum = (tmpLevel - 1) / levelButtonsArr.Length + 1;
            loadLevelSelectionGrid(-1);
            GameManager.Instance.skipDone = false;
        }
    }

    /// <summary>
    /// Overwrites the whole tint with white at alpha 0.55, so the sprite keeps its own colours but
    /// becomes see-through; any earlier tint is lost.
    /// </summary>
    private void changeColorToGrey(Image img)
    {
        var tmpColor = img.color;
        tmpColor.r = 1.0f;
        tmpColor.g = 1.0f;
        tmpColor.b = 1.0f;
        tmpColor.a = 0.55f;
        img.color = tmpColor;
    }

    /// <summary>
    /// numPages has to be set before loadLevelSelectionGrid runs, because the page indicators and
    /// the next-arrow check in that method read it.
    /// </summary>
    public void Start()
    {
        GameManager.Instance.pauseBackMusic(1.07f);
        GameManager.Instance.pauseMenuBackMusic();
        numPages = 5;
        var tmpLevel = GameManager.Instance.selectedLevel;
        levelPageNum = (tmpLevel - 1) / levelButtonsArr.Length + 1;
        loadLevelSelectionGrid(-1);


        //display achievement
        if (GameManager.Instance.achievementsUnlockedDisplay.Count > 0)
        {
            // Only the first queued achievement is shown per scene start; it is removed from the
            // queue so it is not shown again, and closeAchievementPanel, called by name, slides
            // the panel back out after 4 seconds.
            achievementText.text = GameManager.Instance.achievementsUnlockedDisplay[0];
            iTween.MoveTo(achievementPanel, iTween.Hash("x", 20, "y", 20, "time", 0.8f));
            GameManager.Instance.achievementsUnlockedDisplay.RemoveAt(0);
            Invoke("closeAchievementPanel", 4);
        }
    }

    private void closeAchievementPanel()
    {
        // Moves the panel back to a fixed position, away from the one Start slid it to.
        iTween.MoveTo(achievementPanel, iTween.Hash("x", 450, "y", 300, "time", 1.2f));
    }

    /// <summary>
    /// Four scale tweens, delayed 0, 0.1, 0.2 and 0.3 s, give two quick pulses of 1 to 1.1 to 1
    /// over 0.4 s; it is called by name as the oncomplete of the looping nextPageInd tween, so the
    /// pulses repeat for as long as that loop runs.
    /// </summary>
    private void animateSelectedLevel()
    {
        iTween.ScaleTo(selectedLevelObj,
            iTween.Hash("x", 1.1, "y", 1.1, "time", 0.1, "easetype", "easeOutBack"));
        iTween.ScaleTo(selectedLevelObj, iTween.Hash("x", 1, "y", 1, "time", 0.1, "delay", 0.1, "easetype", "easeOutExpo"));
        iTween.ScaleTo(selectedLevelObj,
            iTween.Hash("x", 1.1, "y", 1.1, "time", 0.1, "delay", 0.2, "easetype", "easeOutBack"));
        iTween.ScaleTo(selectedLevelObj,
            iTween.Hash("x", 1, "y", 1, "time", 0.1, "delay", 0.3, "easetype", "easeOutExpo"));
    }

    private void initiateLevelSelectBalls()
    {
        // The starting values -0.5 and 0.5 are the same bounds that manageLevelSelectBalls checks
        // each ball against before it clears that ball.
        ballCtrl1.q.z = -0.5f;
        ballCtrl2.q.z = 0.5f;
        StartCoroutine(manageLevelSelectBalls());
    }

    /// <summary>
    /// Endless loop of two one-second waits. After the first wait it starts ball 2 once ball 1 has
    /// finished, or starts ball 1 when neither is running. After the second wait it clears any
    /// running ball whose q.z has passed its bound and swaps that ball's sprite.
    /// </summary>
    private IEnumerator manageLevelSelectBalls()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            // Example of one cycle: at first both flags are false, so the second check starts ball
            // 1. Once ballCtrl1.ballClicked is cleared, this check starts ball 2 and resets
            // ball1Clicked. When ball 2 is cleared, ball 1 starts again.
            if (ballCtrl1.ballClicked == false && ball1Clicked == true)
            {
                ballCtrl2.ballClicked = true;
                ballImg2.SetActive(true);
                ball1Clicked = false;
            }

            if (ballCtrl2.ballClicked == false && ball1Clicked == false)
            {
                ballCtrl1.ballClicked = true;
                ball1Clicked = true;
                ballImg1.SetActive(true);
            }

            yield return new WaitForSeconds(1);
            if (ballCtrl1.ballClicked == true && ballCtrl1.q.z < -0.5f)
            {
                ballCtrl1.ballClicked = false;
                // Each time ball 1 finishes, its sprite toggles between ballImage3 and ballImage1;
                // ball 2 does the same with ballImage4 and ballImage2.
                if (firstBall1ImageUsed == false)
                {
                    ballImg1.GetComponent<Image>().sprite = ballImage3;
                    firstBall1ImageUsed = true;
                }
                else
                {
                    ballImg1.GetComponent<Image>().sprite = ballImage1;
                    firstBall1ImageUsed = false;
                }
            }

            if (ballCtrl2.ballClicked == true)
                if (ballCtrl2.q.z > 0.5f)
                {
                    ballCtrl2.ballClicked = false;
                    if (firstBall2ImageUsed == false)
                    {
                        ballImg2.GetComponent<Image>().sprite = ballImage4;
                        firstBall2ImageUsed = true;
                    }
                    else
                    {
                        ballImg2.GetComponent<Image>().sprite = ballImage2;
                        firstBall2ImageUsed = false;
                    } 
                }
        }
    }

    /// <summary>
    /// Scales the star down from 4x to its own size over 1 s. It also moves the star to a random
    /// anchored position, floored to whole units, with x between -250 and 250 and y between 100 and
    /// 500.
    /// </summary>
    private void showStar(GameObject tmpStar)
    {
        iTween.ScaleFrom(tmpStar, iTween.Hash("y", 4, "x", 4, "time", 1.0f));
        var x_pos = Mathf.FloorToInt(Random.Range(-250f, 250f));
        var y_pos = Mathf.FloorToInt(Random.Range(100f, 500f));
        tmpStar.GetComponent<RectTransform>().anchoredPosition = new Vector2(x_pos, y_pos);
    }

    /// <summary>
    /// punchRotateDirection sets the sign of the 30-degree punch on open buttons: Start and
    /// nextPage pass -1, previousPage passes 1.
    /// </summary>
    public void loadLevelSelectionGrid(int punchRotateDirection)
    {
        // Pauses the particles of the world shown last before this rebuild picks and plays the
        // current world's system.
        if (activeParticleSystem!= null)
        {
            activeParticleSystem.Pause();
        }
        var tmpLevel = GameManager.Instance.selectedLevel;

        // Hint fingers and lock buttons are hidden on every rebuild and turned back on further
        // down only when a lock is ready to open.
        finger1.SetActive(false);
        finger2.SetActive(false);
        smallLockButton.SetActive(false);
        largeLockButton.SetActive(false);

        if (levelPageNum <= Constants.NO_OF_WORLDS)
        {
            // Stops the looping shake and tap tweens a previous page started and turns the lock
            // back to z = 0, so the lock does not stay tilted or keep shaking on a page where it
            // is not ready.
            if (smallLockShaking == true)
            {
                iTween.Stop(tap1);
                iTween.Stop(smallLevelLock);
                iTween.RotateTo(smallLevelLock, iTween.Hash("z", 0, "time", 1.0f, "delay", 0.1f));
            }

            if (largeLockShaking == true)
            {
                iTween.Stop(tap2);
                iTween.Stop(largeLevelLock);
                iTween.RotateTo(largeLevelLock, iTween.Hash("z", 0, "time", 1.0f, "delay", 0.1f));
            }

            smallLockShaking = false;
            largeLockShaking = false;

            // Hides every world's name and particles, then shows only the current page's;
            // worldNames and particlesSystems need NO_OF_WORLDS entries.
            for (var j = 0; j < Constants.NO_OF_WORLDS; j++)
            {
                worldNames[j].SetActive(false);
                particlesSystems[j].gameObject.SetActive(false);
            }

            worldNames[levelPageNum - 1].SetActive(true);
            particlesSystems[levelPageNum - 1].gameObject.SetActive(true);
            activeParticleSystem = particlesSystems[levelPageNum -1];
            activeParticleSystem.Play();

            // An open small group is shown and its scale is set back to 1, which undoes any
            // ScaleFrom left part-way. A closed group is hidden behind the lock, which shows the
            // star count needed for that world.
            if (GameManager.Instance.smallStarsOpened[levelPageNum - 1] == true)
            {
                group1Levels.SetActive(true);
                group1Levels.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                smallLevelLock.SetActive(false);
            }
            else
            {
                smallLevelLock.SetActive(true);
                smallLevelLockStarValue.text =
                    GameManager.Instance.smallLevelUnlockStarsRequired[levelPageNum - 1].ToString();
                group1Levels.SetActive(false);
            }

            if (GameManager.Instance.largeStarsOpened[levelPageNum - 1] == true)
            {
                group2Levels.SetActive(true);
                group2Levels.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                largeLevelLock.SetActive(false);
            }
            else
            {
                largeLevelLock.SetActive(true);
                largeLevelLockStarValue.text =
                    GameManager.Instance.largeLevelUnlockStarsRequired[levelPageNum - 1].ToString();
                group2Levels.SetActive(false);
            }

            // Brings both locks back to full alpha, undoing the fade-out that unlockSmallLevels
            // and unlockLargeLevels apply before the lock is hidden.
            iTween.ColorTo(smallLevelLock, iTween.Hash("a", 255, "time", 0.1));
            iTween.ColorTo(largeLevelLock, iTween.Hash("a", 255, "time", 0.1));


            for (var i = 0; i < levelButtonsArr.Length; i++)
            {
                levelButtonsArr[i].SetActive(true);
                var levelButton = levelButtonsArr[i];
                // Each rebuild first sets the button's z rotation to 0, so a punch started on an
                // earlier page cannot leave it tilted before the new punch begins.
                var rot = levelButton.transform.rotation;

                var euler = rot.eulerAngles;
                euler.z = 0;

                levelButton.transform.rotation = Quaternion.Euler(euler);

                // Only buttons whose group is open get the punch: slots 0-9 check smallStarsOpened
                // and slots 10 and up check largeStarsOpened.
                if (i < 10)
                    if (GameManager.Instance.smallStarsOpened[levelPageNum - 1] == true)
                    {
                        iTween.PunchRotation(levelButton,
                            iTween.Hash("z", punchRotateDirection * 30, "delay", 0.2));
                    }

                if (i >= 10)
                    if (GameManager.Instance.largeStarsOpened[levelPageNum - 1] == true)
                    {
                        iTween.PunchRotation(levelButton,
                            iTween.Hash("z", punchRotateDirection * 30, "delay", 0.2));
                    }

                // Level number for this slot; with 20 buttons, page 2 slot index 4 gives (2-1)*20
                // + 5 = 25.
                var btnLevel = (levelPageNum - 1) * levelButtonsArr.Length + (i + 1);

                var btnButton = levelButtonsArr[i].GetComponentInChildren<Button>();
                var levelImage = levelButtonsArr[i].GetComponent<Image>();
                // Levels already reached show their number and filled or empty stars from gStars.
                // Higher levels are handled in the next branch, which runs only while
                // maxLevelAchieved is below Constants.MAX_LEVELS.
                if (btnLevel <= GameManager.Instance.maxLevelAchieved && btnLevel >= 1)
                {
                    levelButtonsArr[i].GetComponentInChildren<Text>().text = btnLevel.ToString();


                    levelButtonsArr[i].GetComponent<Image>().sprite = playedLevelImg;

                    // Each star child gets one_stars when gStars for the level reaches that star's
                    // position, and empty_star otherwise; for example, 2 stars fills star1 and
                    // star2 and leaves star3 empty. Levels 1 and 2 hide their stars.
                    foreach (Transform child in levelButtonsArr[i].transform)
                        if (child.gameObject.name == "star1")
                        {
                            var starImg = child.gameObject.GetComponentInChildren<Image>();
                            if (GameManager.Instance.gStars[btnLevel - 1] >= 1) starImg.sprite = one_stars;
                            else starImg.sprite = empty_star;
                            if (btnLevel > 2) child.gameObject.active = true;
                            else child.gameObject.active = false;
                        }

                    foreach (Transform child in levelButtonsArr[i].transform)
                        if (child.gameObject.name == "star2")
                        {
                            var starImg = child.gameObject.GetComponentInChildren<Image>();
                            if (GameManager.Instance.gStars[btnLevel - 1] >= 2) starImg.sprite = one_stars;
                            else starImg.sprite = empty_star;
                            if (btnLevel > 2) child.gameObject.active = true;
                            else child.gameObject.active = false;
                        }

                    foreach (Transform child in levelButtonsArr[i].transform)
                        if (child.gameObject.name == "star3")
                        {
                            var starImg = child.gameObject.GetComponentInChildren<Image>();
                            if (GameManager.Instance.gStars[btnLevel - 1] >= 3) starImg.sprite = one_stars;
                            else starImg.sprite = empty_star;
                            if (btnLevel > 2) child.gameObject.active = true;
                            else child.gameObject.active = false;
                        }

                    // Moving star3 to the last sibling makes it draw on top of the button's other
                    // children.
                    foreach (Transform child in levelButtonsArr[i].transform)
                        if (child.gameObject.name == "star3")
                            child.SetAsLastSibling();
                }
                else if (btnLevel > GameManager.Instance.maxLevelAchieved &&
                         GameManager.Instance.maxLevelAchieved < Constants.MAX_LEVELS)
                {
                    // The next playable level (max + 1) keeps the played look; max + 2 and above
                    // get unplayedLevelImg. With max 7, for example, level 8 looks played and
                    // levels 9 and up look unplayed.
                    if (btnLevel >= GameManager.Instance.maxLevelAchieved + 2)
                        levelButtonsArr[i].GetComponent<Image>().sprite = unplayedLevelImg;
                    else levelButtonsArr[i].GetComponent<Image>().sprite = playedLevelImg;

                    foreach (Transform child in levelButtonsArr[i].transform)
                    {
                        // Levels beyond max + 1 get a blank label and hidden stars. Level max + 1
                        // gets its number, empty stars (above level 2), a hidden lock child, and
                        // may become selectedLevelObj.
                        if (btnLevel > GameManager.Instance.maxLevelAchieved + 1)
                        {
                            // A blank label makes int.Parse in levelButtonPressed throw
                            // FormatException, which is caught there, so pressing this button does
                            // nothing.
                            levelButtonsArr[i].GetComponentInChildren<Text>().text = "";
                            if (child.gameObject.name == "star1" || child.gameObject.name == "star2" ||
                                child.gameObject.name == "star3")
                                child.gameObject.active = false;
                        }
                        else
                        {
                            if (child.gameObject.name == "star1" || child.gameObject.name == "star2" ||
                                child.gameObject.name == "star3")
                            {
                                if (btnLevel > 2)
                                {
                                    child.gameObject.GetComponentInChildren<Image>().sprite = empty_star;
                                    child.gameObject.active = true;
                                }
                                else
                                {
                                    child.gameObject.active = false;
                                }
                            }

                            // selectedLevelObj is replaced only when this page is the page that
                            // holds GameManager's selected level.
                            if (levelPageNum == (tmpLevel - 1) / levelButtonsArr.Length + 1)
                                selectedLevelObj = levelButtonsArr[i];

                            levelButtonsArr[i].GetComponentInChildren<Text>().text = btnLevel.ToString();
                            if (child.gameObject.name == "lock") child.gameObject.active = false;
                        }
                    }
                }

                // Buttons up to max + 2 become clickable; max + 2 is the level that replayLevel
                // sends to the skip purchase instead of loading it.
                if (btnLevel <= GameManager.Instance.maxLevelAchieved + 2)
                    btnButton.interactable = true;

                //NO Star Levels - bonus levels with no stars

                if (btnLevel < 3)
                {
                    // Levels 1 and 2 are bonus levels without stars. Each uses the completed
                    // no-star sprite once maxLevelAchieved reaches it, and this replaces any
                    // sprite set above.
                    if (btnLevel == 2)
                    {
                        if (GameManager.Instance.maxLevelAchieved >= 2)
                            levelImage.sprite = noStarLevelCompleteImage;
                        else
                            levelImage.sprite = noStarLevelImage;
                    }

                    if (btnLevel == 1)
                    {
                        if (GameManager.Instance.maxLevelAchieved >= 1)
                            levelImage.sprite = noStarLevelCompleteImage;
                        else
                            levelImage.sprite = noStarLevelImage;
                    }

                    // This runs last, so a bonus level beyond max + 1 ends up with
                    // unplayedLevelImg; with max 0, for example, level 1 shows noStarLevelImage
                    // and level 2 shows unplayedLevelImg.
                    if (btnLevel > GameManager.Instance.maxLevelAchieved + 1)
                        levelImage.sprite = unplayedLevelImg;
                }
            }

            starsAchieved.SetActive(true);
            moreLevelsText.SetActive(false);


            //Calculate total stars
            totalStars = 0;
            // Adds up stars across all worlds, not just the shown one; this total is compared with
            // each world's unlock thresholds and shown in worldStars.
            for (var i = 0; i < Constants.NO_OF_WORLDS; i++)
                totalStars = totalStars + GameManager.Instance.worldStars[i];
            // Unlock hints are only shown on pages after the first, and only when at least one of
            // the page's two groups is still locked.
            if (levelPageNum > 1)
                if (GameManager.Instance.smallStarsOpened[levelPageNum - 1] == false ||
                    GameManager.Instance.largeStarsOpened[levelPageNum - 1] == false)
                {
                    if (GameManager.Instance.smallStarsOpened[levelPageNum - 1] == false)
                        if (totalStars >=
                            GameManager.Instance.smallLevelUnlockStarsRequired[levelPageNum - 1])
                        {
                            // The small lock is offered only when the previous world's large group
                            // is already open, so worlds unlock in order.
                            if (levelPageNum <= 1 || levelPageNum > 1 &&
                                GameManager.Instance.largeStarsOpened[levelPageNum - 2])
                            {
                                // The sound plays once now and again at the end of each shake loop
                                // through the oncomplete callback. The looping ScaleTo on tap1
                                // calls blinkTap1 after every cycle to make the tap hint flash.
                                invokePlayShakeSound();
                                iTween.ShakeRotation(smallLevelLock,
                                    iTween.Hash("z", 5, "time", 1.0, "delay", 0.5, "oncomplete",
                                        "invokePlayShakeSound", "oncompletetarget", gameObject, "looptype",
                                        "loop"));
                                smallLockButton.SetActive(true);
                                finger1.SetActive(true);
                                iTween.ScaleTo(tap1,
                                    iTween.Hash("x", 1, "time", 0.1, "delay", 0.8, "oncomplete", "blinkTap1",
                                        "oncompletetarget", gameObject, "looptype", "loop"));
                                smallLockShaking = true;
                            } else
                            {
                                smallLockButton.SetActive(false);
                            }
                        }

                    // The large lock is offered only when the small group is open and the small
                    // lock is not shaking, so at most one lock hint runs at a time; for example,
                    // with the small group open, 40 total stars and 35 required, the large lock
                    // starts shaking.
                    if (GameManager.Instance.largeStarsOpened[levelPageNum - 1] == false)
                        if (totalStars >=
                            GameManager.Instance.largeLevelUnlockStarsRequired[levelPageNum - 1] &&
                            smallLockShaking == false &&
                            GameManager.Instance.smallStarsOpened[levelPageNum - 1])
                        {
                            invokePlayShakeSound();
                            iTween.ShakeRotation(largeLevelLock,
                                iTween.Hash("z", 5, "time", 1.0, "delay", 0.5, "oncomplete",
                                    "invokePlayShakeSound", "oncompletetarget", gameObject, "looptype", "loop"));
                            largeLockButton.SetActive(true);
                            finger2.SetActive(true);
                            iTween.ScaleTo(tap2,
                                iTween.Hash("x", 1, "time", 0.1, "delay", 0.8, "oncomplete", "blinkTap2",
                                    "oncompletetarget", gameObject, "looptype", "loop"));
                            largeLockShaking = true;
                        } else
                        {
                            largeLockButton.SetActive(false);
                        }
                }
        }
        else
        {
            // Pages past the last world hide the whole grid, the world names, both groups and both
            // locks, and show only the "more levels" text.
            for (var i = 0; i < levelButtonsArr.Length; i++) levelButtonsArr[i].SetActive(false);

            for (var i = 0; i < Constants.NO_OF_WORLDS; i++) worldNames[i].SetActive(false);

            starsAchieved.SetActive(false);
            moreLevelsText.SetActive(true);
            group1Levels.SetActive(false);
            group2Levels.SetActive(false);
            smallLevelLock.SetActive(false);
            largeLevelLock.SetActive(false);
        }

        // Sets every indicator to unselected, then marks the current page; levelPageSprites must
        // hold numPages entries.
        for (var i = 0; i < numPages; i++)
            levelPageSprites[i].transform.GetComponent<Image>().sprite = pageUnselectedIndicator;
        levelPageSprites[levelPageNum - 1].transform.GetComponent<Image>().sprite = pageSelectedIndicator;

        // The previous arrow is hidden on the first page and the next arrow on page numPages,
        // matching the guards in previousPage and nextPage.
        if (levelPageNum <= 1)
            prevPageInd.SetActive(false);
        else
            prevPageInd.SetActive(true);

        if (levelPageNum >= numPages)
            nextPageInd.SetActive(false);
        else nextPageInd.SetActive(true);

        // Stops the nextPageInd loop that an earlier page started, before this page starts its own.
        iTween.Stop(nextPageInd);
        if (levelPageNum <= Constants.NO_OF_WORLDS)
        {
            worldStars.text = totalStars.ToString();

            // Only on the page that holds the selected level does the looping ScaleFrom on
            // nextPageInd start; each completed cycle calls animateSelectedLevel, after a 3 s
            // delay first.
            if (levelPageNum == (tmpLevel - 1) / levelButtonsArr.Length + 1)
                iTween.ScaleFrom(nextPageInd, iTween.Hash("y", 1, "x", 1, "delay", 3, "time", 0.5f, "oncomplete",
                    "animateSelectedLevel", "oncompletetarget", gameObject, "looptype", "loop"));
        }

        // backImages is indexed by page - 1, so it needs one sprite per page, including the pages
        // after the last world.
        backgroundPanel.transform.GetComponent<Image>().sprite = backImages[levelPageNum - 1];


        // The swirl object is shown only on the first page.
        if (levelPageNum - 1 == 0)
            swirl.SetActive(true);
        else
            swirl.SetActive(false);
    }

    private void invokePlayShakeSound()
    {
        // Plays the shake sound after a 0.2 s delay; the shake tweens call this as their
        // oncomplete, so the sound repeats with every shake cycle.
        Invoke("playShakeSound", 0.2f);
    }

    private void playShakeSound()
    {
        soundPlayer.playLevelOpenShake();
    }

    public void blinkTap1()
    {
        // Fades the tap hint out in 0.1 s and back in after 0.4 s; the looping ScaleTo in
        // loadLevelSelectionGrid calls this once per cycle.
        iTween.ColorTo(tap1, iTween.Hash("a", 0, "time", 0.1));
        iTween.ColorTo(tap1, iTween.Hash("a", 255, "time", 0.1, "delay", 0.4f));
    }

    public void blinkTap2()
    {
        iTween.ColorTo(tap2, iTween.Hash("a", 0, "time", 0.1));
        iTween.ColorTo(tap2, iTween.Hash("a", 255, "time", 0.1, "delay", 0.4f));
    }

    /// <summary>
    /// Stops the hint tweens and sets the world's small-group flag, then fades the lock over 0.8 s.
    /// After 0.7 s, activateGroup1Levels swaps the lock for the level buttons. GameManager.Save
    /// stores the new flag.
    /// </summary>
    public void unlockSmallLevels()
    {
        iTween.Stop(tap1);
        iTween.Stop(smallLevelLock);
        iTween.RotateTo(smallLevelLock, iTween.Hash("z", 0, "time", 1.0f, "delay", 0.1f));
        soundPlayer.playLevelsOpenedSound();
        GameManager.Instance.smallStarsOpened[levelPageNum - 1] = true;
        iTween.ColorTo(smallLevelLock, iTween.Hash("a", 0, "time", 0.8, "easetype", "linear"));
        Invoke("activateGroup1Levels", 0.7f);

        iTween.ScaleFrom(group1Levels, iTween.Hash("x", 0.8, "y", 0.8, "time", 0.2f));
        iTween.ColorTo(tap1, iTween.Hash("a", 0, "time", 0.2f));
        finger1.SetActive(false);
        GameManager.Save();
    }

    /// <summary>
    /// Same steps as unlockSmallLevels, for the large group of the current world.
    /// </summary>
    public void unlockLargeLevels()
    {
        iTween.Stop(largeLevelLock);
        iTween.Stop(tap2);
        iTween.RotateTo(largeLevelLock, iTween.Hash("z", 0, "time", 1.0f, "delay", 0.1f));
        soundPlayer.playLevelsOpenedSound();
        GameManager.Instance.largeStarsOpened[levelPageNum - 1] = true;
        iTween.ColorTo(largeLevelLock, iTween.Hash("a", 0, "time", 0.8, "easetype", "linear"));
        Invoke("activateGroup2Levels", 0.7f);

        iTween.ScaleFrom(group2Levels, iTween.Hash("x", 0.8, "y", 0.8, "time", 0.2f));
        iTween.ColorTo(tap2, iTween.Hash("a", 0, "time", 0.2f));
        finger2.SetActive(false);
        GameManager.Save();
    }

    private void activateGroup1Levels()
    {
        // Called by name through Invoke once the lock fade is almost done; it hides the lock and
        // its button and shows the group.
        group1Levels.SetActive(true);
        smallLevelLock.SetActive(false);
        smallLockButton.SetActive(false);
    }

    private void activateGroup2Levels()
    {
        group2Levels.SetActive(true);
        largeLevelLock.SetActive(false);
        largeLockButton.SetActive(false);
    }


    /// <summary>
    /// Slides the panel in from x = 700, moves to the next page and rebuilds it with a -1 punch;
    /// the tween's oncomplete calls positionLevelSelectPanel to snap x back to 0.
    /// </summary>
    public void nextPage()
    {
        if (levelPageNum < numPages)
        {
            iTween.MoveFrom(levelSelectPanel,
                iTween.Hash("x", 700, "time", 0.3f, "oncomplete", "positionLevelSelectPanel", "oncompletetarget",gameObject));
            GameManager.Instance.playButtonClick();
            levelPageNum++;
            if (selectedLevelScaled)
            {
                selectedLevelObj.GetComponent<RectTransform>().sizeDelta = new Vector2(83, 83);
                selectedLevelScaled = false;
            }

            loadLevelSelectionGrid(-1);
        }
    }


    /// <summary>
    /// Mirror of nextPage: slides in from x = -700, moves back one page and rebuilds with a +1
    /// punch.
    /// </summary>
    public void previousPage()
    {
        if (levelPageNum > 1)
        {
            iTween.MoveFrom(levelSelectPanel,
                iTween.Hash("x", -700, "time", 0.3f, "oncomplete", "positionLevelSelectPanel", "oncompletetarget",gameObject));
            GameManager.Instance.playButtonClick();
            levelPageNum--;
            if (selectedLevelScaled)
            {
                selectedLevelObj.GetComponent<RectTransform>().sizeDelta = new Vector2(83, 83);
                selectedLevelScaled = false;
            }

            loadLevelSelectionGrid(1);
        }
    }

    private void positionLevelSelectPanel()
    {
        var tmpRectTransform = levelSelectPanel.transform.GetComponent<RectTransform>();
        // Only x is reset to 0; y keeps whatever the panel had.
        tmpRectTransform.anchoredPosition = new Vector2(0, tmpRectTransform.anchoredPosition.y);
    }

    public void leaderboardPressed()
    {
        GameManager.Instance.playButtonClick();
        AndroidLeaderboardManager.Instance.displayLeaderboard();
    }

    public void onHomeButtonClick()
    {
        GameManager.Instance.playButtonClick();
        // Replaces the current scene with the "MAIN" scene.
        SceneManager.LoadScene("MAIN", LoadSceneMode.Single);
        Invoke("cleanup", 0.4f);
    }

    private void loadLevel(int level)
    {
        // Accepts levels 1 to max + 1. Level 1 is loaded through Utility.loadMonsterLoader and any
        // other level through loadPlayScene; levels outside that range get the error panel.
        if (level <= GameManager.Instance.maxLevelAchieved + 1 && level >= 1)
        {
            GameManager.Instance.setLevel(level);
            var util = new Utility();

            if (level == 1)
            {
                util.loadMonsterLoader();
            }
            else util.loadPlayScene();
        }
        else
        {
            levelsErrorMsg(level);
        }
    }

    public void skipLevelFromUI()
    {
        skipLevel();
    }

    /// <summary>
    /// Plays the click sound, then opens the skip purchase alert through buySkipLevel.
    /// </summary>
    public void skipLevel()
    {
        GameManager.Instance.playButtonClick();
        buySkipLevel();
    }

    public bool levelAvailable(int level)
    {
        // True only for levels already reached (level <= maxLevelAchieved), which is one level
        // fewer than loadLevel accepts.
        if (level <= GameManager.Instance.maxLevelAchieved)
            return true;
        return false;
    }

    public void buySkipLevel()
    {
        try
        {
            // Loads the AlertPanel prefab from Resources, starts it in SKIP mode and attaches it
            // under this object's parent without keeping its world position. Setting
            // Time.timeScale to 0 freezes time-based updates until something sets it back.
            var loadPanel =
                Instantiate(Resources.Load("levels/AlertPanel", typeof(GameObject))) as GameObject;
            if (loadPanel != null)
            {
                loadPanel.SendMessage("TheStart", _Enums.AlertType.SKIP);
                loadPanel.transform.SetParent(transform.parent, false);
                Time.timeScale = 0f;
            }
        }
        catch (UnityException)
        {
            // A UnityException while building the alert shows the generic error panel instead.
            loadErrorPanel();
        }
    }

    public void replayLevel(int level)
    {
        // With max 5, for example, level 7 opens the skip purchase and levels 1 to 6 go to
        // loadLevel.
        if (level == GameManager.Instance.maxLevelAchieved + 2)
            skipLevel();
        else loadLevel(level);
    }

    public void levelButtonPressed(Button button)
    {
        GameManager.Instance.playButtonClick();
        // The level number comes from the button's child Text label, which loadLevelSelectionGrid
        // sets or leaves blank.
        var label = button.GetComponentInChildren<Text>().text;
        if (label != null)
            try
            {
                var level = int.Parse(label);
                replayLevel(level);
            }
            catch (FormatException)
            {
            }
        else
            loadErrorPanel();
    }

    public void cleanup()
    {
    }

    private void loadErrorPanel()
    {
        // Loads the ErrorPanel prefab, sends it the message text through TheStart, and attaches it
        // under this object's parent.
        errorPanel = Instantiate(Resources.Load("levels/ErrorPanel", typeof(GameObject))) as GameObject;
        errorPanel.SendMessage("TheStart", "Oops! Something went wrong. Please try again");
        errorPanel.transform.SetParent(transform.parent, false);
    }

    /// <summary>
    /// Shown by loadLevel when the requested level is outside 1 to max + 1.
    /// </summary>
    private void levelsErrorMsg(int level)
    {
        errorPanel = Instantiate(Resources.Load("levels/ErrorPanel", typeof(GameObject))) as GameObject;
        // Replayable range shown to the player is 1 to max + 1, matching the check in loadLevel.
        errorPanel.SendMessage("TheStart", "You cannot replay level " + level + " yet! You can replay levels from 1 to  " +
                                           (GameManager.Instance.maxLevelAchieved + 1));
        errorPanel.transform.SetParent(transform.parent, false);
    }

    public void cancel()
    {
        cleanup();
    }

    public void unlockLevels()
    {
        // Loads the PurchaseLevelsPanel1 prefab from Resources and attaches it under this object's
        // parent.
        unlockLevelsPanel =
            Instantiate(Resources.Load("levels/PurchaseLevelsPanel1", typeof(GameObject))) as GameObject;
        unlockLevelsPanel.transform.SetParent(transform.parent, false);
        cleanup();
    }
}
