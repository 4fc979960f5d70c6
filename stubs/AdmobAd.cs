// Stand-in for the AdMob ad plug-in (no ad service here): showing a loaded interstitial prints a line and uses it up.
using System;

public class AdmobAd {
	static AdmobAd ad = new AdmobAd ();
	bool loaded;

	public static AdmobAd Instance () => ad;

	public void LoadInterstitialAd (bool request) => loaded = true;

	public void ShowInterstitialAd () {
		if (loaded)
			Console.WriteLine ("ad: interstitial shown");
		loaded = false;
	}
}
