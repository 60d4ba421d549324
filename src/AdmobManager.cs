/*
 * Manages AdMob interstitials through the SA_Singleton AndroidAdMobController. Start initialises
 * the controller with the unit ID, listens for the loaded, opened and closed events, and requests
 * the first ad. Reaching the Finish game state shows the interstitial. All three static calls
 * first check Options.adsEnabled, so with ads off nothing is loaded or shown.
 */
using UnityEngine;

public class AdmobManager : MonoBehaviour {
	
	public string InterstisialID = "ADMOB_INTERSTITIAL_UNIT_ID";
	
	/// <summary>
	/// Becomes true when an ad finishes loading and false when one opens. Nothing in this class
	/// reads it before showing.
	/// </summary>
	public static bool IsInterstisialsAdReady = false;
	
	
	private void Awake() {
		// Subscribed in Awake and removed in OnDestroy, so a destroyed manager no longer reacts to
		// game-state changes.
		Game.OnChangeGameState += ShowAds;
	}
	
	private void OnDestroy() {
		Game.OnChangeGameState -= ShowAds;
	}
	
	// Use this for initialization
	void Start () {
		SA_Singleton<AndroidAdMobController>.instance.Init(InterstisialID);
		SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(InterstisialID);
		
		
		// Initialization of the Interstitial network:
		SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded);
		SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_opened", OnInterstisialsOpen);
		// Closing an interstitial requests the next one, so a fresh ad is loading before the
		// following Finish state.
		SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_closed", LoadInterstitialAd);
		
		
		LoadInterstitialAd();
	}
	
	
	private void OnInterstisialsLoaded() {
		IsInterstisialsAdReady = true;
	}
	
	private void OnInterstisialsOpen() {
		IsInterstisialsAdReady = false;
	}
	
	
	private void ShowAds(Game.GameState state) {
		if (state == Game.GameState.Finish) {
			ShowInterstitialAd();
		}
	}
	

	public static void StartInterstitialAd() {
		if (Options.adsEnabled) {
			SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();
		}

	}
	
	public static void LoadInterstitialAd() {
		if (Options.adsEnabled) {
			SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
		}
	}
		
	public static void ShowInterstitialAd() {
		if (Options.adsEnabled) {
			SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
		}
	}

}
