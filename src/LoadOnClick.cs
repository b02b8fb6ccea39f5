/*
 * Drives the main menu. Start reads the "launch" preference and takes one of two paths: a launch
 * path that shows the monster loader once per GameManager lifetime, or a return path that plays
 * intro tweens and resumes menu music after a short delay. Button handlers play the GameManager
 * click sound, then change level state and load scenes by name: the play and level-select scenes
 * replace the current one, while settings and shopping load additively on top. Other components,
 * such as the levels panel, find this script on the Canvas and call LoadScene. Several iTween
 * callbacks name methods here by string, so renaming playButtonAnimation or scaleFirst breaks
 * them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Debug = UnityEngine.Debug;

public class LoadOnClick : MonoBehaviour
{
    public GameObject loadingImage;
    public Text ResultLabel;
    public Text LevelLabel;
    GameObject chooseLevelPanel;
    public Button skipLevelButton;
    public Text SkipLevelText;
    public Button adsButton;
    public GameObject addPanel;
    public GameObject addPanel2;
    public bool iapCheckDone;
    public Animator settingsPanelAnim;
    public Animator shoppingPanelAnim;
    public Animator dailyGiftPanelAnim;
    public GameObject dailyGiftMainPanel;
    public GameObject dailyGiftPanel;
    public GameObject shoppingPanel;
    public GameObject settingsPanel;
    public GameObject rightLeaves;
    public GameObject leftLeaves;
    public GameObject pend;
    public GameObject star;
    public GameObject star2;
    public GameObject star3;
    public GameObject fbLoginObject;
    public GameObject fLogin;
    public GameObject dillyDallyTitle;
    public GameObject ZittyWithRope;
    public FrontPageBall fPageBallCtrl;
    public Sprite playButtonYellowSprite;
    public Sprite playButtonOrangeSprite;
    public GameObject playButtonImg;
    public GameObject pupilOne;
    public GameObject pupilTwo;
    public GameObject bubble1;
    public GameObject bubble2;
    public GameObject bubble3;
    public GameObject bubble4;
    public GameObject bubble5;
    public GameObject shineOnSettings;
    public GameObject shineOnAchievement;
    public GameObject shineOnShopping;
    public GameObject zitty;
    public GameObject playTriangle;
    public GameObject backgroundImage;
    public GameObject settingsSubPanel;
    /// <summary>
    /// Assigned in Start, but launchGame and playPressed each create their own local Utility
    /// instead.
    /// </summary>
    private Utility util;
    public bool launch = true;

    Rect lastSafeArea = new Rect(0, 0, 0, 0);
    public RectTransform safeAreaPanel;

    // Use this for initialization
    void Start()
    {

        util = new Utility();

        if (PlayerPrefs.HasKey("launch"))
        {
            // A stored value of 1 means true and any other stored value means false; with no
            // stored key the inspector default of true stands.
            launch = PlayerPrefs.GetInt("launch") == 1 ? true : false;

        }

        if (launch)
        {

            launchGame();


        }
        else
        {

            if (GameManager.Instance.facebookLoggedIn)
            {

                fbLoginObject.SetActive(false);
            }

            // Copies the chosen level into skipLevel each time the menu is reached through the
            // return path.
            GameManager.Instance.skipLevel = GameManager.Instance.selectedLevel;


            Vector3 ftPos = fLogin.transform.position;

            // MoveFrom starts the title at y 650 and bounces it back to its placed position over
            // 1.5 seconds.
            iTween.MoveFrom(dillyDallyTitle, iTween.Hash("y", 650f, "time", 1.50f, "easetype", "easeOutBounce"));

            // Sets playButtonAnimation, found by name on this gameObject, as the completion
            // callback of a looping scale tween.
            iTween.ScaleFrom(pupilOne, iTween.Hash("y", 1f, "x", 1f, "time", 4f, "oncomplete", "playButtonAnimation", "oncompletetarget", gameObject, "looptype", "loop"));
            // The delay lets the menu settle first; resumeMenuBackMusic rechecks launch when it
            // fires.
            Invoke("resumeMenuBackMusic", 0.5f);

        }
    }

    void resumeMenuBackMusic()
    {
        if (!launch)
        {
            GameManager.Instance.resumeMenuBackMusic();
        }
    }

    void launchGame()
    {

        Utility util = new Utility();
        // The flag on the persistent GameManager keeps the loader from showing again when this
        // menu is reloaded.
        if (!GameManager.Instance.monsterLoaderPlayed)
        {

            util.loadMonsterLoader();
            GameManager.Instance.monsterLoaderPlayed = true;

        }
    }

    void bubbleAnimation1()
    {
        iTween.ColorTo(bubble1, iTween.Hash("a", 225, "time", 0.1f));
        iTween.ColorTo(bubble2, iTween.Hash("a", 225, "time", 0.1f));
        iTween.ColorTo(bubble3, iTween.Hash("a", 225, "time", 0.1f));
        iTween.ColorTo(bubble4, iTween.Hash("a", 225, "time", 0.1f));
        iTween.ColorTo(bubble5, iTween.Hash("a", 225, "time", 0.1f));

        // MoveFrom makes each bubble rise from y -500 to its placed position in half a second.
        iTween.MoveFrom(bubble1, iTween.Hash("y", -500f, "time", 0.5f, "easetype", "linear"));
        iTween.MoveFrom(bubble2, iTween.Hash("y", -500f, "time", 0.5f, "easetype", "linear"));
        iTween.MoveFrom(bubble3, iTween.Hash("y", -500f, "time", 0.5f, "easetype", "linear"));
        iTween.MoveFrom(bubble4, iTween.Hash("y", -500f, "time", 0.5f, "easetype", "linear"));
        iTween.MoveFrom(bubble5, iTween.Hash("y", -500f, "time", 0.5f, "easetype", "linear"));
    }

    void bubbleAnimation()
    {
    }

    void playButtonAnimation()
    {
        // Each pupil moves by an offset at 0.9 seconds and by the opposite offset at 1.8 seconds;
        // for pupilOne (0.8, -1.4) then (-0.8, 1.4), so the net move is zero.
        iTween.MoveBy(pupilOne, iTween.Hash("y", -1.4f, "x", 0.8f, "delay", 0.9f, "time", 0.4f));
        iTween.MoveBy(pupilTwo, iTween.Hash("y", -1.4f, "x", -0.8f, "delay", 0.9f, "time", 0.4f));

        iTween.MoveBy(pupilOne, iTween.Hash("y", 1.4f, "x", -0.8f, "delay", 1.8f, "time", 0.5f));
        iTween.MoveBy(pupilTwo, iTween.Hash("y", 1.4f, "x", 0.8f, "delay", 1.8f, "time", 0.5f));

        // The play triangle grows to 1.2, wobbles to +8, -8, +8 and 0 degrees in 0.2-second steps,
        // then shrinks back to 1 at 1 second, so the whole effect finishes at 1.2 seconds.
        iTween.ScaleTo(playTriangle, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.2f));

        iTween.RotateTo(playTriangle, iTween.Hash("z", 8f, "time", 0.2f, "delay", 0.2f));
        iTween.RotateTo(playTriangle, iTween.Hash("z", -8f, "time", 0.2f, "delay", 0.4f));
        iTween.RotateTo(playTriangle, iTween.Hash("z", 8f, "time", 0.2f, "delay", 0.6f));
        iTween.RotateTo(playTriangle, iTween.Hash("z", 0f, "time", 0.2f, "delay", 0.8f));
        iTween.ScaleTo(playTriangle, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "delay", 1f));
    }

    private void changePlayButtonSprite(Sprite spr)
    {

        // The yellow sprite gets a slight shrink to 0.95, which reads as a press; any other sprite
        // restores scale 1.
        if (spr == playButtonYellowSprite)
        {
            iTween.ScaleTo(playButtonImg, iTween.Hash("y", 0.95f, "x", 0.95f, "time", 0.1f));
        }
        else
        {
            iTween.ScaleTo(playButtonImg, iTween.Hash("y", 1f, "x", 1f, "time", 0.1f));
        }

        playButtonImg.GetComponent<Image>().sprite = spr;

    }

    void moveFrontPageBall()
    {
        fPageBallCtrl.ballClicked = true;
    }

    void rotateLeaves(GameObject greenLeaves)
    {
        // The four rotations come in cancelling pairs, for example (10, 15, 5) and then (-10, -15,
        // -5), so after 6 seconds the leaves are back at their starting angle.
        iTween.RotateAdd(greenLeaves, iTween.Hash("x", 10f, "y", 15f, "z", 5f, "time", 1.5f, "easetype", "linear"));
        iTween.RotateAdd(greenLeaves, iTween.Hash("x", -10f, "y", -15f, "z", -5f, "time", 1.5f, "delay", 1.5f, "easetype", "linear"));
        iTween.RotateAdd(greenLeaves, iTween.Hash("x", 15f, "y", 15f, "z", 5f, "time", 1.5f, "delay", 3f, "easetype", "linear"));
        iTween.RotateAdd(greenLeaves, iTween.Hash("x", -15f, "y", -15f, "z", -5f, "time", 1.5f, "delay", 4.5f, "easetype", "linear"));

        // The pulses alternate 1.03 and 0.97 every half second, so zitty ends at 0.97 after 2
        // seconds, not at 1.
        iTween.ScaleTo(zitty, iTween.Hash("x", 1.03f, "y", 1.03f, "time", 0.5f, "easetype", "linear"));
        iTween.ScaleTo(zitty, iTween.Hash("x", 0.97f, "y", 0.97f, "time", 0.5f, "delay", 0.5f, "easetype", "linear"));
        iTween.ScaleTo(zitty, iTween.Hash("x", 1.03f, "y", 1.03f, "time", 0.5f, "delay", 1f, "easetype", "linear"));
        iTween.ScaleTo(zitty, iTween.Hash("x", 0.97f, "y", 0.97f, "time", 0.5f, "delay", 1.5f, "easetype", "linear"));
    }

    void showStar(GameObject tmpStar){

        iTween.ScaleFrom(tmpStar, iTween.Hash("y", 4f, "x", 4f, "time", 1f));

        // Picks a whole-number position with x between -250 and 250 and y between 100 and 500 in
        // anchored UI units.
        int x = Mathf.FloorToInt(UnityEngine.Random.Range(-250f, 250f));
        int y = Mathf.FloorToInt(UnityEngine.Random.Range(100f, 500f));

        tmpStar.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
    }

    public void playPressed()
    {
        Utility util = new Utility();
        GameManager.Instance.playButtonClick();
        util.loadLevelMap();
    }


    public void showSettings()
    {
        Singleton<GameManager>.Instance.playButtonClick();
        // An additive scene load finishes on the next frame, so the check just below normally
        // finds isLoaded false and leaves the active scene unchanged.
        SceneManager.LoadScene("SETTINGSSCENE", LoadSceneMode.Additive);

        Scene scene = SceneManager.GetSceneByName("SETTINGSSCENE");

        if (scene.IsValid() && scene.isLoaded)
        {
            SceneManager.SetActiveScene(scene);

        }
    }

    public void showShoppingPanel()
    {
        Singleton<GameManager>.Instance.playButtonClick();
        SceneManager.LoadScene("SHOPPINGSCENE", LoadSceneMode.Additive);
        
        Scene scene = SceneManager.GetSceneByName("SHOPPINGSCENE");
        // Sets the flag before the shopping scene's objects start, so they can read it when they
        // load.
        Singleton<GameManager>.Instance.showAllShoppingItems = true;
        SceneManager.SetActiveScene(scene);

        if (scene.IsValid() && scene.isLoaded)
        {
            SceneManager.SetActiveScene(scene);
            Singleton<GameManager>.Instance.showAllShoppingItems = true;

        }

    }

    /// <summary>
    /// Produces two quick 1.1 bounces that finish within 0.4 seconds. scaleSecond reaches this
    /// method by name after a 2-second delay, passing the same object through oncompleteparams.
    /// </summary>
    void scaleFirst(GameObject go)
    {
        iTween.ScaleTo(go, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.1f, "easetype", "easeOutBack"));
        iTween.ScaleTo(go, iTween.Hash("x", 1f, "y", 1f, "time", 0.1f, "delay", 0.1f, "easetype", "easeOutExpo"));
        iTween.ScaleTo(go, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.1f, "delay", 0.2f, "easetype", "easeOutBack"));
        iTween.ScaleTo(go, iTween.Hash("x", 1f, "y", 1f, "time", 0.1f, "delay", 0.3f, "easetype", "easeOutExpo"));
    }

    void scaleSecond(GameObject go)
    {
        iTween.ScaleTo(go, iTween.Hash("x", 1f, "y", 1f, "time", 0.1f, "delay", 2f, "oncomplete", "scaleFirst", "oncompletetarget", gameObject, "oncompleteparams", go, "easetype", "easeOutExpo"));
    }

    public void doNothing()
    {

    }

    void Update()
    {


        if (!iapCheckDone)
        {
            // Marks the check done on the first frame; Update does nothing else.
            iapCheckDone = true;
        }
    }

    int getGiftCoinsForTheDay(int day)
    {

        // Days 1, 2, 6 and 7 give 80 coins, days 3 and 4 give 120, and day 5 gives 160. Any other
        // value, such as 0, 8 or a negative number, falls to 60.
        switch (day)
        {
            case 1:
                return 80;

            case 2:
                return 80;

            case 3:
                return 120;

            case 4:
                return 120;

            case 5:
                return 160;

            case 6:
                return 80;

            case 7:
                return 80;

            default:
                return 60;
        }
    }


    public void Awake()
    {
    }

    public void skipLevelPressed()
    {
        Singleton<GameManager>.Instance.playButtonClick();
        // A locked level opens the purchase panel as a child of this object; an unlocked one moves
        // straight to the next level in the play scene.
        if (!levelAvailable())
        {

            GameObject purchasePanelObj = Instantiate(Resources.Load("levels/PurchaseSkipLevelPanel1", typeof(GameObject))) as GameObject;
            purchasePanelObj.transform.SetParent((transform), false);

        }
        else
        {
            int level = GameManager.Instance.selectedLevel;
            level++;
            GameManager.Instance.setLevel(level);
            SceneManager.LoadScene("PLAYSCENE", LoadSceneMode.Single);

        }

    }

    void loadErrorPanel()
    {
        GameObject errorPanel = Instantiate(Resources.Load("levels/ErrorPanel", typeof(GameObject))) as GameObject;
        if (errorPanel == null)
        {
            Debug.Log("errorPanel NOT created");
        }
        else
        {
            errorPanel.SendMessage("TheStart", "Oops! Something went wrong with the purchase. Please try again");
            errorPanel.transform.SetParent((transform), false);
        }

    }


    public bool levelAvailable()
    {
        int level = GameManager.Instance.selectedLevel;
        // For example, with maxLevelAchieved at 13, level 13 counts as available and level 14 does
        // not, so skipping is only free from levels already reached.
        if (level <= GameManager.Instance.maxLevelAchieved)
        {
            return true;
        }

        return false;

    }

    public void achievementsPressed()
    {
        Singleton<GameManager>.Instance.playButtonClick();
        Singleton<AndroidLeaderboardManager>.Instance.displayAchievements();
    }

    public void LoadScene()
    {
        Singleton<GameManager>.Instance.playButtonClick();
        // Both branches load the same scene, so the level-50 split has no effect on the result.
        if (Singleton<GameManager>.Instance.selectedLevel > 50)
        {

            SceneManager.LoadScene("PLAYSCENE", LoadSceneMode.Single);
        }
        else
        {
            SceneManager.LoadScene("PLAYSCENE", LoadSceneMode.Single);
        }


    }


    /**
     * Load the LevelsPanelManager
     **/
    public void loadLevelsPanel()
    {
        Singleton<GameManager>.Instance.playButtonClick();
        if (chooseLevelPanel != null)
        {
            Destroy(chooseLevelPanel);
        }


        //already another instance somewhere
        PurchasePanelManager ppm = GetComponentInChildren<PurchasePanelManager>();
        // GetComponentInChildren returns at most one component, so only the first active purchase
        // panel found is removed.
        if (ppm != null)
        {
            Destroy(ppm.transform.gameObject);
        }


        // Single mode unloads the menu scene along with any panels still in it.
        SceneManager.LoadScene("LEVELSELECTSCENE", LoadSceneMode.Single);

    }


    /**
     * Load the next level directly.
     **/
    public void LoadNextScene()
    {
        int level = GameManager.Instance.selectedLevel;
        level++;

        GameManager.Instance.setLevel(level);

        // Reads back the value that setLevel stored instead of trusting the local increment.
        level = GameManager.Instance.selectedLevel;
        if (level > 50)
        {
            SceneManager.LoadScene("PLAYSCENE", LoadSceneMode.Single);
        }
        else
        {
            SceneManager.LoadScene("PLAYSCENE", LoadSceneMode.Single);
        }
    }

    public void onSkipLevelMouseEnter()
    {
    }

    public void onSkipLevelMouseExit()
    {
    }

}
