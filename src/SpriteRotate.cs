using UnityEngine;

public class SpriteRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Turns the sprite a quarter turn clockwise once, at start.
		transform.Rotate (0, 0, -90);
	}
}
