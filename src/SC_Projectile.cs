using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;

public class SC_Projectile : MonoBehaviour {

    [Header("Config")]
    public bool isMoving;

    [HideInInspector] 
    public Transform target;

    public float moveSpeed = 5f;

    /// <summary>
    /// Script Projectile that cause the fireBall to fire from staff and roll in the direction the staff faces.
    /// </summary>
    void Update()
    {

        //while isMoving is true, move the projectile forward
        if (isMoving)
        {
            // Scaled by deltaTime, so speed is moveSpeed units per second along the current
            // facing.
            transform.position += transform.forward * moveSpeed * Time.deltaTime;
        }    
    }

    /// <summary>
    /// Sets the was fired spell and initializes targeting position.
    /// </summary>
    /// <param name="target">Target.</param>
    public void FireProjectile(Transform target)
    {
        // Movement follows transform.forward, not target; target is only stored here.
        this.target = target;
        isMoving = true;
    }
}
