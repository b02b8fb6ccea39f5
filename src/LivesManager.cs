/*
 * Holds inspector-set fields for a heart sprite, two rectangles and an array of life images. Start
 * calls updateLives once, and both updateLives and Update have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LivesManager : MonoBehaviour {

	public SpriteRenderer heartHolder;
	public Rect posRect = new Rect ();
	public Rect texRect = new Rect ();
	private float texWidth;
	private float texHeight;

	private int maxLives = 10;

	public Image[] lives;

	// Use this for initialization
	void Start () {
		updateLives ();
	}


	public void updateLives () 
	{
	}

	void Update () {
		
	}
}
