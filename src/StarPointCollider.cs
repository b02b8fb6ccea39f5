/*
 * Controls a single star pickup. Start finds the StarManager on the parent, the BallController on
 * ballObj, and the first child as the shine, which it shows. When the Ball enters, the star pops
 * in scale, spawns starEffect, fades out, turns off its collider, and reports its name to
 * StarManager. It deactivates itself 0.7 seconds later.
 */
using UnityEngine;

public class StarPointCollider : MonoBehaviour {

    public StarManager starManager;
    public GameObject ballObj;
    public BallController ballCtrl;
    public GameObject starShine;
    public GameObject starEffect;

	// Use this for initialization
	private void Start () 
	{
		starManager = transform.parent.GetComponent<StarManager> ();
        ballCtrl = ballObj.GetComponent<BallController> ();

		// The star needs at least one child, because GetChild(0) throws when there is none.
		starShine = gameObject.transform.GetChild(0).gameObject;
		starShine.SetActive (true);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		Collider2D enteringObj = other.GetComponent<Collider2D>();

		if (enteringObj.tag == "Ball") 
		{
			instantiateCollisionEffect ();

			// The collider turns off before the report, so a second overlap can't count the same
			// star twice.
			gameObject.GetComponent<Collider2D> ().enabled = false;


			updateStars ();
        }

		// The shine tween stops for every trigger, not only for the ball.
		iTween.Stop (starShine);
	}

	void onEnable()
	{
		starManager = transform.parent.GetComponent<StarManager> ();
		ballCtrl = ballObj.GetComponent<BallController> ();
	}


	private void blinkStarShine()
	{
		if (starShine.activeSelf) {
			iTween.ColorTo (starShine, iTween.Hash (
				"a", 255,
				"time", 0.2f
			));
			iTween.ColorTo (starShine, iTween.Hash (
				"a", 0,
				"time", 0.2f,
				"delay", 0.2f
			));
		}
	}

	private void rotateStar()
	{
		if (gameObject.activeSelf) {
			iTween.RotateTo (gameObject, iTween.Hash (
				"y", 160,
				"time", 1.5f
			));
			iTween.RotateTo (gameObject, iTween.Hash (
				"y", 0,
				"time", 1.5f,
				"delay", 1.5f
			));
		}
	}


    private void updateStars()
    {
		starManager.collisionComplete(gameObject.name);

		// The 0.7-second delay matches the fade time, so the star disappears only after it has
		// faded out.
		Invoke ("deactivateObject", 0.7f);
    }

	private void deactivateObject()
	{
		gameObject.SetActive(false);
	}

	private void instantiateCollisionEffect()
	{
		iTween.Stop (gameObject);

		Vector3 pos = transform.position;
		// Setting z to 0 places the spawned effect on the 2D plane, whatever the star's depth.
		pos.z = 0;

		AudioSource source = starEffect.GetComponent<AudioSource>();

		if (source != null)
		{
			// Sets the prefab's source itself, so the instance follows the sound setting.
			source.mute = !Singleton<GameManager>.Instance.soundEnabled;
		}

		// The star grows to 1.3 over 0.1 seconds, then after 0.2 seconds shrinks back to 1 over
		// 0.5 seconds.
		iTween.ScaleTo (gameObject, iTween.Hash (
			"x", 1.3f,
			"y", 1.3f,
			"time", 0.1f
		));

		iTween.ScaleTo (gameObject, iTween.Hash (
			"x", 1f,
			"y", 1f,
			"time", 0.5f,
			"delay", 0.2f
		));

		Instantiate(starEffect, pos, transform.rotation);

		iTween.ColorTo (gameObject, iTween.Hash (
			"a", 0,
			"time", 0.7f
		));
	}
}
