/*
 * Passes trigger press and release on to the BallController on the parent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TriggerManager : MonoBehaviour {

	private BallController ballController;

	public void Start(){
		// Needs a BallController on the parent; without one, the later calls fail on null.
		ballController = this.transform.parent.GetComponent<BallController> ();
	}

	public void onTriggerDown() {
		ballController.OnMouse1Down ();
	}

	public void onTriggerUp() {
		ballController.onMouseUp ();
	}

	public void onTriggerEnter() {
	}

	public void onTriggerExit() {
	}
}
