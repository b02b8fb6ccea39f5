/*
 * Runs a simpler two-ball tutorial with no timing prompts. A help screen slides in over a dimming
 * panel, and a hand and pulsing ring prompt a tap on the first ball. Once that ball is clicked,
 * the hand moves to the second ball and prompts again. Update steps through stages keyed on each
 * BallController's ballClicked flag and on redPend1Activated and redPend2Activated. iTween tweens
 * with oncomplete callbacks double as timers that call this class's methods by name on this
 * GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using System;

public class PlayTutorial0 : MonoBehaviour
{
    public GameObject blueRing1;
    public GameObject blueRing2;
    public GameObject finger1;
    public GameObject finger2;

    public GameObject helpTextObj;

    public GameObject ballObject1;
    public GameObject ballObject2;
    public GameObject redPend2;
    /// <summary>
    /// Public, but Start replaces both with the components found on ballObject1 and ballObject2.
    /// </summary>
    public BallController ballCtrl1;
    public BallController ballCtrl2;

    /// <summary>
    /// Set by markRedPend1Activated after the pointer reaches the second ball; it separates the
    /// first ball's stage from the second's.
    /// </summary>
    private bool redPend1Activated;
    private bool redPend2Activated;

    private bool gameOverSet;

    public GameObject btn;

    public Image ballImg, ballPathImg;

    public Quaternion ballCtrl1Q;

    public float lastZ;
    public GameObject finger2Txt;
    public GameObject finger1Txt;

    public GameObject finger_one, tap, tap2;
    public bool handMovedToBall2;
    public GameObject helpScreen, panel;
    public GameObject tapRing1, tapRing2;
    public bool clickMonsterRunning;

    PlayPanelManager ppmScript;

    /// <summary>
    /// Slides the help screen in from x = -600 over 0.6 s and raises the panel and help screen to
    /// the end of the sibling order; panelTouched reverses these. The two ScaleTo calls act as
    /// timers that fire tapGestureBall1 at 0.4 s and clickMonsterNew1 at 1.6 s (0.5 s delay plus
    /// 1.1 s).
    /// </summary>
    [System.Obsolete]
    void Start()
    {
        iTween.MoveFrom(helpScreen, iTween.Hash("x", -600, "time", 0.6f, "easetype", "spring"));
        helpTextObj.active = true;
        Transform tTrans = panel.transform.GetChild(0);
        if (tTrans != null)
        {
            tTrans.GetComponent<Canvas>().overrideSorting = false;
        }
        panel.transform.SetAsLastSibling();
        panel.GetComponent<Image>().enabled = true;
        helpScreen.transform.SetAsLastSibling();
        ballCtrl1 = ballObject1.GetComponent<BallController>();
        ballCtrl2 = ballObject2.GetComponent<BallController>();
        iTween.ScaleTo(finger1, iTween.Hash("y", 1f, "time", 1.1f, "delay", 0.5f, "oncomplete", "clickMonsterNew1", "oncompletetarget", gameObject));
        iTween.ScaleTo(helpTextObj, iTween.Hash("y", 1f, "time", 0.4f, "oncomplete", "tapGestureBall1", "oncompletetarget", gameObject));

        // The last child whose name contains LevelPanel supplies ppmScript, which hideBottomPanel
        // below needs.
        foreach (Transform child in this.transform)
        {
            if (child.gameObject.name.Contains("LevelPanel"))
            {
                ppmScript = child.GetComponent<PlayPanelManager>();
            }
        }
        ppmScript.hideBottomPanel();
        iTween.ColorTo(tapRing1, iTween.Hash("a", 255));
    }

    /// <summary>
    /// Called when the dimming panel is touched: slides the help screen back to x = -600, sends the
    /// panel behind its siblings with its image off, and reports the help screen closed.
    /// </summary>
    public void panelTouched()
    {
        iTween.MoveTo(helpScreen, iTween.Hash("x", -600, "time", 0.3f, "easetype", "spring"));
        Transform tTrans = panel.transform.GetChild(0);
        if (tTrans != null)
        {
            tTrans.GetComponent<Canvas>().overrideSorting = true;
        }
        panel.transform.SetAsFirstSibling();
        panel.GetComponent<Image>().enabled = false;
        ppmScript.setHelpScreenClosed();
    }


    /// <summary>
    /// One press of the hand: down to y -90 over 0.5 s, tap mark shown at 0.5 s and faded over 0.1
    /// s from 0.6 s, then back up to y -190 over 0.5 s.
    /// </summary>
    public void clickMonster1()
    {
        iTween.ColorTo(finger1, iTween.Hash("a", 255, "time", 0f));
        iTween.MoveTo(finger1, iTween.Hash("y", -90f, "time", 0.5f, "delay", 0f));
        iTween.ColorTo(tap, iTween.Hash("a", 255, "time", 0f, "delay", 0.5f));
        iTween.ColorTo(tap, iTween.Hash("a", 0, "time", 0.1f, "delay", 0.6f));
        iTween.MoveTo(finger1, iTween.Hash("y", -190f, "time", 0.5f, "delay", 0.6f));
    }
    /// <summary>
    /// Same timing as clickMonster1, but flashes tap2 instead of tap.
    /// </summary>
    public void clickMonster2()
    {
        iTween.ColorTo(finger1, iTween.Hash("a", 255, "time", 0f));
        iTween.MoveTo(finger1, iTween.Hash("y", -90f, "time", 0.5f, "delay", 0f));
        iTween.ColorTo(tap2, iTween.Hash("a", 255, "time", 0f, "delay", 0.5f));
        iTween.ColorTo(tap2, iTween.Hash("a", 0, "time", 0.1f, "delay", 0.6f));
        iTween.MoveTo(finger1, iTween.Hash("y", -190f, "time", 0.5f, "delay", 0.6f));
    }
    /// <summary>
    /// Pulses the first ring to 1.15 over 0.2 s, then from 0.2 s down to 0.95.
    /// </summary>
    public void clickMonsterNew1()
    {
        iTween.ScaleTo(tapRing1, iTween.Hash("x", 1.15f, "y", 1.15f, "time", 0.2f, "delay", 0.0f, "easetype", "linear"));
        iTween.ScaleTo(tapRing1, iTween.Hash("x", 0.95f, "y", 0.95f, "time", 0.2f, "delay", 0.2f, "easetype", "linear"));
    }

    /// <summary>
    /// While the first ball is unclicked, presses at (-178, -104) in 0.15 s, shows the tap mark
    /// from 0.15 s to 0.25 s, then lifts to (-198, -124).
    /// </summary>
    public void tapGestureBall1()
    {
        if (ballCtrl1.ballClicked == false)
        {
            iTween.MoveTo(finger1, iTween.Hash("x", -178f, "y", -104f, "time", 0.15f));
            iTween.ColorTo(tap, iTween.Hash("a", 255, "time", 0f, "delay", 0.15f));
            iTween.ColorTo(tap, iTween.Hash("a", 0, "time", 0f, "delay", 0.25f));
            iTween.MoveTo(finger1, iTween.Hash("x", -198f, "y", -124f, "time", 0.15f, "delay", 0.25f));
        }
    }
    /// <summary>
    /// Pulses the second ring and taps at (78, -104), lifting to (58, -124), which matches the x
    /// the pointer is sent to in Update.
    /// </summary>
    public void clickMonsterNew2()
    {
        iTween.ScaleTo(tapRing2, iTween.Hash("x", 1.15f, "y", 1.15f, "time", 0.2f, "delay", 0.0f, "easetype", "linear"));
        iTween.ScaleTo(tapRing2, iTween.Hash("x", 0.95f, "y", 0.95f, "time", 0.2f, "delay", 0.2f, "easetype", "linear"));
        iTween.MoveTo(finger1, iTween.Hash("x", 78f, "y", -104f, "time", 0.15f));
        iTween.ColorTo(tap, iTween.Hash("a", 255, "time", 0f, "delay", 0.15f));
        iTween.ColorTo(tap, iTween.Hash("a", 0, "time", 0f, "delay", 0.25f));
        iTween.MoveTo(finger1, iTween.Hash("x", 58f, "y", -124f, "time", 0.15f, "delay", 0.25f));
    }


    /// <summary>
    /// Stages are checked in order each frame, so a flag set by an earlier check already applies to
    /// the later ones in the same frame.
    /// </summary>
    void Update()
    {
        if (ballCtrl1.ballClicked == false && ballCtrl2.ballClicked == false)
        {
            // The controllers are fetched again every frame until either ball is clicked.
            ballCtrl1 = ballObject1.GetComponent<BallController>();
            ballCtrl2 = ballObject2.GetComponent<BallController>();
            RectTransform rt1 = ballObject1.GetComponent<RectTransform>();
            ballCtrl1Q = rt1.rotation;
            finger_one.active = true;
            // These ScaleTo calls act as timers whose completion calls tapGestureBall1 and
            // clickMonsterNew1; they are scheduled anew on each frame of this stage.
            iTween.ScaleTo(helpTextObj, iTween.Hash("y", 1f, "time", 0.4f, "delay", 0f, "oncomplete", "tapGestureBall1", "oncompletetarget", gameObject));
            iTween.ScaleTo(finger1, iTween.Hash("y", 1f, "time", 0.4f, "delay", 0f, "oncomplete", "clickMonsterNew1", "oncompletetarget", gameObject));
        }
        if (ballCtrl1.ballClicked == true && redPend1Activated == false)
        {
            tapRing1.SetActive(false);
            if (handMovedToBall2 == false)
            {
                // Slides the pointer to x 58 over 0.2 s; completion calls markRedPend1Activated.
                // The move is scheduled again each frame until that callback sets
                // redPend1Activated.
                iTween.MoveTo(finger_one, iTween.Hash("x", 58f, "time", 0.2f, "oncomplete", "markRedPend1Activated", "oncompletetarget", gameObject, "easetype", "linear"));
            }
        }
        RectTransform rt = ballObject1.GetComponent<RectTransform>();
        ballCtrl1Q = rt.rotation;
        // Second ball's stage: keeps the ring pulse and tap loop going until that ball is clicked.
        if (ballCtrl1.ballClicked == true && redPend1Activated == true
            && ballCtrl2.ballClicked == false)
        {
            iTween.ScaleTo(finger1, iTween.Hash("y", 1f, "time", 0.4f, "delay", 0f, "oncomplete", "clickMonsterNew2", "oncompletetarget", gameObject));
        }
        // With both balls clicked, the hand and tap mark are hidden.
        if (ballCtrl1.ballClicked == true && redPend1Activated == true
            && ballCtrl2.ballClicked == true)
        {
            tap.active = false;
            finger1.SetActive(false);
        }
        lastZ = ballCtrl1Q.z;
        // The first click on the second ball hides its ring and the pointer; redPend2Activated
        // keeps this from repeating.
        if (ballCtrl2.ballClicked == true && redPend2Activated == false)
        {
            tapRing2.SetActive(false);
            finger_one.active = false;
            redPend2Activated = true;
        }
        // A success or a collision hides the help text.
        if (GameManager.Instance.isSuccess == true || GameManager.Instance.collisionOccurred == true)
        {
            helpTextObj.active = false;
        }

        if (GameManager.Instance.isSuccess == true || GameManager.Instance.collisionOccurred == true)
        {
            if (gameOverSet == false)
            {
                helpTextObj.active = false;
                finger_one.active = false;
            }
        }
    }
    /// <summary>
    /// Replaces the help text with a fixed instruction.
    /// </summary>
    void changeHelpText()
    {
        helpTextObj.GetComponent<Text>().text = "Time the taps to prevent collisions!";
    }

    /// <summary>
    /// Replaces the help text with a fixed success message.
    /// </summary>
    void changeHelpText1()
    {
        helpTextObj.GetComponent<Text>().text = "Congratulations! You have made the bubble monsters happy!";
    }
    /// <summary>
    /// Callback of the pointer's move in Update: advances to the second ball's stage and fades its
    /// ring in.
    /// </summary>
    void markRedPend1Activated()
    {

        redPend1Activated = true;
        handMovedToBall2 = true;
        iTween.ColorTo(tapRing2, iTween.Hash("a", 255));

    }



}
