/*
 * Scales the sprite once so it fills the main orthographic camera's view: always full height, full
 * width in portrait, and a fixed horizontal scale of 1.5 in landscape.
 */
using UnityEngine;

public class BackgroundStretch : MonoBehaviour {

    bool resizeDone = false;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	    ResizeSpriteToScreen ();
	}
    void ResizeSpriteToScreen()
    {

        if (!resizeDone)
        {
            var sr = GetComponent<SpriteRenderer>();
            
            // Visible world width. Example: 1080x1920 with orthographic size 5 gives 1080*10/1920
            // = 5.625 units.
            var width = Screen.width * Camera.main.orthographicSize * 2.0f / (Screen.height * 1.0f);

            float viewHeight = Camera.main.orthographicSize * 2.0f / sr.GetComponent<Renderer>().bounds.size.y;
            float viewWidth = 0;
            if (Screen.height > Screen.width)
                viewWidth = width / sr.GetComponent<Renderer>().bounds.size.x;
            else
                viewWidth = 1.5f;

            transform.localScale = new Vector3(viewWidth, viewHeight, 1f);

            resizeDone = true;

        }



    }

}
