/*
 * When any 2D trigger enters, iTween animations on this object are stopped and the stop is logged;
 * a Ball entering stops them again.
 */
using UnityEngine;

public class SpikyCollide : MonoBehaviour {

	public GameObject explosion;
	public ParticleSystem[] effects;

	private void instantiateCollisionEffect()
	{
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		Collider2D enteringObj = other.GetComponent<Collider2D>();

		iTween.Stop (gameObject);
		Debug.Log ("iTween Stop called");

		if (enteringObj.tag == "Ball")
		{
			iTween.Stop (gameObject);
		}
	}
}
