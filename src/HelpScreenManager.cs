/*
 * Start slides the help screen in from x = -600, raises the panel and help screen to the top and
 * hides the play panel's bottom bar. panelTouched slides the screen back out, restores the panel
 * canvas's sorting override, sends the panel to the back and tells PlayPanelManager that help
 * closed.
 */
using UnityEngine;

public class HelpScreenManager : MonoBehaviour {

    public GameObject       helpScreen;
    private PlayPanelManager ppmScript;
    public GameObject       panel;

    void Start()
    {
        iTween.MoveFrom(helpScreen, iTween.Hash("x", -600, "time", 0.6f, "easetype", "spring"));

        Transform helpPanelTempTransform = panel.transform.GetChild(0);
        if (helpPanelTempTransform != null)
        {
            helpPanelTempTransform.GetComponent<Canvas>().overrideSorting = false;
        }

        panel.transform.SetAsLastSibling();
        // Set last so the help screen draws above the panel.
        helpScreen.transform.SetAsLastSibling();


        ppmScript = transform.parent.gameObject.GetComponentInChildren<PlayPanelManager>();
        ppmScript.hideBottomPanel();
    }

    public void panelTouched()
    {
        iTween.MoveTo(helpScreen, iTween.Hash("x", -600, "time", 0.3f, "easetype", "spring"));
        Transform helpPanelTempTransform = panel.transform.GetChild(0);
        if (helpPanelTempTransform != null)
        {
            helpPanelTempTransform.GetComponent<Canvas>().overrideSorting = true;
        }

        panel.transform.SetAsFirstSibling();

        ppmScript.setHelpScreenClosed();
    }
}
