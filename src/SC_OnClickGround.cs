using UnityEngine;
using UnityEngine.SceneManagement;

public class SC_OnClickGround : MonoBehaviour {

    [Header("Prefabs")]
    public GameObject callbackReceiver;

    [Header("Config")]
    public string callbackName;

    MeshCollider groundCollider;

    /// <summary>
    /// Script that sends a message to the assigned callback receiver when the ground is clicked.
    /// </summary>
    void Awake()
    {
        // Requires an object tagged Ground with a MeshCollider to exist when this Awakes.
        groundCollider = GameObject.FindWithTag("Ground").GetComponent<MeshCollider>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit = new RaycastHit();
            // Tests only the ground collider, so other colliders in front don't block the click;
            // hits beyond 9999 units are missed.
            if (groundCollider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 9999))
            {
                //send the position of the clicked point to the callback receiver
                SendMessage(hit);
            }
        }
    }

    /// <summary>
    /// The receiver's method named callbackName gets the RaycastHit.
    /// </summary>
    void SendMessage(RaycastHit target)
    {
        //send a message to the callback receiver with the name of the method and target position 
        callbackReceiver.SendMessage(callbackName, target);
    }

}
