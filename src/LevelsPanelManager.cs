/*
 * Runs the level-choice panel. The input field takes a level number, and replayLevel checks it
 * against GameManager's maxLevelAchieved. A valid number is stored through setLevel, and the
 * LoadOnClick component on the parent Canvas then loads the play scene. An invalid number instead
 * spawns an error panel from Resources. playCurrentLevel skips the input and jumps to the level
 * after the highest one reached, and unlockLevels spawns a purchase panel. Every spawned panel is
 * parented to this object's parent, so it appears beside this panel inside the same canvas.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using UnityEngine.UI.Extensions;

public class LevelsPanelManager : MonoBehaviour
{

    GameObject unlockLevelsPanel;
    private GameObject errorPanel;
	public InputField input;

	// Use this for initialization
	void Start()
	{
		// Shows a numeric keypad on touch devices and lets only integer characters in, so the text
		// usually parses; a leading minus sign is still allowed, which is why replayLevel checks
		// the range as well.
		input.keyboardType = TouchScreenKeyboardType.NumberPad;
		input.characterValidation = InputField.CharacterValidation.Integer;
	}

	public void unlockLevels()
	{


		this.unlockLevelsPanel = Instantiate(Resources.Load("levels/PurchaseLevelsPanel", typeof(GameObject))) as GameObject;
		// Passing false keeps the prefab's local layout instead of preserving its world position,
		// so the panel lines up inside the canvas.
		this.unlockLevelsPanel.transform.SetParent((this.transform.parent), false);

		cleanup();
	}

    public void playCurrentLevel()
    {
        // Picks the first level not yet reached, for example 14 when maxLevelAchieved is 13.
        GameManager.Instance.setLevel(GameManager.Instance.maxLevelAchieved + 1);
        Canvas c = transform.parent.GetComponent<Canvas>();
        // Requires the parent to carry a Canvas with a LoadOnClick component on the same object;
        // otherwise c or script is null and the call throws.
        LoadOnClick script = (LoadOnClick)c.GetComponent(typeof(LoadOnClick));
        script.LoadScene();

        cleanup();
    }


    void loadLevel()
    {

        SceneManager.LoadScene("PLAYSCENE", LoadSceneMode.Single);
    }


    public void replayLevel()
    {
        // Check if last completed level is greater than entered value.
        // Also, only values between 1 and  LevelsCompleted + 1 are valid.
        // Eg: Levels completed = 13, levels you can replay = Any number from 1 - 14

        int level;
        // TryParse fails on empty text or on a number outside the int range, and then no error
        // panel is shown. Example with maxLevelAchieved 13: "14" loads level 14, while "15" or "0"
        // reaches levelsErrorMsg.
        if(input.text != null && int.TryParse(input.text, out level)) {
            if (level <= GameManager.Instance.maxLevelAchieved + 1 && level >= 1)
            {
                GameManager.Instance.setLevel(level);
                Canvas c = transform.parent.GetComponent<Canvas>();
                LoadOnClick script = (LoadOnClick)c.GetComponent(typeof(LoadOnClick));
                script.LoadScene();
                cleanup();
            }

            else
            {
                levelsErrorMsg(level);
            }

        }

        // Also runs after the success branch, so cleanup is called twice when a level loads.
        cleanup();
    }

    public void cleanup()
    {
    }

    void loadErrorPanel()
    {
        errorPanel = Instantiate(Resources.Load("levels/ErrorPanel", typeof(GameObject))) as GameObject;
        // The text reaches a TheStart method on the new panel's root object before it is parented
        // into the canvas.
        errorPanel.SendMessage("TheStart", "Oops! Something went wrong. Please try again");
		errorPanel.transform.SetParent((this.transform.parent), false);
    }

    void levelsErrorMsg(int level)
    {
        errorPanel = Instantiate(Resources.Load("levels/ErrorPanel", typeof(GameObject))) as GameObject;
        errorPanel.SendMessage("TheStart", "You cannot replay level " + level + " yet! You can replay levels from 1 to  " + (GameManager.Instance.maxLevelAchieved + 1));
		errorPanel.transform.SetParent((this.transform.parent), false);
    }



    public void cancel()
    {
        cleanup();
    }

}
