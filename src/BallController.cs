/*
 * Drives one swinging ball in a level: after the player releases it, Update swings it back and
 * forth, a timer reports success, and other code reports collisions through setStatus. Start finds
 * the LevelManager through a tagged ancestor, the collision effect template in the level panel,
 * the ball image and a click sound. A click either places a shield, when GameManager is in shield
 * mode, or releases the ball through setBallClicked, which schedules setMoveSuccessful after
 * waitTimeForSuccess seconds. setStatus settles the ball as a success or a collision, and a
 * collision cancels that pending timer and plays a scaled effect, a delayed explosion and a screen
 * shake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BallController : MonoBehaviour {
	public float angle = 90f;
	public float speed = 6f;
	public bool ballClicked;
	public float startTime;
	/// <summary>
	/// moveSuccessful and collisionOccurred both start false; setStatus treats them being equal as
	/// the ball not yet settled, and sets them to opposite values when it settles.
	/// </summary>
	public bool moveSuccessful;
	public bool collisionOccurred;
	public Rigidbody rb;
	private LevelManager levelParent;
	private LevelManager levelMgr;
	private Quaternion qStart;
	private Quaternion qEnd;
	private Image ballImage;
	public Sprite ballImageSmile;
	public Sprite ballImageShocked;
	private GameObject ballClickSound;
	private AudioSource ballClickAudio;
	private GameObject ballImgObj;

	private GameObject explosionGlobal;

	public bool shieldMarked;

	/// <summary>
	/// Static, so one lock is shared by every ball; setStatus holds the status lock and shield
	/// placement holds the shield lock.
	/// </summary>
	private static readonly object _statusLock = new object ();
	private static readonly object _shieldLock = new object ();

	public GameObject ballPath;
	private Image ballPathImage;
	public Sprite ballMovingArc;

	public GameObject collisionEffect;
	private GameObject collisionClone;

	private Sprite smileSprite;
	private Sprite movingArcSprite;

	void Start () {
		// With angle 90 the swing runs between 89° and -91° about the forward axis, and Update
		// lerps between these two rotations.
		qStart = Quaternion.AngleAxis (-1 + angle, Vector3.forward);
		qEnd = Quaternion.AngleAxis (-1 - angle, Vector3.forward);
		// Start needs an ancestor tagged LevelParent that carries a LevelManager;
		// FindParentWithTag returns null when there is none, and GetComponent would then fail.
		levelMgr = FindParentWithTag ("LevelParent", transform).GetComponent<LevelManager> ();

		// The collision effect template is a child named like collision_effects under any
		// LevelPanel child of the grandparent; the last match wins, and instantiateCollisionEffect
		// clones it.
		foreach (Transform child1 in this.transform.parent.parent) {
			if (child1.gameObject.name.Contains ("LevelPanel")) {
				foreach (Transform child2 in child1) {
					if (child2.gameObject.name.Contains ("collision_effects")) {
						collisionEffect = child2.gameObject;
					}
				}
			}
		}

		ballImgObj = transform.Find ("ballImg").gameObject;
		ballImage = ballImgObj.GetComponent<Image> ();

		// Only levels up to 15 have a path image; setBallClicked repeats this check before it
		// touches ballPathImage, which otherwise stays null.
		if (Singleton<GameManager>.Instance.selectedLevel <= 15) {
			ballPathImage = ballPath.GetComponent<Image> ();
		}

		// The click sound is a prefab whose Resources path comes from GameManager, spawned as a
		// child of the ball.
		var ballClickSoundPath = Singleton<GameManager>.Instance.getBallClickSound ();
		ballClickSound = Instantiate (Resources.Load (ballClickSoundPath, typeof(GameObject)))
			as GameObject;
		ballClickSound.transform.SetParent (transform, false);
		ballClickAudio = ballClickSound.GetComponent<AudioSource> (); 

		ballClickAudio.volume += 0.8f;
		// Each ball gets its own random pitch between 0.7 and 1.5, so several balls' clicks sound
		// different.
		ballClickAudio.pitch = UnityEngine.Random.Range (0.7f, 1.5f);

		smileSprite = ballImageSmile;

		if (Singleton<GameManager>.Instance.selectedLevel <= 15) {
			movingArcSprite = ballMovingArc;
		}
	}

	/// <summary>
	/// Seconds to wait after release before the move counts as a success, derived from speed; with
	/// the default speed 6, level 1 gives RoundToInt(0.75)=1, level 2 gives 1 on either branch
	/// (0.75 or 1.05), and later levels give RoundToInt(1.5)=2.
	/// </summary>
	public int waitTimeForSuccess () {

		if (Singleton<GameManager>.Instance.selectedLevel < 2) {
			return Mathf.RoundToInt (4.5f / speed);
		}

		if (Singleton<GameManager>.Instance.selectedLevel < 3) {
			if (transform.parent.gameObject.name.Contains ("red_pend_2")
				&& Singleton<GameManager>.Instance.oneBallClicked) {
				return Mathf.RoundToInt (4.5f / speed);
			} else {
				return Mathf.RoundToInt (6.3f / speed);
			}
		}

		return Mathf.RoundToInt (9f / speed);
	}

	/// <summary>
	/// Hovering dims an unreleased ball to half grey and leaves its alpha unchanged.
	/// </summary>
	public void onMouseEnter () {
		if (!ballClicked && ballImage) {
			Color ballColor = ballImage.color;
			ballColor.r = 0.5f;
			ballColor.g = 0.5f;
			ballColor.b = 0.5f;
			ballImage.color = ballColor;
		}
	}

	/// <summary>
	/// Moving the pointer off an unreleased ball also releases it: sound, smile sprite, the shared
	/// oneBallClicked flag and the success timer, like setBallClicked but without the path sprite.
	/// </summary>
	public void onMouseExit () {
		if (!ballClicked) {
			if (Singleton<GameManager>.Instance.soundEnabled) {
				ballClickAudio.Play ();
			}
			if (ballImage) {
				Color ballColor = ballImage.color;
				ballColor.r = 255f;
				ballColor.g = 255f;
				ballColor.b = 255f;
				ballImage.color = ballColor;
			}
			ballClicked = true;
			Singleton<GameManager>.Instance.oneBallClicked = true;

			ballImage.sprite = smileSprite;

			int successTimer = waitTimeForSuccess ();
			Invoke ("setMoveSuccessful", successTimer);
		}
	}

	/// <summary>
	/// Release handler: in shield mode it marks this ball with a shield instead of releasing it;
	/// otherwise it releases the ball and, once every ball in the level is released, records the
	/// end time.
	/// </summary>
	public void onMouseUp () {
		if (!ballClicked) {
			if (ballImage) {
				ballImage.color = Color.white;
			}

			if (Singleton<GameManager>.Instance.selectShield) {
				lock (_shieldLock) {
					// shieldMarked limits each ball to one shield, so the boosters item is taken
					// at most once per ball.
					if (!shieldMarked) {
						var shieldImagePath = "levels/ShieldImage";
						GameObject shieldImage = Instantiate (Resources.Load (shieldImagePath, typeof(GameObject)))
							as GameObject;
						shieldImage.transform.SetParent (transform, false);
						// As first sibling the shield is drawn behind the ball image.
						shieldImage.transform.SetAsFirstSibling ();
						// The shield pops in from triple size and a pale yellow tint over 1.5 s.
						iTween.ScaleFrom (shieldImage, iTween.Hash ("x", 3f, "y", 3f, "time", 1.5f));
						iTween.ColorFrom (shieldImage, new Color (1f, 1f, 0.5f), 1.5f);

						shieldImage.GetComponent<RectTransform> ().anchoredPosition =
							ballImgObj.GetComponent<RectTransform> ().anchoredPosition;

						Singleton<GameManager>.Instance.shieldMarked = true;
						shieldMarked = true;

						Soomla.Store.StoreInventory.TakeItem ("boosters", 1);
						levelMgr.soundPlayer.playSnailShieldUsedSound ();
					}
				}
			} else {
				if (Singleton<GameManager>.Instance.soundEnabled) {
					ballClickAudio.Play ();
				}
				setBallClicked ();

				iTween.RotateBy (ballImgObj, iTween.Hash ("z", 2f));

				// The scan covers all balls, including this one, which setBallClicked has just
				// marked.
				bool nonClickedBallFound = false;
				foreach (GameObject ball in levelMgr.balls) {
					if (!ball.GetComponent<BallController> ().ballClicked) {
						nonClickedBallFound = true;
					}
				}
				if (!nonClickedBallFound) {
					levelMgr.endTime = Time.time;
				}
			}
		}
	}

	/// <summary>
	/// Shared release path: marks the ball as moving, so Update starts swinging it, switches
	/// sprites and schedules setMoveSuccessful; cancelSuccessInvoke removes that schedule if a
	/// collision comes first.
	/// </summary>
	public void setBallClicked () {
		ballClicked = true;
		int successTimer = waitTimeForSuccess ();
		Singleton<GameManager>.Instance.oneBallClicked = true;

		ballImage.sprite = ballImageSmile;

		if (Singleton<GameManager>.Instance.selectedLevel <= 15) {
			ballPathImage.sprite = movingArcSprite;
		}

		Invoke ("setMoveSuccessful", successTimer);
	}

	private void setBallPathImage () {
		ballPathImage.sprite = movingArcSprite;
	}

	private void setBallSmileImage () {
		ballImage.sprite = ballImageSmile;
	}

	public void OnMouse1Down () {
		if (!ballClicked && ballImage) {
			ballImage.color = Color.gray;
		}
	}

	/// <summary>
	/// Collision visuals on a timeline from this call: the effect clone grows to 1.4 in 0.1 s, the
	/// ball image pulses between 0.1 and 0.5 s, grows to 1.4 until 0.7 s and then triggers
	/// deactivateBallObj; Explode fires at 0.8 s and the clone is destroyed at 1.5 s.
	/// </summary>
	private void instantiateCollisionEffect (GameObject explosion) {
		// Kept for Explode, which runs later through Invoke and so takes no argument.
		explosionGlobal = explosion;

		ballImage.sprite = ballImageShocked;

		if (!transform.parent.gameObject.name.Contains ("red_pend_cool")) {
			ballImgObj.transform.GetChild (0).gameObject.SetActive (false);
		}

		// Any exception in the effect setup is swallowed, so the explosion, fail sound and panel
		// shake below still happen.
		try {
			collisionClone = Instantiate (collisionEffect, ballImgObj.transform.position, ballImgObj.transform.rotation);
			// The clone is parented three levels above the ball image, outside it, so it stays
			// visible when deactivateBallObj hides the image.
			collisionClone.transform.SetParent (ballImgObj.transform.parent.parent.parent);
			collisionClone.SetActive (true);
			iTween.ScaleTo (collisionClone, iTween.Hash (
				"y", 1.4f,
				"x", 1.4f,
				"time", 0.1f
			));
			iTween.ScaleTo (ballImgObj, iTween.Hash (
				"y", 1.2f,
				"x", 1.2f,
				"time", 0.2f,
				"delay", 0.1f
			));
			iTween.ScaleFrom (ballImgObj, iTween.Hash (
				"y", 1.2f,
				"x", 1.2f,
				"delay", 0.3,
				"time", 0.2f
			));
			iTween.ScaleTo (ballImgObj, iTween.Hash (
				"y", 1.4f,
				"x", 1.4f,
				"delay", 0.5f,
				"time", 0.2f,
				"oncomplete", "deactivateBallObj",
				"oncompletetarget", gameObject
			));
			Destroy (collisionClone, 1.5f);
		} catch (Exception) {
		}

		Invoke ("Explode", 0.8f);

		playFailedsound ();
		iTween.ShakePosition (levelMgr.levelPanel, new Vector3 (-0.1f, 0, 0), 0.4f);
	}

	private void playFailedsound () {
		levelMgr.soundPlayer.playFailSound ();
	}

	/// <summary>
	/// Runs as the last ball tween's oncomplete: hides the ball image and animates the effect
	/// clone's parts by name; big rings grow to triple size and fade, small rings shrink and fade
	/// around 0.3 to 0.4 s, and stars shrink over 1 s.
	/// </summary>
	private void deactivateBallObj () {
		ballImgObj.SetActive (false);

		foreach (Transform child in collisionClone.transform) {
			iTween.ColorTo (child.gameObject, iTween.Hash (
				"a", 255,
				"time", 0.1f
			));
			if (child.gameObject.name.Contains ("big_ring")) {
				iTween.ScaleTo (child.gameObject, iTween.Hash (
					"y", 3f,
					"x", 3f,
					"time", 0.8f,
					"delay", 0.1f
				));
				iTween.ColorTo (child.gameObject, iTween.Hash (
					"a", 0f,
					"time", 0.3f,
					"delay", 0.1f
				));
			}
			if (child.gameObject.name.Contains ("small_ring")) {
				iTween.ScaleTo (child.gameObject, iTween.Hash (
					"y", 0f,
					"x", 0f,
					"time", 0.1f,
					"delay", 0.3f
				));
				iTween.ColorTo (child.gameObject, iTween.Hash (
					"a", 0f,
					"time", 0.1f,
					"delay", 0.2f + 0.2f
				));
			}
			if (child.gameObject.name.Contains ("star")) {
				iTween.ScaleTo (child.gameObject, iTween.Hash (
					"y", 0f,
					"x", 0f,
					"time", 1f,
					"delay", 0.3f
				));
			}
		}
	}

	/// <summary>
	/// Spawns the stored explosion prefab at the ball image's position flattened to z=0, then stops
	/// any tweens still running on the image.
	/// </summary>
	private void Explode () {
		GameObject ballImg = null;
		if (transform.Find ("ballImg") != null) {
			ballImg = transform.Find ("ballImg").gameObject;

			if (ballImg) {
				Vector3 pos = ballImg.transform.position;
				pos.z = 0.0f;

				// Mute is set on the source object before Instantiate, so the new copy starts with
				// the current sound setting.
				AudioSource au = explosionGlobal.GetComponent<AudioSource> ();
				if (au != null) {
					au.mute = !Singleton<GameManager>.Instance.soundEnabled;
				}
				Instantiate (explosionGlobal, pos, ballImg.transform.rotation);

				iTween.Stop (ballImg);
			}
		}
	}

	public void cancelSuccessInvoke () {
		CancelInvoke ("setMoveSuccessful");
	}

	/// <summary>
	/// Sets the moving flag directly, with no sprite change and no success timer.
	/// </summary>
	public void setBallMovement (bool value) {
		ballClicked = value;
	}

	private void deactivateCoolObj (GameObject coolObj) {
		coolObj.active = false;
	}

	/// <summary>
	/// While the two flags are equal (both false at first), a success is accepted only if no
	/// collision has happened anywhere in the game, and a failure only if the game has not
	/// succeeded; a failure cancels the pending success, stops play and shows the collision. After
	/// the ball has settled, a later failure still shows and records the collision but leaves play
	/// running.
	/// </summary>
	public void setStatus (bool success, GameObject explosionObj) {
		lock (_statusLock) {
			if (moveSuccessful == collisionOccurred) {
				if (success && !Singleton<GameManager>.Instance.collisionOccurred) {
					moveSuccessful = true;
					collisionOccurred = false;
					levelMgr.updateBallsClicked (false);
					// A ball whose parent name contains red_pend_cool vanishes on success: sprite
					// frames at 0.4 s and 0.9 s, then the parent fades out from 1.1 s over 0.3 s
					// and deactivateCoolObj switches it off.
					if (transform.parent.gameObject.name.Contains ("red_pend_cool")) {
						Invoke ("setCoolDisappear1", 0.4f);
						Invoke ("setCoolDisappear2", 0.9f);
						iTween.ColorTo (transform.parent.gameObject, iTween.Hash (
							"a", 0,
							"time", 0.3f,
							"delay", 1.1f,
							"oncomplete", "deactivateCoolObj",
							"oncompletetarget", gameObject,
							"oncompleteparams", transform.parent.gameObject
						));
						levelMgr.soundPlayer.playDisappearSound ();
						Singleton<GameManager>.Instance.lHappyMagicMonsterCount += 1;
					}
				} else {
					if (!Singleton<GameManager>.Instance.isSuccess && !success) {
						cancelSuccessInvoke ();
						ballImage.sprite = ballImageShocked;
						moveSuccessful = false;
						collisionOccurred = true;
						Singleton<GameManager>.Instance.collisionOccurred = true;
						iTween.ShakePosition (Camera.main.gameObject, new Vector3 (-1.0f * 0.4f, 0, 0), 0.4f);
						instantiateCollisionEffect (explosionObj);
						levelMgr.updateBallsClicked (true);
						Singleton<GameManager>.Instance.isPlaying = false;
					}
				}

			} else {
				if (!Singleton<GameManager>.Instance.isSuccess && !success) {
					instantiateCollisionEffect (explosionObj);
					moveSuccessful = false;
					Singleton<GameManager>.Instance.collisionOccurred = true;
					collisionOccurred = true;
					levelMgr.updateBallsClicked (true);
				}
			}
		}
		return;
	}

	private void setCoolDisappear1 () {
		ballImage.sprite = levelMgr.cloudMonsterDisappear1;
	}

	private void setCoolDisappear2 () {
		ballImage.sprite = levelMgr.cloudMonsterDisappear2;
	}

	private void setCoolDisappear3 () {
		ballImage.sprite = levelMgr.cloudMonsterDisappear3;
	}

	public void setMoveSuccessful () {
		setStatus (true, null);
	}

	/// <summary>
	/// startTime advances only while playing and released, so the swing resumes where it paused;
	/// t=(sin(startTime*speed)+1)/2 runs from 0 to 1 and back, and with speed 6 one full swing
	/// takes 2π/6 ≈ 1.05 s.
	/// </summary>
	void Update () {
		if (Singleton<GameManager>.Instance.isPlaying && ballClicked) {
			startTime += Time.deltaTime;
			transform.rotation = Quaternion.Lerp (qStart, qEnd, (Mathf.Sin (startTime * speed) + 1f) / 2f);
		}
	}

	/// <summary>
	/// Walks up the ancestors of transform and tests each parent's tag, never the starting
	/// transform itself; returns the first match, or null at the root.
	/// </summary>
	public static GameObject FindParentWithTag (string tag, Transform transform) {
		for (Transform t = transform; t.parent != null; t = t.parent) {
			if (t.parent.tag == tag) {
				return t.parent.gameObject;
			}
		}
		return null;
	}
}
