/*
 * A component whose Start is empty, so it does nothing when it runs.
 */
using UnityEngine;

public class IAPManager : MonoBehaviour
{
	void Start()
	{
    }
}
