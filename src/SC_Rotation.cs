/*
 * Spins its object by a fixed Euler step on every physics tick while isRotating is set, so speed
 * is in degrees per FixedUpdate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SC_Rotation : MonoBehaviour {

    public Vector3 speed = Vector3.up;
    public bool isRotating = true;

    void FixedUpdate()
    {       
            if (isRotating)
            {            
                transform.Rotate(speed);
            }
            else
            {            
                transform.Rotate(new Vector3(0, 0, 0));
            }
    }
}
