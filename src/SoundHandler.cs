/*
 * Keeps the sound and music buttons' disabled overlays in step with GameManager's soundEnabled and
 * musicEnabled flags. initializeSound finds each button's child whose name contains
 * "DisableImage", stores it, and shows it only when its flag is off. The toggle methods flip a
 * flag and update the same overlay, and the music toggle also pauses or resumes the menu music.
 * The toggles depend on Start having filled the overlay fields first.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundHandler : MonoBehaviour {


	public Sprite myImageDis;
	public Sprite myImageEn;
	public Sprite myImageDisMusic;
	public Sprite myImageEnMusic;

	public Button soundButton;
	public Button musicButton;

	public GameObject soundDisableObj; // disable
	public GameObject musicDisableObj; // disable

	// Use this for initialization
	void Start () {
		initializeSound();
	}

	public void initializeSound()
	{
		// If several children match, the last one found is kept; if none match, the field keeps
		// its inspector value.
		foreach (Transform child in soundButton.transform)
		{
			if (child.gameObject.name.Contains("DisableImage"))
			{
				soundDisableObj = child.gameObject;
			}
		}


		foreach (Transform child in musicButton.transform)
		{
			if (child.gameObject.name.Contains("DisableImage"))
			{
				musicDisableObj = child.gameObject;
			}
		}

		if (Singleton<GameManager>.Instance.soundEnabled)
			soundDisableObj.SetActive(false);
		else
			soundDisableObj.SetActive(true);


		if (Singleton<GameManager>.Instance.musicEnabled)
			musicDisableObj.SetActive(false);
		else
			musicDisableObj.SetActive(true);

	}

	public void toggleSound()
	{
		Singleton<GameManager>.Instance.playButtonClick();
		// The flag is flipped before the overlay is set, so the overlay shows the new state.
		Singleton<GameManager>.Instance.soundEnabled = !Singleton<GameManager>.Instance.soundEnabled;

		if (Singleton<GameManager>.Instance.soundEnabled)
			soundDisableObj.SetActive(false);
		else
			soundDisableObj.SetActive(true);
	}

	public void toggleMusic()
	{
		Singleton<GameManager>.Instance.playButtonClick();
		Singleton<GameManager>.Instance.musicEnabled = !Singleton<GameManager>.Instance.musicEnabled;

		// The overlay and the menu music always change together, so what the player sees matches
		// what they hear.
		if (Singleton<GameManager>.Instance.musicEnabled)
		{
			musicDisableObj.SetActive(false);
			Singleton<GameManager>.Instance.resumeMenuBackMusic();
		}
		else
		{
			musicDisableObj.SetActive(true);
			Singleton<GameManager>.Instance.pauseMenuBackMusic();
		}
	}
}
