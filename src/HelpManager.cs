/*
 * Shows a message. On cleanup it slides itself 600 units left over 0.4 seconds, then destroys
 * itself and unloads unused assets.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour {

    public Text msg;

    void TheStart (string errMsg) 
    {
        msg.text = errMsg;
    }

    public void cleanup()
    {
        float x = GetComponent<RectTransform>().anchoredPosition.x - 600;

        iTween.MoveTo(gameObject, iTween.Hash("x", x, "time", 0.4f));

        Invoke("completeCleanup", 0.5f);
    }

    void completeCleanup()
    {
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
    }
}
