/*
 * Loads and shows rewarded videos and interstitials through Google Mobile Ads, reachable through
 * the static Instance. Start requests both ad kinds. A closed rewarded video triggers a reload,
 * and a granted reward raises OnRewardedSuccess for subscribers.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class GoogleAds : MonoBehaviour
{

	public static GoogleAds Instance;

	/// <summary>
	/// Starts with an empty handler so Invoke works when nothing has subscribed.
	/// </summary>
	public event VoidEventHandler OnRewardedSuccess = delegate {};

	public RewardBasedVideoAd rewardBasedVideo;
	public InterstitialAd interstitial;
	/// <summary>
	/// Counts ShowInterstitial calls; only every fourth call can show an ad.
	/// </summary>
	public int adsCounter;

	private void Start ()
	{
		Instance = this;
		RequestRewarded ();
		RequestInterstitial ();
	}

	public void ShowRewarded ()
	{
		if (rewardBasedVideo.IsLoaded()) {
			rewardBasedVideo.Show();
		}
	}

	public void ShowInterstitial ()
	{
		adsCounter++;
		// Replaces a missing or unloaded interstitial before the show check below.
		if (interstitial == null || !interstitial.IsLoaded()) {
			RequestInterstitial ();
		}
		// Calls 1 to 3 show nothing; call 4 shows the ad only if it has finished loading.
		if (adsCounter % 4 == 0 && interstitial.IsLoaded()) {
			interstitial.Show ();
		}
	}

	public void HandleRewardBasedVideoRewarded (object sender, Reward args)
	{
		OnRewardedSuccess.Invoke();
	}

	void RequestRewarded ()
	{
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		// Reloading on close keeps a video ready for the next ShowRewarded.
		rewardBasedVideo.OnAdClosed += this.HandleOnAdClosed;
		LoadRewarded ();
	}

	public void HandleOnAdClosed (object sender, System.EventArgs args)
	{
		LoadRewarded ();
	}
	
	public void LoadRewarded ()
	{
		string adUnitId = "REWARDED_AD_UNIT_ID";
		// Devices listed as test devices receive test ads instead of live ones.
		AdRequest request = new AdRequest.Builder ()

			.AddTestDevice("SIMULATOR")
			.AddTestDevice("TEST_DEVICE_ID_1")
			.AddTestDevice("TEST_DEVICE_ID_2")
			.AddTestDevice("TEST_DEVICE_ID_3")
			.AddTestDevice("TEST_DEVICE_ID_4")
			.AddTestDevice("TEST_DEVICE_ID_5")
			.AddTestDevice("TEST_DEVICE_ID_6")
			
			.Build ();
		
		rewardBasedVideo.LoadAd (request, adUnitId);
	}

	void RequestInterstitial ()
	{
		string adUnitId = "INTERSTITIAL_AD_UNIT_ID";
		// The previous interstitial is destroyed before a new one replaces it.
		if (interstitial != null) {
			interstitial.Destroy ();
		}
		interstitial = new InterstitialAd (adUnitId);
		AdRequest request = new AdRequest.Builder ()
			
			.AddTestDevice("SIMULATOR")
			.AddTestDevice("TEST_DEVICE_ID_1")
			.AddTestDevice("TEST_DEVICE_ID_2")
			.AddTestDevice("TEST_DEVICE_ID_3")
			.AddTestDevice("TEST_DEVICE_ID_4")
			.AddTestDevice("TEST_DEVICE_ID_5")
			.AddTestDevice("TEST_DEVICE_ID_6")

			.Build ();
		
		interstitial.LoadAd (request);
	}
}
