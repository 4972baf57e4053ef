using UnityEngine;
using GoogleMobileAds.Api;

public class CsAdmob : MonoBehaviour {	
	private BannerView bannerView;
	
	public void Show()
	{
		string adUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
		// A new banner is created on every call, at the top of the screen and sized to the device.
		// The previous one is destroyed first, so it doesn't stay on screen out of Hide's reach.
		if (bannerView != null)
		{
			bannerView.Destroy();
		}
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
		
		// bannerView was assigned just above, so this check always passes.
		if (bannerView != null)
		{
			bannerView.Show();
		}
	}
	public void Hide()
	{
		if (bannerView != null)
		{
			bannerView.Hide();
		}	
	}
}
