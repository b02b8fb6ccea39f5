using UnityEngine;
using UnityEngine.SceneManagement;

public class SC_Billboard : MonoBehaviour {

    /// <summary>
    /// Script that allows sprites to follow the camera view. 
    /// </summary>
    Transform myTransform;
    Transform target;

    void Awake()
    {
        myTransform = transform;
        target = Camera.main.transform;
    }

    /// <summary>
    /// Runs after all Update calls, so the camera has already moved this frame.
    /// </summary>
    void LateUpdate()
    {
        myTransform.LookAt (target);
    }
}
