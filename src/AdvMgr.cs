using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Interstitial ads. One is loaded at init and shown on the way into play once a player has started
/// Constants.maxAttemptsBeforeAdDisplay levels since the last one; then the count starts again and
/// the next ad is loaded.
/// </summary>
public class AdvMgr : Singleton<AdvMgr> {

	private const string interstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

	private InterstitialAd interstitial;

	protected AdvMgr () {}

	public void init () {
		requestInterstitial ();
	}

	public void ShowInterstitialAd () {
		if (Singleton<GameManager>.Instance.attemptsBeforeAd < Constants.maxAttemptsBeforeAdDisplay) {
			return;
		}
		if (interstitial != null && interstitial.IsLoaded ()) {
			interstitial.Show ();
			Singleton<GameManager>.Instance.attemptsBeforeAd = 0;
			requestInterstitial ();
		}
	}

	private void requestInterstitial () {
		interstitial = new InterstitialAd (interstitialAdUnitId);
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}
}
