/*
 * Runs the end-of-level panel: setupForSelectedLevel picks star visibility and a background from
 * GameManager.Instance.selectedLevel, BlinkText animates the win display, and the button handlers
 * play a click and then load a scene through the Utility made in Start. setupForSelectedLevel must
 * be called after selectedLevel is set. The handlers need Start to have run first so that util
 * exists.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class GameOverManager : MonoBehaviour {

    public Text gameOverWinText, gameOverLoseText, congratulationsText;
    public Image winImage;
    public float fSize;
    public Text scoreText, scoreValue;
    private int currDisplayedTime, currDisplayedScore, timeTaken, score, oldScore;
    public GameObject backgroundPanel;

    public Sprite[] backImages;

	public GameObject stars;

    private Utility util;

    void Start()
    {
        util = new Utility();
    }

    /// <summary>
    /// Unity does not call this, so it must be called explicitly once selectedLevel is set.
    /// </summary>
    public void setupForSelectedLevel()
    {
		int level = GameManager.Instance.selectedLevel;

		// Stars show only from level 3 upward.
		if (level < 3) {
			stars.SetActive (false);
		} else {
			stars.SetActive (true);
		}
        
        // Each background covers 25 levels: levels 1 to 25 give index 0, and level 30 gives 29 /
        // 25 = 1.
        int pos = (level - 1)/25;

        backgroundPanel.transform.GetComponent<Image>().sprite = backImages[pos];
    }

    // Update is called once per frame
    void Update() {

    }

    public void retryPressed()
    {
        GameManager.Instance.playButtonClick();
        util.loadPlayScene();
        GameManager.Instance.detachLevelPanel();
    }

    public void mapPressed()
    {
        GameManager.Instance.playButtonClick();
        util.loadLevelMap();
    }



    public void nextLevelPressed()
    {
        GameManager.Instance.playButtonClick();

        // The level is stored only if it is at most one past the highest level reached: with
        // maxLevelAchieved 5, level 6 is stored and level 7 is not.
        int toBeLevel = GameManager.Instance.selectedLevel + 1;

        if (toBeLevel <= GameManager.Instance.maxLevelAchieved + 1 && toBeLevel >= 1)
        {
            GameManager.Instance.setLevel(toBeLevel);
        }

        // On launch, levels up to 3 go straight to play. Otherwise a closed gate, or a level past
        // the last one, sends the player to the map.
        if (GameManager.Instance.launch && toBeLevel <= 3)
        {
            util.loadPlayScene();
        }
        else if (levelsToBeUnlocked(toBeLevel) || (toBeLevel > Constants.MAX_LEVELS))
        {
            util.loadLevelMap();
        }
        else
        {
            util.loadPlayScene();
        }

        GameManager.Instance.detachLevelPanel();
    }

    /// <summary>
    /// Returns true when level is the first level behind a gate that is still closed: 26, 51 and 76
    /// check smallStarsOpened[1..3], and 36, 61 and 86 check largeStarsOpened[1..3]. Every other
    /// level returns false.
    /// </summary>
    bool levelsToBeUnlocked(int level)
    {
        if (level == 26 && (!GameManager.Instance.smallStarsOpened[1]))
        {
            return true;
        }
        else if (level == 36 && (!GameManager.Instance.largeStarsOpened[1]))
        {
            return true;
        }
        else if (level == 51 && (!GameManager.Instance.smallStarsOpened[2]))
        {
            return true;
        }
        else if (level == 61 && (!GameManager.Instance.largeStarsOpened[2]))
        {
            return true;
        }
        else if (level == 76 && (!GameManager.Instance.smallStarsOpened[3]))
        {
            return true;
        }
        else if (level == 86 && (!GameManager.Instance.largeStarsOpened[3]))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void setCongratulationsText()
    {
        // The int overload excludes 5, so the result is 1 to 4, one per phrase.
        int toBeRandomSelected = UnityEngine.Random.Range(1, 5);

        switch (toBeRandomSelected)
        {
            case 1:
                {
                    congratulationsText.text = "Congratulations!";
                    break;
                }
            case 2:
                {
                    congratulationsText.text = "Well Done!";
                    break;
                }
            case 3:
                {
                    congratulationsText.text = "Excellent!";
                    break;
                }
            case 4:
                {
                    congratulationsText.text = "Awesome!";
                    break;
                }
            default:
                {
                    congratulationsText.text = "Awesome!";
                    break;
                }

        }
    }

    /// <summary>
    /// First grows winImage from 0.2 to 1.1 scale. It then blinks the win text every 0.3 seconds
    /// until the coroutine is stopped or its object goes away.
    /// </summary>
    public IEnumerator BlinkText()
    {
        float t = 0.0f;
        Vector3 start = new Vector3 (0.2f, 0.2f, 0.2f);
        Vector3 end = new Vector3 (1.1f, 1.1f, 1.1f);

        while (t < 1.0f)
        {
            // At 60 frames a second, t gains about 0.067 per step, so the grow takes about 15
            // steps; Lerp clamps any t past 1 to the end scale.
            t += Time.deltaTime * 2.0f / 0.5f;

            winImage.transform.localScale = Vector3.Lerp(start, end, t);

            yield return new WaitForSeconds(0.03f);
        }

        while (true)
        {
            gameOverWinText.text = "";
            yield return new WaitForSeconds(0.3f);

            gameOverWinText.text = "Level Complete!";
            yield return new WaitForSeconds(0.3f);
        }
    }

    void LateUpdate ()
    {
    }

    void loadMainMenu()
    {
        SceneManager.LoadScene("MAIN", LoadSceneMode.Single);
    }

    public void closeButtonPressed()
    {
        transform.parent.GetComponent<PlayPanelManager>().hideGameOverPanel();
    }
}
