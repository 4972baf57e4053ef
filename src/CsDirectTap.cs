/*
 * Shows and dismisses DirectTap ads on Android only. Show starts the plugin, opens a top banner,
 * and re-applies the top position at 1, 4 and 7 seconds through UP.
 */
using UnityEngine;
using DirectTapPluginAndroid;

public class CsDirectTap : MonoBehaviour {
	public void Show() {
		if (Application.platform != RuntimePlatform.Android)	
			return;
		new Starter("YOUR_DIRECTTAP_APP_KEY").SetFullScreenOrientation(2).SetTestMode(false).Start();
		new Banner().SetBannerPosition("'top'").Show();
		Invoke("UP", 1.0f);
		Invoke("UP", 4.0f);
		Invoke("UP", 7.0f);
	}

	public void UP() {
		Banner.ChangePosition("'top'");
	}

	public void Hide() {
		if (Application.platform != RuntimePlatform.Android)
			return;
		Banner.Dismiss();
	}
}
