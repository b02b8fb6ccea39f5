/*
 * Shows an arrow now and then, swinging along the same sine path as the ball before it is
 * released. The arrow shows only while its swing moves toward qEnd within about 60° of upright,
 * and only on every showCount-th such pass; otherwise its image is faded out. Each frame that the
 * linked BallController reports a click, the arrow is faded out.
 */
using UnityEngine;
using UnityEngine.UI;

public class DirectionHighlight : MonoBehaviour {
	public float angle = 90f;
	public float speed = 6f;
	public float startTime;
	public Rigidbody rb;
	public bool invisible = true;
	private LevelManager levelParent;
	private LevelManager levelMgr;
	private Quaternion qStart;
	private Quaternion qEnd;

	private GameObject ballImgObj;
	public BallController ballCtrl;

	public GameObject ballPath;
	private Image ballPathImage;

	private RectTransform rt;
	Quaternion q;
	Quaternion q1;

	public float lastZ;
	int count;

	/// <summary>
	/// With 8, the arrow first shows on the 8th pass; after each shown pass the count drops to 1,
	/// so the next showing comes 7 passes later.
	/// </summary>
	public int showCount = 8;
	public int showCountTmp = 0;

	public bool showing = false;

	bool arrowsReset = false;

	void Start () {
		qStart = Quaternion.AngleAxis (-1 + angle, Vector3.forward);
		qEnd = Quaternion.AngleAxis (-1 - angle, Vector3.forward);

		rt = this.gameObject.GetComponent<RectTransform> ();
		q = rt.rotation;

		ballImgObj = transform.GetChild (0).gameObject;

		foreach (Transform child in this.transform.parent) {
			if (child.name.Contains ("BallObject")) {
				ballCtrl = child.GetComponent<BallController> ();
			}
		}
	}

	void Update () {
		if (Singleton<GameManager>.Instance.isPlaying && !ballCtrl.ballClicked) {
			startTime += Time.deltaTime;

			lastZ = q1.z;
			q1 = Quaternion.Lerp (qStart, qEnd, (Mathf.Sin (startTime * speed) + 1f) / 2f);

			// For a rotation about the forward axis, z is sin(half angle), so |z| < 0.5 means
			// within 60° of upright, and a falling z means turning toward qEnd.
			if (q1.z < lastZ && (q1.z < 0.5 && q1.z > -0.5)) {
				if (!showing) {
					showCountTmp += 1;
				}
				showing = true;
				count++;
				if (showCountTmp >= showCount) {
					transform.rotation = q1;
					if (invisible) {
						iTween.ColorTo (ballImgObj, iTween.Hash (
							"a", 255,
							"time", 0.01f
						));
						invisible = false;
					}
				} else {
					if (!invisible) {
						iTween.ColorTo (ballImgObj, iTween.Hash (
							"a", 0,
							"time", 0.01f
						));
						invisible = true;
					}
				}
			} else {
				if (showCountTmp >= showCount) {
					showCountTmp = 1;
				}
				if (!invisible) {
					iTween.ColorTo (ballImgObj, iTween.Hash (
						"a", 0,
						"time", 0.01f
					));
					invisible = true;
					count = 0;
				}
				showing = false;
			}
		}

		if (ballCtrl.ballClicked && !arrowsReset) {
			iTween.ColorTo (ballImgObj, iTween.Hash (
				"a", 0,
				"time", 0.01f
			));
			invisible = true;
		}
	}
}
