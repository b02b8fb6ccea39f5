/*
 * Runs the three star pickups of a level. On levels above 2, Start finds the children named
 * StarPoint1 to StarPoint3, shows only the first, caches their StarPointCollider components, and
 * finds LevelManager two parents up and PlayPanelManager among the parent's children.
 * StarPointCollider calls collisionComplete with its object name. That call marks the star on the
 * play panel, turns off its collider, shows the next star unless the ball was already clicked, and
 * counts the pickup.
 */
using UnityEngine;

public class StarManager : MonoBehaviour {

    public GameObject starpoint1;
    public StarPointCollider starpoint1Collider;
    public GameObject starpoint2;
    public StarPointCollider starpoint2Collider;
    public GameObject starpoint3;
    public StarPointCollider starpoint3Collider;

    public LevelManager levelManager;
	public PlayPanelManager playManager;

	// Use this for initialization
	void Start () 
    {
		// On level 2 and below, setup is skipped and the fields keep their inspector values.
		if (Singleton<GameManager>.Instance.selectedLevel > 2)
		{
			foreach (Transform child in transform)
			{
				if (child.gameObject.name.Contains("StarPoint1"))
				{
					starpoint1 = child.gameObject;
				}
				if (child.gameObject.name.Contains("StarPoint2"))
				{
					starpoint2 = child.gameObject;
				}
				if (child.gameObject.name.Contains("StarPoint3"))
				{
					starpoint3 = child.gameObject;
				}
			}

			levelManager = transform.parent.parent.GetComponent<LevelManager>();

			starpoint1.SetActive(true);
			starpoint1Collider = starpoint1.GetComponent<StarPointCollider>();

			starpoint2.SetActive(false);
			starpoint2Collider = starpoint2.GetComponent<StarPointCollider>();

			starpoint3.SetActive(false);
			starpoint3Collider = starpoint3.GetComponent<StarPointCollider>();


			playManager = transform.parent.gameObject.GetComponentInChildren<PlayPanelManager>();
		}
	}

	/// <summary>
	/// The names map to panel indexes 0 to 2. For example, when the ball takes StarPoint2,
	/// markStar(1) runs, its collider turns off, and StarPoint3 appears if ballClicked is still
	/// false.
	/// </summary>
	public void collisionComplete(string name)
	{
		switch (name)
		{
			case "StarPoint1":

				playManager.markStar (0);
					
				starpoint1.GetComponent<Collider2D>().enabled = false;

				// The check uses the ball reference held by the next star's collider.
				if (!starpoint2Collider.ballObj.GetComponent<BallController> ().ballClicked)
					starpoint2.SetActive (true);
				break;

			case "StarPoint2":

				playManager.markStar (1);	

				starpoint2.GetComponent<Collider2D>().enabled = false;

                if (!starpoint3Collider.ballObj.GetComponent<BallController> ().ballClicked)
                    starpoint3.SetActive (true);
                break;

            case "StarPoint3":

				starpoint3.GetComponent<Collider2D>().enabled = false;

				playManager.markStar (2);	
                break;
       }
        // This runs for every name, including one that matches no case.
        levelManager.incrementStarsTaken();
    }
}
