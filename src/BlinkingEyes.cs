/*
 * Animates a ball's eyes with random blinks and, now and then, a glance toward another ball whose
 * path has the same size. Start finds the ball image, measures its own path, picks the target
 * among sibling red_pend_ objects, turns its direction into pupil offsets and seeds two
 * independent timers. Update mirrors the clicked flag from FrontPageBall or BallController,
 * depending on frontPage, and runs each timer as a wait phase followed by an action phase. Once
 * the ball is clicked, the half-eye overlay is hidden and no blink or glance starts while it stays
 * clicked.
 */
using UnityEngine;

public class BlinkingEyes : MonoBehaviour {
	public Sprite normalEyes;
	public Sprite blinkyEyes;

	public bool blinking;

	public bool pupilMoving;

	/// <summary>
	/// All timers are in seconds; Start adds 0.15 to randomFactor, so by default each wait gets 0
	/// to 0.25 s of random extra time.
	/// </summary>
	public float eyeTimer = 3f;
	public float pupilTimer = 5f;
	public float pupilMoveTimer = 1f;
	public float blinkTimer = 0.1f;
	public float randomFactor = 0.1f;
	private float currTime;
	private float pupilCurrTime;

	public GameObject ballImage;
	private FrontPageBall frontPageBall;
	private BallController ballController;
	public bool frontPage;

	public bool ballClicked;

	public GameObject fullEyes;
	public GameObject halfEyes;

	private Transform canvas;
	public GameObject currBallPath;
	public GameObject objToLookAt;
	public float pupilX;
	public float pupilY;
	public float currBallPathW;
	public float currBallPathH;

	public bool blinkingEyesDisabled;

	void Start () {
		foreach (Transform child in transform) {
			if (child.gameObject.name.Contains ("ballImg")) {
				ballImage = child.gameObject;
			}
		}

		// This is the size of its own BallPath sibling; the ball to look at must have a path of
		// exactly this width and height.
		foreach (Transform child in this.transform.parent) {
			if (child.gameObject.name.Contains ("BallPath")) {
				currBallPath = child.gameObject;
				RectTransform rt = (RectTransform) currBallPath.transform;
				currBallPathW = rt.rect.width;
				currBallPathH = rt.rect.height;
			}
		}

		canvas = this.transform.parent.parent;
		// Scans the grandparent's active children named like red_pend_, excluding its own parent;
		// the last one with a BallPath of the same size becomes objToLookAt.
		foreach (Transform child1 in canvas) {
			if (child1.gameObject.name.Contains ("red_pend_")
			    && child1.gameObject.activeSelf
			    && child1.gameObject.name.CompareTo (this.transform.parent.gameObject.name) != 0) {
				foreach (Transform child2 in child1.transform) {
					if (child2.gameObject.name.Contains ("BallPath")) {
						RectTransform rt = (RectTransform) child2;
						if (rt.rect.width == currBallPathW) {
							if (rt.rect.height == currBallPathH) {
								objToLookAt = child1.gameObject;
							}
						}
					}
				}
			}
		}

		// The direction to the target becomes a fixed pupil offset in local units: 4 right or
		// left, 2 up or 3 down, and 0 when level on that axis. With no target, both values stay as
		// set in the inspector.
		if (objToLookAt != null) {
			if (objToLookAt.transform.position.x > this.transform.parent.position.x) {
				pupilX = 4f;
			} else if (objToLookAt.transform.position.x < this.transform.parent.position.x) {
				pupilX = -4f;
			} else {
				pupilX = 0;
			}

			if (objToLookAt.transform.position.y > this.transform.parent.position.y) {
				pupilY = 2f;
			} else if (objToLookAt.transform.position.y < this.transform.parent.position.y) {
				pupilY = -3f;
			} else {
				pupilY = 0;
			}
		}

		// With the default 0.1 this makes 0.25, so the first blink comes after 3 to 3.25 s and the
		// first glance after 5 to 5.25 s.
		randomFactor += 0.15f;
		currTime = eyeTimer + Random.value * randomFactor;
		pupilCurrTime = pupilTimer + Random.value * randomFactor;

		// halfEyes is replaced by the ball image's eye_white child when one exists; blinkEyes and
		// movePupil act on it.
		foreach (Transform child in ballImage.transform) {
			if (child.gameObject.name.Contains ("eye_white")) {
				halfEyes = child.gameObject;
			}
		}

		blinking = false;
		pupilMoving = false;

		if (frontPage) {
			frontPageBall = this.transform.GetComponent<FrontPageBall> ();
		} else {
			ballController = this.transform.GetComponent<BallController> ();
		}

		if (frontPage) {
			ballClicked = frontPageBall.ballClicked;
		} else {
			ballClicked = ballController.ballClicked;
		}
	}

	void Update () {
		if (frontPage) {
			ballClicked = frontPageBall.ballClicked;
		} else {
			ballClicked = ballController.ballClicked;
		}
		// Once the ball is clicked and the overlay has been hidden, each frame returns here
		// without further work.
		if (ballClicked && blinkingEyesDisabled) {
			return;
		}

		if (ballClicked) {
			halfEyes.SetActive (false);
			blinkingEyesDisabled = true;
		}

		// Blink cycle: when the wait runs out the eyes blink and a short blinkTimer phase follows
		// (0.1 to 0.35 s), then a new eyeTimer wait starts.
		if (halfEyes != null && !ballClicked) {
			if (currTime > 0) {
				currTime -= Time.deltaTime;
			} else {
				if (blinking) {
					currTime = eyeTimer + Random.value * randomFactor;
					blinking = false;
				} else {
					currTime = blinkTimer + Random.value * randomFactor;
					if (ballImage != null) {
						blinkEyes ();
					}
					blinking = true;
				}
			}
		}

		// The glance keeps its own wait, apart from the blink's.
		if (halfEyes != null && !ballClicked) {
			if (pupilCurrTime > 0) {
				pupilCurrTime -= Time.deltaTime;
			} else {
				if (pupilMoving) {
					pupilCurrTime = pupilTimer + Random.value * randomFactor;
					pupilMoving = false;
				} else {
					// A glance phase lasts pupilMoveTimer plus random extra, then the next
					// pupilTimer wait begins; movePupil schedules the pupils' own return after 2
					// s.
					pupilCurrTime = pupilMoveTimer + Random.value * randomFactor;
					if (ballImage != null) {
						movePupil ();
					}
					pupilMoving = true;
				}
			}
		}
	}

	/// <summary>
	/// Shifts every child of halfEyes that is not a pupil, plus the pupil_1 and pupil_2 children,
	/// by (pupilX, pupilY) in 0.1 s, then moves each back after a 2 s delay to the position it had
	/// when this ran.
	/// </summary>
	void movePupil () {
		foreach (Transform child in halfEyes.transform) {
			if (!child.gameObject.name.Contains ("pupil_")) {
				GameObject eyeWhite = child.gameObject;

				float currX = eyeWhite.transform.localPosition.x;
				float currY = eyeWhite.transform.localPosition.y;

				iTween.MoveTo (eyeWhite, iTween.Hash (
					"x", currX + pupilX,
					"y", currY + pupilY,
					"time", 0.1f,
					"islocal", true,
					"easetype", "linear"
				));

				iTween.MoveTo (eyeWhite, iTween.Hash (
					"x", currX,
					"y", currY,
					"time", 0.1f,
					"delay", 2f,
					"islocal", true,
					"easetype", "linear"
				));
			} else {
				if (child.gameObject.name.Contains ("pupil_1")) {
					GameObject pupil = child.gameObject;

					float currX = pupil.transform.localPosition.x;
					float currY = pupil.transform.localPosition.y;

					iTween.MoveTo (pupil, iTween.Hash (
						"x", currX + pupilX,
						"y", currY + pupilY,
						"time", 0.1f,
						"islocal", true,
						"easetype", "linear"
					));

					iTween.MoveTo (pupil, iTween.Hash (
						"x", currX,
						"y", currY,
						"time", 0.1f,
						"delay", 2f,
						"islocal", true,
						"easetype", "linear"
					));
				}
				if (child.gameObject.name.Contains ("pupil_2")) {
					GameObject pupil = child.gameObject;

					float currX = pupil.transform.localPosition.x;
					float currY = pupil.transform.localPosition.y;

					iTween.MoveTo (pupil, iTween.Hash (
						"x", currX + pupilX,
						"y", currY + pupilY,
						"time", 0.1f,
						"islocal", true,
						"easetype", "linear"
					));

					iTween.MoveTo (pupil, iTween.Hash (
						"x", currX,
						"y", currY,
						"time", 0.1f,
						"delay", 2f,
						"islocal", true,
						"easetype", "linear"
					));
				}
			}
		}
	}

	/// <summary>
	/// Blink: the half-eye overlay fades to transparent between 0.05 and 0.1 s, then back to opaque
	/// between 0.2 and 0.25 s.
	/// </summary>
	void blinkEyes () {
		if (halfEyes != null) {
			iTween.ColorTo (halfEyes, iTween.Hash (
				"a", 0,
				"time", 0.05f,
				"delay", 0.05f
			));
			iTween.ColorTo (halfEyes, iTween.Hash (
				"a", 1,
				"time", 0.05f,
				"delay", 0.2f
			));
		}
	}

	/// <summary>
	/// Crossfade variant: the full eyes fade out while the half eyes fade in over 0.1 s, and the
	/// full eyes return after 0.2 s.
	/// </summary>
	void blinkHalfEyes () {
		iTween.ColorTo (fullEyes, iTween.Hash (
			"a", 0,
			"time", 0.1f
		));
		iTween.ColorTo (halfEyes, iTween.Hash (
			"a", 1,
			"time", 0.1f
		));
		iTween.ColorTo (fullEyes, iTween.Hash (
			"a", 1,
			"time", 0.1f,
			"delay", 0.2f
		));
	}
}
