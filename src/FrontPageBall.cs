/*
 * A UI ball that dims while pressed. On its first release it plays a click sound if sound is on,
 * switches to a smiling sprite and starts swinging. Update drives the swing only after that
 * release.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrontPageBall : MonoBehaviour {
	public bool ballClicked=false;
	public float speed=0.5f;
	public float angle=30.0f;
	public float startTime=0.0f;
	Quaternion qStart;
	Quaternion qEnd; 

	private GameObject ballClickSound;
	private AudioSource ballClickAudio;
	private GameObject ballImgObj;
	private Image ballImage;
	public Sprite ballImageSmile;


	// Use this for initialization
	void Start () {
		// The swing spans -1 ± angle degrees about z, so the default 30 gives 29 to -31.
		qStart = Quaternion.AngleAxis(-1+angle,Vector3.forward);
  		qEnd = Quaternion.AngleAxis(-1-angle,Vector3.forward);

		ballImgObj=transform.Find("ballImg").gameObject;
		ballImage=ballImgObj.GetComponent<Image>();

	    // The sound prefab is loaded from Resources and parented under the ball, keeping its local
	    // transform.
	    ballClickSound=Instantiate(Resources.Load("levels/ballClickSound", typeof(GameObject))) as GameObject;
	    ballClickSound.transform.SetParent(transform, false);
	    ballClickAudio = ballClickSound.GetComponent<AudioSource>();
    	ballClickAudio.volume +=0.8f;

    	RectTransform rt=transform.gameObject.GetComponent <RectTransform>();

    	q=rt.rotation;
	}

	public Quaternion q;
	public void onMouseUp() {
		// This is one-shot: once ballClicked is set, later releases and presses change nothing.
		if (!ballClicked) {
			if(GameManager.Instance.soundEnabled) {
				ballClickAudio.Play();
			}
			ballClicked=true;
			
			ballImage.sprite=ballImageSmile;
			if (ballImage) {
				Color c = ballImage.color;
				c.r = 255;
				c.g = 255;
				c.b = 255;
				ballImage.color = c;
			}
		}
	}

	public void OnMouse1Down() {
		if (!ballClicked) {
			if (ballImage) {
				Color c = ballImage.color;
				c.r = 0.5f;
				c.g = 0.5f;
				c.b = 0.5f;
				ballImage.color = c;
			}
		}
	}

	
	// Update is called once per frame
	void Update () {
		if (ballClicked) {
			startTime += Time.deltaTime;
			// (sin+1)/2 maps to 0..1, so the period is 2π/speed seconds, about 12.6 s at 0.5.
			transform.rotation = Quaternion.Lerp(qStart,qEnd, (Mathf.Sin(startTime*speed)+1.0f)/2.0f); 

	
			RectTransform rt=transform.gameObject.GetComponent <RectTransform>();

			q=rt.rotation;
		}
		
	}
}
