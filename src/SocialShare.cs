/*
 * Handles the share and rate buttons. shareMsg builds a text naming the highest level reached,
 * taken from GameManager, and passes it to shareMsgInAndroid. shareMsgInAndroid builds an Android
 * send intent through Unity's Java bridge and starts it from the activity hosting the player. The
 * rate handlers play the button click and hand the rest to GameManager.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Runtime.InteropServices;

public class SocialShare : MonoBehaviour {

	[DllImport ("__Internal")]
	private static extern void _TAG_ShareTextWithImage(string iosPath, string message);

	[DllImport ("__Internal")]
	private static extern void _TAG_ShareSimpleText(string message);

	void Start()
	{
		int sLevel = Singleton<GameManager>.Instance.selectedLevel;
	}

	/// <summary>
	/// The click sound plays before the message is built; the level number is read from
	/// maxLevelAchieved at the moment of the tap.
	/// </summary>
	public void shareMsg()
	{
		Singleton<GameManager>.Instance.playButtonClick();

		string shareMsgText = "Hey, have you tried this new game SylaLin? It is available at https://itunes.apple.com/us/app/sylalin/idYOUR_APP_ID. " +
							  "I just completed level "  + Singleton<GameManager>.Instance.maxLevelAchieved + ". Can you beat that?";

		shareMsgText = "Hey, have you tried this new game SylaLin? It is available at https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID. " +
					   "I just completed level " + Singleton<GameManager>.Instance.maxLevelAchieved + ". Can you beat that?";

		shareMsgInAndroid (shareMsgText);
	}

	public void shareMsgInAndroid(string shareMsg)
	{
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		// In Java, setAction, setType and putExtra return the same Intent, so each call asks for
		// an AndroidJavaObject result that is then dropped.
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		// The plain-text type lets the system share sheet offer apps that accept text.
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SylaLin - a new very addictive game!");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "SylaLin - a new very addictive game!");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMsg);

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		// UnityPlayer.currentActivity is the Activity running the game, so the share sheet opens
		// over it.
		unity.GetStatic<AndroidJavaObject>("currentActivity").Call ("startActivity", intentObject);
	}

	public void rateRTBPrompt()
	{
		Singleton<GameManager>.Instance.playButtonClick();
		Singleton<GameManager>.Instance.rateRTBPrompt();
	}

	public void rateApp()
	{
		Singleton<GameManager>.Instance.playButtonClick();
		Singleton<GameManager>.Instance.didSignificantEventForRate();
	}
}
