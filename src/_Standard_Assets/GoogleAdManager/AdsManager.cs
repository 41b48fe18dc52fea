/*
 * Keeps one instance in the static field, sets up the Google Mobile Ads SDK and the rewarded-video
 * handlers in Awake, and loads banner, interstitial and rewarded-video ads on request.
 * Interstitial and rewarded ads are shown as soon as they finish loading. The rewarded-video
 * handlers mute audio while the ad is open, then either pass a reward to the energy controller or
 * tell it the reward was canceled. The controllers fetched from GameManager in Start must
 * therefore be set before those events fire.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

using UnityEngine.UI;

public class AdsManager : MonoBehaviour {

	public static AdsManager instance = null;

	private bool displayAds = true;

	private bool useTestAds = false;

	private bool adrewarded = false;
	private BannerView bannerView;

	private RewardBasedVideoAd rewardBasedVideoAd;
	private InterstitialAd interstitialAd;

	private EnergyController energyController;
	private AudioController audioController;
	private SettingsManager settingsManager;

	/// <summary>
	/// A later copy destroys itself and returns before InitializeAds, so a second copy never
	/// re-initializes the SDK or adds the handlers again.
	/// </summary>
	void Awake () { 
		if (instance == null) {
			instance = this; 
		} else if (instance != this) {
			Destroy(gameObject); 
			return;
		}

		InitializeAds ();
	}

	public void InitializeAds(){
		if (displayAds) {
			MobileAds.Initialize (GetAppId ());

			// RewardBasedVideoAd.Instance is a shared SDK object, so the handlers added here serve
			// every later RequestRewardsAd.
			rewardBasedVideoAd = RewardBasedVideoAd.Instance;
			rewardBasedVideoAd.OnAdClosed += HandleOnRewardAdClosed;
			rewardBasedVideoAd.OnAdFailedToLoad += HandleOnRewardAdFailedToLoad;
			rewardBasedVideoAd.OnAdLeavingApplication += HandleOnRewardAdLeavingApplication;
			rewardBasedVideoAd.OnAdLoaded += HandleOnRewardAdLoaded;
			rewardBasedVideoAd.OnAdOpening += HandleOnRewardAdOpening;
			rewardBasedVideoAd.OnAdRewarded += HandleOnAdReward;
			rewardBasedVideoAd.OnAdStarted += HandleOnRewardAdStarted;
		}
	}

	// Use this for initialization
	public void Start () {
		energyController = GameManager.instance.energyController;
		audioController = GameManager.instance.audioController;
		settingsManager = GameManager.instance.settingsManager;
	}

	public bool DisplayAds(){
		return displayAds;
	}

	public void RequestBannerAd(GameObject adContainern){
		RequestBannerAd (adContainern, false);
	}

	/// <summary>
	/// The banner is sized in whole pixels from the container's rect, with fractions truncated. It
	/// is docked at the bottom for mainMenuAd and at the top otherwise, and the container is
	/// activated first.
	/// </summary>
	public void RequestBannerAd(GameObject adContainer, bool mainMenuAd){
		if (displayAds) {
			adContainer.SetActive(true);
			Rect adSize = adContainer.GetComponent<RectTransform>().rect;
			AdSize size = new AdSize((int)adSize.width, (int)adSize.height);

			if (mainMenuAd) {
				RectTransform reat = adContainer.GetComponent<RectTransform>();
				Vector3 locToScreenPoint = Camera.main.WorldToScreenPoint(reat.position);

				bannerView = new BannerView (GetBannerAdUnitId (), size, AdPosition.Bottom);
			} else {
				bannerView = new BannerView (GetBannerAdUnitId (), size, AdPosition.Top);
			}
			bannerView.LoadAd (CreateAdRequest ());
		}
	}

	public void RequestInterstitionalAd(){
		if (displayAds) {
			// A new InterstitialAd is built per request, and its loaded event calls
			// ShowInterstitionalAd, so requesting one also shows it once it is ready.
			interstitialAd = new InterstitialAd (GetInterstitialAdUnitId ());
			interstitialAd.OnAdLoaded += HandleOnInterstitialAdLoaded;
			interstitialAd.LoadAd (CreateAdRequest ());
		}
	}

	public void ShowInterstitionalAd(){
		if (interstitialAd != null && interstitialAd.IsLoaded ()) {
			interstitialAd.Show ();
		} else {
			Debug.Log("Add has not loaded");
		}
	}

	public void RequestRewardsAd(){
		if (displayAds) {
			// Reset before each load so HandleOnRewardAdClosed can tell whether this ad granted a
			// reward.
			adrewarded = false;
			rewardBasedVideoAd.LoadAd (CreateAdRequest (), GetRewardsAdUnitId ());
		}
	}

	public void ShowRewardsAd(){
		if (rewardBasedVideoAd != null && rewardBasedVideoAd.IsLoaded()) {
			rewardBasedVideoAd.Show();
		} else {
			Debug.Log("Add has not loaded");
		}
	}

	public void HideBanner(){
		if (displayAds && bannerView != null) {
			bannerView.Hide ();
			bannerView.Destroy ();
		}
	}

	public void DisableAds(){
		// HideBanner runs before displayAds is cleared because it does nothing once displayAds is
		// false.
		HideBanner ();

		displayAds = false;
		if (rewardBasedVideoAd != null) {
			rewardBasedVideoAd = null;
		}
	
		if (interstitialAd != null) {
			interstitialAd = null;
		}
		
		if (bannerView != null) {
			bannerView = null;
		}
	}

	//The AdRequest class is used to load ads.
	public AdRequest CreateAdRequest(){
		AdRequest request;
		if (useTestAds) {
			request = new AdRequest.Builder ().AddTestDevice ("-----").Build ();
		} else {
			//the live ad request
			request = new AdRequest.Builder ().Build();
		}

		return request;
	}

	private string GetBannerAdUnitId(){
		string adUnitId  = "unexpected_platform";
		if (useTestAds) {
			adUnitId = "unused";	
		} else {
			adUnitId = "unused";
		}

		return adUnitId;
	}

	private string GetInterstitialAdUnitId(){
		string adUnitId  = "unexpected_platform";
		if (useTestAds) {
			adUnitId = "unused";	
		} else {
			adUnitId = "unused";
		}
		
		return adUnitId;
	}

	private string GetRewardsAdUnitId(){
		string adUnitId  = "unexpected_platform";
		if (useTestAds) {
			adUnitId = "unused";	
		} else {
			adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
		}
		
		return adUnitId;
	}

	private string GetAppId(){
		string adUnitId  = "unexpected_platform";
		if (useTestAds) {
			adUnitId = "unused";	
		} else {
			adUnitId = "YOUR_ADMOB_APP_ID";
		}
		
		return adUnitId;
	}



	public void HandleOnInterstitialAdLoaded(object sender, EventArgs args){
		ShowInterstitionalAd ();
	}

	public void HandleOnRewardAdLoaded(object sender, EventArgs args)
	{
		ShowRewardsAd();
	}
	
	public void HandleOnRewardAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		// A failed load reports a cancel and puts the volume back to full, the same end state as
		// closing without a reward.
		energyController.CanceledReward ("Could Not Load Ad");
		
		AudioListener.volume = 1;
	}
	
	public void HandleOnRewardAdOpening(object sender, EventArgs args)
	{
		AudioListener.volume = 0;
	}
	
	public void HandleOnRewardAdStarted(object sender, EventArgs args)
	{
	}
	
	public void HandleOnRewardAdClosed(object sender, EventArgs args)
	{
		AudioListener.volume = 1;

		// adrewarded is set by HandleOnAdReward, so closing without it reports a cancel to the
		// energy controller.
		if (!adrewarded) {
			energyController.CanceledReward("Canceled Reward");
		}
	}
	
	public void HandleOnAdReward(object sender, Reward args)
	{
		adrewarded = true;
		
		string type = args.Type;
		double amount = args.Amount;
		// Only a reward of type BonusSpins is passed on, and its double amount is truncated to
		// int, so 2.9 gives 2.
		if (type.Equals ("BonusSpins")) {
			energyController.RequestBonusEnergy((int)amount);
		}
	}

	public void HandleOnRewardAdLeavingApplication(object sender, EventArgs args)
	{
	}
}
