// Stand-ins for the AdMob ad plug-in and the analytics service: no ad ever loads here and no event leaves the
// machine; each call is logged.
using UnityEngine;

public class AdmobAd
{
	public enum AdLayout
	{
		Bottom,
	}

	static readonly AdmobAd instance = new AdmobAd();

	public static AdmobAd Instance() { return instance; }

	public void Init(string bannerUnitId, string interstitialUnitId) { Debug.Log("[Ads] Init " + bannerUnitId + " " + interstitialUnitId); }

	public void LoadInterstitialAd(bool display) { Debug.Log("[Ads] LoadInterstitialAd: no ad loads here"); }

	public void LoadBannerAd(Vector2 size, AdLayout layout) { Debug.Log("[Ads] LoadBannerAd " + layout + ": no ad loads here"); }
}

public class AdmobAdAndroid
{
	static readonly AdmobAdAndroid instance = new AdmobAdAndroid();

	public static AdmobAdAndroid Instance() { return instance; }

	public void HideBannerAd() { Debug.Log("[Ads] HideBannerAd"); }
}

public static class AdmobAdListener
{
	/// <summary>Stays false: no ad loads here.</summary>
	public static bool _advertIsReady;

	public static void DisplayAdvert() { Debug.Log("[Ads] DisplayAdvert: no ad is ready"); }
}

public class Analytics
{
	public static readonly Analytics Instance = new Analytics();

	public void AnalyticsLogEvent(string eventName) { Debug.Log("[Analytics] " + eventName); }
}
