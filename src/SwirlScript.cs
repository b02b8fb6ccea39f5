using UnityEngine;
using UnityEngine.SceneManagement;

public class SwirlScript : MonoBehaviour {

    public GameObject playButton;
    float circleSpeed = 1f;
    float forwardSpeed = -1f;
    float circleSize = 1f;
    float circleGrowSpeed = 0.1f;

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        // Orbits the world origin about the Z axis at 20 degrees per second.
        this.transform.RotateAround(Vector3.zero, new Vector3(0, 0, 1), 20 * Time.deltaTime);
    }
}
