/*
 * Runs an on-screen tutorial for two balls. A help screen slides in over a dimming panel, then a
 * hand and a pulsing ring prompt a tap on the first ball, and after that a timed tap on the
 * second. Update acts as a per-frame state machine keyed on each BallController's ballClicked flag
 * and on redPend1Activated, handMovedToBall2 and redPend2Activated. iTween tweens with oncomplete
 * callbacks act both as animations and as timers that call this class's methods by name on this
 * GameObject. For the second tap, the first ball's rotation z, and how it changed since the last
 * frame, decides whether "Tap" or "Wait for the right moment to tap" is shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using System;

public class PlayTutorial : MonoBehaviour
{
    public GameObject blueRing1;
    public GameObject blueRing2;
    public GameObject finger1;
    public GameObject finger2;

    public GameObject helpTextObj;

    public GameObject ballObject1;
    public GameObject ballObject2;

    public GameObject redPend2;

    private BallController ballCtrl1;
    private BallController ballCtrl2;

    /// <summary>
    /// Set by markRedPend1Activated once the hand has finished moving toward the second ball; it
    /// gates the timing prompts in Update.
    /// </summary>
    private bool redPend1Activated;
    private bool redPend2Activated;

    private bool gameOverSet;

    public GameObject btn;

    public Image ballImg, ballPathImg;

    public Quaternion ballCtrl1Q;

    /// <summary>
    /// Rotation z of the first ball from the previous frame; Update compares it with the current
    /// value to tell which way the ball is swinging.
    /// </summary>
    public float lastZ;
    public GameObject finger2Txt;
    public GameObject finger1Txt;

    public GameObject finger_one, tap, tap2;
    /// <summary>
    /// Set in markRedPend1Activated together with redPend1Activated; while it is false, Update
    /// keeps sending the hand toward the second ball.
    /// </summary>
    public bool handMovedToBall2;
    public GameObject panel;
    public GameObject helpScreen1,helpScreen2;
    bool clickMonster2Running;
    public GameObject tapRing1, tapRing2;
    public bool ball1Stoppped, clickMonsterRunning;

    private Text finger2TxtComp;

    PlayPanelManager ppmScript;

    /// <summary>
    /// Slides the help screen in from x = -600 with spring easing (0.5 s on launch, 0.6 s
    /// otherwise) and moves the panel and help screen to the end of the sibling order so they draw
    /// on top; panelTouched reverses each of these steps.
    /// </summary>
    [System.Obsolete]
    void Start()
    {
        if (GameManager.Instance.launch)
        {
            iTween.MoveFrom(helpScreen1, iTween.Hash("x", -600, "time", 0.5f, "easetype", "spring"));
        }
        else
        {
            iTween.MoveFrom(helpScreen1, iTween.Hash("x", -600, "time", 0.6f, "easetype", "spring"));
        }
        Transform tTrans = panel.transform.GetChild(0);
        if(tTrans!=null)
        {
            tTrans.GetComponent<Canvas>().overrideSorting = false;
        }
        panel.GetComponent<Image>().enabled = true;
        panel.transform.SetAsLastSibling();
        helpScreen1.transform.SetAsLastSibling();
        ballCtrl1 = ballObject1.GetComponent<BallController>();
        ballCtrl2 = ballObject2.GetComponent<BallController>();
        RectTransform rt1 = ballObject1.GetComponent<RectTransform>();
        ballCtrl1Q = rt1.rotation;
        finger_one.active = true;
        finger2TxtComp = finger2Txt.GetComponent<Text>();


        // Of the children whose name contains LevelPanel, the last one found supplies ppmScript,
        // which hideBottomPanel below needs.
        foreach (Transform child in this.transform)
        {
            if (child.gameObject.name.Contains("LevelPanel"))
            {
                ppmScript = child.GetComponent<PlayPanelManager>();
            }
        }
        ppmScript.hideBottomPanel();
        // Fades in only the first ring; the second stays hidden until the tap window opens in
        // Update.
        iTween.ColorTo(tapRing1, iTween.Hash("a", 255));
    }


    /// <summary>
    /// Fades the hand in, then plays one press: down to y -100 from 0.2 s to 1.0 s, tap mark shown
    /// at 1.0 s and faded from 1.1 s, back to y -190 from 1.3 s.
    /// </summary>
    public void clickMonster1()
    {
        iTween.ColorTo(finger1, iTween.Hash("a", 255, "time", 0.2f));
        iTween.MoveTo(finger1, iTween.Hash("y", -100f, "time", 0.8f, "delay", 0.2f));
        iTween.ColorTo(tap, iTween.Hash("a", 255, "time", 0.1f, "delay", 1f));
        iTween.ColorTo(tap, iTween.Hash("a", 0, "time", 0.2f, "delay", 1.1f));
        iTween.MoveTo(finger1, iTween.Hash("y", -190f, "time", 0.8f, "delay", 1.3f));
    }
    public void clickMonster2()
    {
        if (clickMonster2Running == false)
        {
            clickMonster2Running = true;
            iTween.MoveTo(finger1, iTween.Hash("y", -100f, "time", 0.1f));
            iTween.ColorTo(tap2, iTween.Hash("a", 255, "time", 0f, "delay", 0.1f));
            iTween.ColorTo(tap2, iTween.Hash("a", 0, "time", 0f, "delay", 0.3f));
            iTween.MoveTo(finger1, iTween.Hash("y", -190f, "time", 0.1f, "delay", 0.3f));
            clickMonster2Running = false;
        }
    }
    /// <summary>
    /// Called when the dimming panel is touched: slides the help screen back to x = -600, sends the
    /// panel behind its siblings with its image off, and tells the level panel the help screen is
    /// closed.
    /// </summary>
    public void panelTouched()
    {
        iTween.MoveTo(helpScreen1, iTween.Hash("x", -600, "time", 0.3f, "easetype", "spring"));
        Transform tTrans = panel.transform.GetChild(0);
        if (tTrans != null)
        {
            tTrans.GetComponent<Canvas>().overrideSorting = true;
        }
        panel.transform.SetAsFirstSibling();
        panel.GetComponent<Image>().enabled = false;
        ppmScript.setHelpScreenClosed();
    }
    public void clickMonsterNew1()
    {
        // Pulses the ring up to 1.15 over 0.2 s, then from 0.2 s down to 0.95, giving one 0.4 s
        // beat.
        iTween.ScaleTo(tapRing1, iTween.Hash("x", 1.15f, "y", 1.15f, "time", 0.2f, "delay", 0.0f, "easetype", "linear"));
        iTween.ScaleTo(tapRing1, iTween.Hash("x", 0.95f, "y", 0.95f, "time", 0.2f, "delay", 0.2f, "easetype", "linear"));
    }

    /// <summary>
    /// Mimics a tap on the first ball while it is still unclicked: the hand moves to (-157, -104)
    /// in 0.15 s, the tap mark shows at 0.15 s and hides at 0.25 s, then the hand eases 20 units
    /// down and left.
    /// </summary>
    public void tapGestureBall1()
    {
        if (ballCtrl1.ballClicked == false)
        {
            iTween.MoveTo(finger1, iTween.Hash("x", -157f, "y", -104f, "time", 0.15f));
            iTween.ColorTo(tap, iTween.Hash("a", 255, "time", 0f, "delay", 0.15f));
            iTween.ColorTo(tap, iTween.Hash("a", 0, "time", 0f, "delay", 0.25f));
            iTween.MoveTo(finger1, iTween.Hash("x", -177f, "y", -124f, "time", 0.15f, "delay", 0.25f));
        }
    }
    /// <summary>
    /// Same beat as clickMonsterNew1 on the second ring, plus a tap pressing at (34, -104) and
    /// lifting to (14, -124), the point the hand travels to in Update.
    /// </summary>
    public void clickMonsterNew2()
    {
        if (clickMonsterRunning == false)
        {
            clickMonsterRunning = true;
            iTween.ScaleTo(tapRing2, iTween.Hash("x", 1.15f, "y", 1.15f, "time", 0.2f, "delay", 0.0f, "easetype", "linear"));
            iTween.ScaleTo(tapRing2, iTween.Hash("x", 0.95f, "y", 0.95f, "time", 0.2f, "delay", 0.2f, "easetype", "linear"));
            iTween.MoveTo(finger1, iTween.Hash("x", 34f, "y", -104f, "time", 0.15f));
            iTween.ColorTo(tap, iTween.Hash("a", 255, "time", 0f, "delay", 0.15f));
            iTween.ColorTo(tap, iTween.Hash("a", 0, "time", 0f, "delay", 0.25f));
            iTween.MoveTo(finger1, iTween.Hash("x", 14f, "y", -124f, "time", 0.15f, "delay", 0.25f));
            clickMonsterRunning = false;
        }
    }

    /// <summary>
    /// Checks run in a fixed order each frame; the later checks read redPend1Activated and
    /// ballCtrl1Q as the earlier ones leave them.
    /// </summary>
    void Update()
    {
        if (ballCtrl1.ballClicked == false && ballCtrl2.ballClicked == false)
        {
            RectTransform rt1 = ballObject1.GetComponent<RectTransform>();
        ballCtrl1Q = rt1.rotation;
        finger_one.active = true;
        // A ScaleTo to y 1 works as a timer here: on completion iTween calls tapGestureBall1 on
        // this GameObject, and the finger tween calls clickMonsterNew1; both are scheduled anew
        // every frame until a ball is clicked.
        iTween.ScaleTo(helpTextObj, iTween.Hash("y", 1f, "time", 0.4f, "delay", 1.4f, "oncomplete", "tapGestureBall1", "oncompletetarget", gameObject));
        iTween.ScaleTo(finger1, iTween.Hash("y", 1f, "time", 0.4f, "delay", 0f, "oncomplete", "clickMonsterNew1", "oncompletetarget", gameObject));

        }
        if (ballCtrl1.ballClicked == true && redPend1Activated == false)
        {
            tapRing1.SetActive(false);
            if (handMovedToBall2 == false)
            {
                finger1Txt.active = false;
                // Alpha 100 of 255 dims the hand while it travels; it returns to full opacity when
                // the tap window opens.
                finger1.transform.GetComponent<Image>().color = new Color32(255, 255, 255, 100);
                tap.SetActive(false);
                // Moves the hand to (14, -124) over 1 s; completion calls markRedPend1Activated,
                // which moves Update on to the timing stage.
                iTween.MoveTo(finger1, iTween.Hash("x", 14f, "y", -124f, "time", 1f, "delay", 0f, "oncomplete", "markRedPend1Activated", "oncompletetarget", gameObject, "easetype", "linear"));
            }
        }
        RectTransform rt = ballObject1.GetComponent<RectTransform>();
        ballCtrl1Q = rt.rotation;
        // Tap window: once startTime reaches 3.08, the first ball's rotation z must lie strictly
        // between -0.3 and 0.6 and be falling since the last frame. Example: lastZ 0.3 and z 0.25
        // at startTime 4 shows Tap; lastZ 0.2 and z 0.25 does not.
        if (ballCtrl1.ballClicked == true && redPend1Activated == true
            && redPend2Activated == false
            && handMovedToBall2 == true
            && ballCtrl1.startTime>=3.08f 
            && ballCtrl1Q.z < 0.6f && ballCtrl1Q.z > -0.3f
            && lastZ>ballCtrl1Q.z
            )
        {
            finger2TxtComp.text = "Tap";
            finger2Txt.transform.GetChild(0).gameObject.SetActive(true);
            finger1.transform.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            iTween.ColorTo(tapRing2, iTween.Hash("a", 255));
            iTween.ScaleTo(finger1, iTween.Hash("y", 1f, "time", 0.4f, "delay", 0f, "oncomplete", "clickMonsterNew2", "oncompletetarget", gameObject));
            tap.SetActive(true);
        }
        if (ballCtrl1.ballClicked == true && redPend1Activated == true 
            && redPend2Activated == false)
        {
            // By precedence this reads (startTime >= 3.08 and z outside the window) or z rising,
            // so a rising z shows the wait prompt at any startTime. When z is exactly -0.3 or 0.6,
            // or unchanged, neither branch fires and the previous prompt stays.
            if (ballCtrl1.startTime >= 3.08f
            && (ballCtrl1Q.z > 0.6f || ballCtrl1Q.z < -0.3f) || lastZ<ballCtrl1Q.z)
            {
                iTween.ColorTo(tapRing2, iTween.Hash("a", 0, "time", 0.1f));
                    finger2TxtComp.text = "Wait for the right moment to tap";
                    finger2Txt.transform.GetChild(0).gameObject.SetActive(false);
                    tap.SetActive(false);
                    finger1.transform.GetComponent<Image>().color = new Color32(255, 255, 255, 100);
                }

        }
        // Stored only after both window checks, so those checks compare against the previous
        // frame's rotation.
        lastZ = ballCtrl1Q.z;
        // The first click on the second ball clears every hint and sets redPend2Activated, which
        // ends the timing stage.
        if (ballCtrl2.ballClicked == true && redPend2Activated == false)
        {
            tapRing2.SetActive(false);
            finger_one.active = false;
            finger2Txt.active = false;
            finger1Txt.active = false;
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
                finger1Txt.active = false;
                finger2Txt.active = false;
            }
        }
    }

    /// <summary>
    /// Runs as the oncomplete callback of the hand's move in Update; setting both flags stops that
    /// move from being scheduled again and shows the waiting prompt.
    /// </summary>
    void markRedPend1Activated()
    {

        redPend1Activated = true;
        handMovedToBall2 = true;
        finger2Txt.SetActive(true);
        finger2TxtComp.text = "Wait for the right moment to tap";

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




}
