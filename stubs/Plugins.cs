// Stand-ins for the game's outside services, which can't be had here: the GoogleMobileAds and
// DirectTap ad plug-ins and the CBUIManager ad manager (each prints a line for what it shows or
// hides), the SPShareUtility share plug-in (prints what it would share), Unity's GrayscaleEffect and
// MotionBlur image effects (empty components) and the Everyplay recording service (its own state).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdSize { SmartBanner }
	public enum AdPosition { Top }

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		public BannerView(string adUnitId, AdSize size, AdPosition position) { }
		public void LoadAd(AdRequest request) { }
		public void Show() { Console.WriteLine("ad: admob banner shown"); }
		public void Hide() { Console.WriteLine("ad: admob banner hidden"); }
		public void Destroy() { Console.WriteLine("ad: admob banner destroyed"); }
	}

	/// <summary>Loads at once here: LoadAd reports the load before it returns.</summary>
	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { OnAdLoaded?.Invoke(this, EventArgs.Empty); }
		public void Show() { Console.WriteLine("ad: admob interstitial shown"); }
		public void Destroy() { }
	}
}

namespace DirectTapPluginAndroid
{
	public class Starter
	{
		public Starter(string appKey) { }
		public Starter SetFullScreenOrientation(int orientation) { return this; }
		public Starter SetTestMode(bool testMode) { return this; }
		public void Start() { }
	}

	public class Banner
	{
		public Banner SetBannerPosition(string position) { return this; }
		public void Show() { Console.WriteLine("ad: directtap banner shown"); }
		public static void ChangePosition(string position) { }
		public static void Dismiss() { Console.WriteLine("ad: directtap banner hidden"); }
	}

	public class LargeBanner
	{
		public LargeBanner SetBannerPosition(string position) { return this; }
		public void Show() { Console.WriteLine("ad: directtap large banner shown"); }
		public static void Dismiss() { Console.WriteLine("ad: directtap large banner hidden"); }
	}

	public class FullScreen
	{
		public FullScreen SetUseListener(bool useListener) { return this; }
		public FullScreen SetNoWait(bool noWait) { return this; }
		public void Show() { Console.WriteLine("ad: directtap full screen shown"); }
		public static void Dismiss() { Console.WriteLine("ad: directtap full screen hidden"); }
	}
}

public class CBUIManager : MonoBehaviour
{
	public void Show() { Console.WriteLine("ad: CBUIManager shown"); }
}

public static class SPShareUtility
{
	public static void ShareMedia(string text, string hashtag, Texture2D picture)
	{
		Console.WriteLine("share " + text + " " + hashtag + " " + picture.width + "x" + picture.height);
	}
}

public class GrayscaleEffect : MonoBehaviour { }

public class MotionBlur : MonoBehaviour { }

/// <summary>Nothing here records the screen: the state is only what StartRecording and StopRecording set.</summary>
public static class Everyplay
{
	static bool _recording;
	public static bool IsRecording() { return _recording; }
	public static void StartRecording() { _recording = true; }
	public static void StopRecording() { _recording = false; }
}
