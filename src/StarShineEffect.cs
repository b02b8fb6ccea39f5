/*
 * Sets up looping effects on the grandparent. After 3 seconds it scales up to 1.2, and after 6
 * seconds it scales up from 1, each over 0.6 seconds. This object also keeps sliding in from an
 * offset of (-20, 20).
 */
using UnityEngine;

public class StarShineEffect : MonoBehaviour 
{
	void Start () {

		iTween.ScaleTo (gameObject.transform.parent.parent.gameObject, iTween.Hash (
			"y", 1.2f,
			"x", 1.2f,
			"time", 0.6f,
			"delay", 3f,
			"looptype", "loop"
		));
	
		iTween.ScaleFrom (gameObject.transform.parent.parent.gameObject, iTween.Hash (
			"y", 1f,
			"x", 1f,
			"time", 0.6f,
			"delay", 6f,
			"looptype", "loop"
		));

		iTween.MoveFrom (gameObject, iTween.Hash (
			"y", 20f,
			"x", -20f,
			"time", 0.6f,
			"delay", 3f,
			"looptype", "loop",
			"easetype", "linear"
		));
				
	}
}
