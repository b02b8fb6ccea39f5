/*
 * Shows an error message on this panel, and cleanup destroys the panel and unloads unused assets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ErrorPanelManager : MonoBehaviour {
	void TheStart (String errMsg) {
		transform.gameObject.GetComponentInChildren<Text> ().text = errMsg;
	}

	public void cleanup () {
		Destroy (gameObject);
		Resources.UnloadUnusedAssets ();
	}
}
