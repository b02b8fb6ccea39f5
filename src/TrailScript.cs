/*
 * Sets the sorting of the trail renderer on this object and fades the object out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TrailScript : MonoBehaviour {

	public TrailRenderer trail;
	public GameObject ballObj;

	// Use this for initialization
	void Start () {
		trail = this.gameObject.GetComponent<TrailRenderer> ();
		// iTween fades this object to alpha 0 over 0.3 seconds.
		iTween.FadeTo (this.gameObject, iTween.Hash ("alpha", 0, "time", 0.3));
		Debug.Log ("Trail sorting order = " + trail.sortingOrder);
		SpriteRenderer ballObjRenderer = ballObj.GetComponent<SpriteRenderer> ();
		Debug.Log ("ballObj sorting order = " + ballObjRenderer.sortingOrder);

		//set trail to Background layer, sorting order=2000
		trail.sortingLayerName = "Background";
		// Update sets the order to 2 on every frame, so 2000 holds only until the first Update.
		trail.sortingOrder = 2000;
	}

	void Update() {
		trail = this.gameObject.GetComponent<TrailRenderer>();
		trail.sortingLayerName = "Background";
		trail.sortingOrder = 2;
	}
}
