/*
 * Runs a three-ball tutorial overlay. Start slides the help screen in, lifts a dimming panel above
 * its siblings and caches the three BallController components and the first two balls' rotations.
 * Each frame, Update reads every ball's ballClicked flag and tweens the finger_one pointer with
 * iTween to fixed positions. The tween completion callbacks set the flags that unlock the next
 * phase. While ball 1 or ball 2 swings, its rotation z is compared with the previous frame's value
 * to show or hide the tap hint inside a window. panelTouched reverses Start's layering and tells
 * the PlayPanelManager the help screen is closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayTutorial2 : MonoBehaviour
{

	public GameObject finger2;
	public GameObject finger3;
	public GameObject finger_one;
	public GameObject tap;
	public GameObject ballObject1;
	public GameObject ballObject2;
	public GameObject ballObject3;
	public GameObject redPend2;

	private BallController ballCtrl1;
	private BallController ballCtrl2;
	private BallController ballCtrl3;

	private bool redPend1Activated = false;
	private bool redPend2Activated = false;
	private bool redPend3Activated = false;

	private bool gameOverSet = false;


	public GameObject btn;
	public Image ballImg;
	public Image ballPathImg;
	public Quaternion ballCtrlQ1;
	public Quaternion ballCtrlQ2;
	public float lastZ;
	public float lastZ1;
	private int i1;
	private int i2;
	private bool handMovedToBall2 = false;
	private bool handMovedToBall3 = false;

	public GameObject panel;
	public GameObject helpScreen;
	public GameObject tapRing1;
	public GameObject tapRing2;
	public GameObject tapRing3;
	public bool clickMonsterRunning = false;

	private PlayPanelManager ppmScript;

	// Use this for initialization
	void Start ()
	{


		// The launch flag only changes the slide-in duration, 0.5 s versus 0.6 s; both tween the
		// help screen from x = -600 back to its placed position.
		if (Singleton<GameManager>.Instance.launch)
		{

			
			iTween.MoveFrom(helpScreen, iTween.Hash("x", -600,
						"time", 0.5f,
						"easetype", "spring"));
		}
		else
		{
			iTween.MoveFrom(helpScreen, iTween.Hash("x", -600,
						"time", 0.6f,
						"easetype", "spring"));
		}

		finger_one.active=true;
		// Turning off the first child's sorting override lets it sort with the parent canvas while
		// the tutorial covers the screen; panelTouched turns it back on.
		Transform child = panel.transform.GetChild(0);
		if (child != null)
		{
			child.GetComponent<Canvas>().overrideSorting = false;
		}
		// Sibling order sets draw order inside the parent, so the panel goes on top first and the
		// help screen is moved after it to end up above the panel.
		panel.transform.SetAsLastSibling();
		panel.GetComponent<Image>().enabled = true;

		helpScreen.transform.SetAsLastSibling();

		// Update reads these three controllers every frame, so all three ball objects need a
		// BallController.
		ballCtrl1 = ballObject1.GetComponent<BallController>();
		ballCtrl2 = ballObject2.GetComponent<BallController>();
		ballCtrl3 = ballObject3.GetComponent<BallController>();

		// These rotations seed ballCtrlQ1 and ballCtrlQ2; Update refreshes them only during the
		// matching swing phase.
		RectTransform imgTransform1 = ballObject1.GetComponent<RectTransform>();
		ballCtrlQ1 = imgTransform1.rotation;

		RectTransform imgTransform2 = ballObject2.GetComponent<RectTransform>();
		ballCtrlQ2 = imgTransform2.rotation;

		// The last direct child whose name contains LevelPanel wins. One must exist with a
		// PlayPanelManager, because ppmScript is used without a null check here and in
		// panelTouched.
		foreach (Transform child1 in transform)
		{
			if(child1.gameObject.name.Contains("LevelPanel"))
			{
				ppmScript = child1.GetComponent<PlayPanelManager> ();
			}
		}

		ppmScript.hideBottomPanel ();

		// Ring 1 starts fully opaque; rings 2 and 3 get their alpha later from ColorTo tweens in
		// Update.
		tapRing1.GetComponent<Image> ().color = new Color32(255,255,255,255);

	}

	/// <summary>
	/// Undoes Start's layering: slides the help screen back to x = -600, restores the child's
	/// sorting override, sends the panel to the back and hides its Image, then notifies ppmScript.
	/// </summary>
	public void panelTouched()
	{

		iTween.MoveTo(helpScreen, iTween.Hash("x", -600,
						"time", 0.3f,
						"easetype", "spring"));

		Transform child = panel.transform.GetChild(0);
		if (child != null)
		{
			child.GetComponent<Canvas>().overrideSorting = true;
		}
		panel.transform.SetAsFirstSibling();
		panel.GetComponent<Image>().enabled = false;

		ppmScript.setHelpScreenClosed ();
	}

	public void clickMonsterNew1()
	{
		// Pulse in two tweens: the first scales up to 1.15 over 0.2 s, and the second is delayed
		// 0.2 s so it starts as the first ends, shrinking to 0.95 for a 0.4 s cycle.
		iTween.ScaleTo(tapRing1, iTween.Hash("x", 1.15f,
			"y", 1.15f,
			"time", 0.2f,
			"delay", 0f,
			"easetype", "linear"));

		iTween.ScaleTo(tapRing1, iTween.Hash("x", 0.95f,
			"y", 0.95f,
			"time", 0.2f,
			"delay", 0.2f,
			"easetype", "linear"));
	}

	public void tapGestureBall1()
	{
		// The flash only happens before ball 1 is clicked: alpha rises over 0.1 s after 0.15 s,
		// and a second tween fades it out from 0.25 s.
		if(!ballCtrl1.ballClicked)
		{
			iTween.ColorTo(tap, iTween.Hash("a", 255,
				"time", 0.1f,
				"delay", 0.15f));

			iTween.ColorTo(tap, iTween.Hash("a", 0,
				"time", 0.1f,
				"delay", 0.25f));
		}
	}

	private void enableTap()
	{
		tap.GetComponent<Image>().color = new Color32(255,255,255,255);
	}

	private void disableTap()
	{
		tap.GetComponent<Image>().color = new Color32(255,255,255,0);
	}

	/// <summary>
	/// Called by name as the oncomplete of the finger scale tween aimed at ball 2. A time of 0
	/// makes the alpha jump to full at 0.15 s and back to zero at 0.25 s.
	/// </summary>
	public void clickMonsterNew2()
	{
		if(!clickMonsterRunning)
		{
			clickMonsterRunning = true;
			iTween.ColorTo(tap, iTween.Hash("a", 255,
				"time", 0f,
				"delay", 0.15f));

			iTween.ColorTo(tap, iTween.Hash("a", 0,
				"time", 0f,
				"delay", 0.25f));
			clickMonsterRunning = false;
		}
	}

	/// <summary>
	/// Same jump-style flash as clickMonsterNew2, fired by the finger scale tween aimed at ball 3.
	/// </summary>
	public void clickMonsterNew3()
	{
		if(!clickMonsterRunning)
		{
			clickMonsterRunning = true;
			iTween.ColorTo(tap, iTween.Hash("a", 255,
				"time", 0f,
				"delay", 0.15f));

			iTween.ColorTo(tap, iTween.Hash("a", 0,
				"time", 0f,
				"delay", 0.25f));
			clickMonsterRunning = false;
		}
	}

	private void Update ()
	{
		// This block runs every frame after ball 1 is clicked until markRedPend1Activated sets
		// handMovedToBall2. Each pass dims the finger to alpha 100 and issues the move to (-79,
		// -90): 1.6 s long after a 0.4 s delay.
		if(ballCtrl1.ballClicked)
		{
			tapRing1.SetActive (false);

			if(!handMovedToBall2)
			{	
				iTween.ColorTo(tap, iTween.Hash("a", 0,
					"time", 0f,
					"delay", 0.1f));
				finger_one.GetComponent<Image>().color= new Color32(255, 255, 255, 100);
				iTween.MoveTo(finger_one, iTween.Hash("x",-79f, 
					"y", -90f,
					"time", 1.6f,
					"delay", 0.4f,
					"oncomplete", "markRedPend1Activated",
					"oncompletetarget", gameObject
				));
		    }
		}

		// If ball 2 is clicked before ball 1, or before the pointer reached ball 2, the finger is
		// hidden. Otherwise ring 2 is hidden and the same repeated move runs toward (86, -90)
		// until markRedPend2Activated fires.
		if(ballCtrl2.ballClicked)
		{
			if(!ballCtrl1.ballClicked)
			{
				finger_one.active = false;
			}
			else
			{
				if(!handMovedToBall2)
				{
					finger_one.active = false;
				}
				else
				{
					tapRing2.SetActive (false);

					if(!handMovedToBall3)
					{	
						iTween.ColorTo(tap, iTween.Hash("a", 0,
							"time", 0f,
							"delay", 0.1f));
						finger_one.GetComponent<Image>().color= new Color32(255, 255, 255, 100);

						iTween.MoveTo(finger_one, iTween.Hash("x", 86f, 
							"y", -90f,
							"time", 1.6f,
							"delay", 0.4f,
							"oncomplete", "markRedPend2Activated",
							"oncompletetarget", gameObject
						));
					}
				}
			}
		}

		// Clicking ball 3 ends the pointer guidance for good.
		if(ballCtrl3.ballClicked)
		{
			tapRing3.SetActive (false);
			finger_one.active = false;
		}

		// Ball 1 swing phase: only ball 1 has been clicked.
		if(!ballCtrl2.ballClicked && !ballCtrl3.ballClicked && ballCtrl1.ballClicked)
		{
			RectTransform imgTransform1 = ballObject1.GetComponent<RectTransform>();
			ballCtrlQ1 = imgTransform1.rotation;

			// The hint appears once the pointer has arrived and ball 1's startTime is at least
			// 3.08, with the rotation's quaternion z inside (-0.23, 0.47) and falling since last
			// frame. For example, lastZ 0.35 and z 0.30 qualify. The finger and ring 2 then fade
			// in, and the scale tween ends by calling clickMonsterNew2.
			if (ballCtrl1.ballClicked && redPend1Activated && !redPend2Activated && handMovedToBall2 && ballCtrl1.startTime >= 3.08f && ballCtrlQ1.z < 0.47f && ballCtrlQ1.z > -0.23f && lastZ > ballCtrlQ1.z)
			{
				iTween.ColorTo(finger_one, iTween.Hash("a", 255,
					"time", 0.1f));
				iTween.ColorTo(tapRing2, iTween.Hash("a", 255));

				iTween.ScaleTo(finger_one, iTween.Hash("y", 1.0f,
					"time", 0.4f,
					"delay", 0.1f,
					"oncomplete", "clickMonsterNew2",
					"oncompletetarget", gameObject
				));
				tap.SetActive(true);
			}

			if (ballCtrl1.ballClicked && redPend1Activated && !redPend2Activated && !redPend3Activated)
			{ 	
				// The hint hides when z rises or leaves the wider band. While z is falling between
				// -0.37 and -0.23, neither branch fires, so the last state stays.
				if ((ballCtrl1.startTime >= 3.08f && (ballCtrlQ1.z > 0.47f || ballCtrlQ1.z < -0.37f)) || lastZ < ballCtrlQ1.z)
				{
					iTween.ColorTo(tapRing2, iTween.Hash("a", 0,
						"time", 0.1f));

					finger_one.GetComponent<Image>().color= new Color32(255, 255, 255, 100);
					tap.SetActive(false);
				}
			}
			// lastZ updates only during this phase, so the direction test always compares
			// consecutive frames of ball 1's swing.
			lastZ = ballCtrlQ1.z;
     	}

		// Ball 2 swing phase, the same scheme with lastZ1 and a show window of (-0.15, 0.45).
		// Values between 0.45 and 0.47 match neither the show branch nor the hide branch.
		if(ballCtrl1.ballClicked && ballCtrl2.ballClicked && !ballCtrl3.ballClicked)
		{
			RectTransform imgTransform2 = ballObject2.GetComponent<RectTransform>();
			ballCtrlQ2 = imgTransform2.rotation;

			if(ballCtrl2.ballClicked && redPend2Activated && !redPend3Activated && handMovedToBall3 && redPend1Activated && ballCtrl2.startTime >= 3.08f && ballCtrlQ2.z < 0.45f && ballCtrlQ2.z > -0.15f && lastZ1 > ballCtrlQ2.z)
			{
				iTween.ColorTo(finger_one, iTween.Hash("a", 255,
					"time", 0.1f));

				iTween.ColorTo(tapRing3, iTween.Hash("a", 255));

				iTween.ScaleTo(finger_one, iTween.Hash("y", 1.0f,
					"time", 0.4f,
					"delay", 0.0f,
					"oncomplete", "clickMonsterNew3",
					"oncompletetarget", gameObject
				));
				tap.SetActive(true);
			}

			if(ballCtrl2.ballClicked && redPend2Activated && !redPend3Activated && redPend1Activated)
			{
				if ((ballCtrl2.startTime >= 3.08f && (ballCtrlQ2.z > 0.47f || ballCtrlQ2.z < -0.15f)) || lastZ1 < ballCtrlQ2.z)
				{
					iTween.ColorTo(tapRing3, iTween.Hash("a", 0,
						"time", 0.1f));

					finger_one.GetComponent<Image>().color= new Color32(255, 255, 255, 100);
					tap.SetActive(false);
				}
			}

			lastZ1 = ballCtrlQ2.z;
		}

		// A level success or collision reported by the GameManager hides the pointer.
		if (Singleton<GameManager>.Instance.isSuccess || Singleton<GameManager>.Instance.collisionOccurred)
		{
			if (!gameOverSet) {
				finger_one.active = false;
			}
		}

	}

	/// <summary>
	/// iTween completion callback, invoked by name, for the move toward ball 2. Both flags flip
	/// together and stop the repeated MoveTo in Update.
	/// </summary>
	void markRedPend1Activated()
	{
		redPend1Activated = true;
		handMovedToBall2 = true;
	}

	/// <summary>
	/// iTween completion callback for the move toward ball 3. It enables the ball 2 swing hints and
	/// stops that repeated MoveTo.
	/// </summary>
	void markRedPend2Activated()
	{
		redPend2Activated = true;
		handMovedToBall3 = true;
	}
}
