// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds, .Api, .Common), written from the
// game's calls: an interstitial loads at once, and Show records in the log that an ad was shown.
// No ad service is reached.
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request) => loaded = true;

		public bool IsLoaded() => loaded;

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Debug.Log("Ads: interstitial " + adUnitId + " shown");
		}
	}
}

namespace GoogleMobileAds.Common
{
	// Named by a using directive only; nothing in it is called.
	internal static class NamespaceAnchor { }
}
