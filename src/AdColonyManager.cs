/*
 * Copies the inspector-set AdColony IDs into static fields, configures AdColony, and shows a video
 * for the configured zone once AdColony reports it available and ads are enabled in Options.
 * Finished videos and ads-setting changes both raise the static OnComplete event.
 */
using UnityEngine;


public class AdColonyManager : MonoBehaviour {
	
	public string kAppId		= "ADCOLONY_APP_ID";
	public string kZoneString	= "ADCOLONY_ZONE_ID";
	
	public string kAppVersion	= "1.0";
	
	private bool inited		= false;
	
	public static string  appId		 	= null;
	public static string  appVersion	= null;
	public static string  zoneString	= null;
	
	public delegate void AdsHandler();
	public static event AdsHandler OnComplete;
	

	/// <summary>
	/// The statics are filled in Awake so Start can pass them to AdColony.Configure. The two
	/// AdColony callbacks are assigned with "=", so they replace whatever handler was set before.
	/// </summary>
	private void Awake() {
		appId			= kAppId;
		appVersion		= kAppVersion;
		zoneString		= kZoneString;	
		
		Options.OnSetAdsEnabled += ChangeAds;
		AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
		AdColony.OnVideoFinished = OnVideoFinished;
		
	}
	
	private void OnDestroy() {
		Options.OnSetAdsEnabled -= ChangeAds;
	}
	
	private void Start() {
		// Runs before Configure, so OnComplete is raised once at startup whatever the ads setting
		// is.
		ChangeAds(Options.adsEnabled);
		AdColony.Configure(appVersion, appId, zoneString);
	}
	
	
	private void ChangeAds(bool _value) {
		if (_value) {
			OnVideoFinished(false);
		} else {
			OnVideoFinished(false);
		}
	}
	
	private void OnVideoFinished (bool ad_shown) { 
		 
		// The empty catch also absorbs the NullReferenceException thrown when OnComplete has no
		// subscribers.
		try {
			OnComplete();
		} catch {}
	
	}
	
	
	public void OnAdAvailabilityChange (bool availability, string zoneId) { 
		// Availability reports for other zones are ignored. StartVideoAd checks Options.adsEnabled
		// and availability again before showing.
		if (availability && zoneId == zoneString) {
			StartVideoAd();
		}
	}
	
	
	public void ConfigureZoneString() {
		
	}
	
	public static void StartVideoAd() {
		if (Options.adsEnabled && AdColony.IsVideoAvailable(zoneString)) {
			AdColony.ShowVideoAd(zoneString);
		}
		
	}
	
}
