using UnityEngine;
using GoogleMobileAds.Api;

public class CsAdmobInst : MonoBehaviour {
	private InterstitialAd interstitial;

	public void Show () {
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
		// The previous interstitial is destroyed before a new one takes its place.
		if (interstitial != null)
		{
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd(adUnitId);
		AdRequest request = new AdRequest.Builder().Build();
		
		// LoadAd runs asynchronously, so the ad is shown when it reports that it has loaded.
		interstitial.OnAdLoaded += (sender, args) => ((InterstitialAd)sender).Show();
		interstitial.LoadAd(request);
	}
}
