using UnityEngine;
using GoogleMobileAds.Api;

public class CsAdmobInst : MonoBehaviour {

	public void Show () {
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
		InterstitialAd interstitial = new InterstitialAd(adUnitId);
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
		
		// LoadAd runs asynchronously, so the ad is shown only if it happens to be loaded already.
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
		}
	}
}
