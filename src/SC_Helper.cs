using UnityEngine;
using UnityEngine.SceneManagement;

public class SC_Helper : MonoBehaviour {

    /// <summary>
    /// Finds the target through the parent elements.
    /// </summary>
    /// <returns>The parent with tag.</returns>
    /// <param name="childObject">Child object.</param>
    /// <param name="tag">Tag.</param>
    public static GameObject FindParentWithTag(GameObject childObject, string tag)
	{
	
	Transform t = childObject.transform;
	while (t.parent != null)
		{
		if(t.parent.tag == tag)
			{
			return t.parent.gameObject;
			}
		t = t.parent.transform;
		}
	return null; // Could not find a parent with given tag.
	}

    /// <summary>
    /// Finds the target through the children.
    /// </summary>
    /// <returns>The child with tag.</returns>
    /// <param name="currentObject">Current object.</param>
    /// <param name="tag">Tag.</param>
    public static GameObject FindChildWithTag(GameObject currentObject, string tag)
    {

        foreach (Transform child in currentObject.transform)
        {
            if (child.tag == tag)
            {
                return child.gameObject;
            }
        }
        return null; // Could not find a child with given tag.
    }
}
