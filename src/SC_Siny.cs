/*
 * Pulses the object's uniform scale up and down over time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SC_Siny : MonoBehaviour {

    public float rate;
    public float midScale;
    public float ratio;

    Vector3 scale;

    /// <summary>
    /// Size swings around midScale: with midScale 1 and ratio 2, the sine exponent runs from -1 to
    /// 1, giving a scale of 0.5 to 2.
    /// </summary>
    void Update()
    {
        //Determines the size of the gameObject, changing it accordingly
        float size = midScale * Mathf.Pow(ratio, Mathf.Sin(Time.time * rate));

        for (int axis = 0; axis < 3; axis++)
        {
            scale = size * Vector3.one;
            transform.localScale = scale;
        }
    }
}
