/*
 * Wraps Google Mobile Ads for one interstitial and one rewarded video, held by a persistent
 * singleton. Awake initializes the SDK, subscribes once to the shared rewarded-video events, and
 * starts both loads. Each ad is reloaded after it closes or fails to load, so a loaded ad is
 * normally waiting. Open, close and reward events are passed back to fcAdManager, which pauses
 * music, hides the indicator and runs the reward handler.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class fcAdMob : MonoBehaviour {

    private static fcAdMob _instance = null;
    public static fcAdMob Instance {
        get { return _instance; }
    }

    InterstitialAd _interstitial = null;
    RewardBasedVideoAd _reward_ad = null;


    public static void Initialize ()
    {
        if (_instance == null) {
            GameObject go = new GameObject("fcAdMob");
            go.AddComponent<fcAdMob>();
        }
    }


    void Awake ()
    {
        _instance = this;

        DontDestroyOnLoad(gameObject);

        string app_id = "YOUR_ADMOB_APP_ID";

        MobileAds.SetiOSAppPauseOnBackground(true);
        MobileAds.Initialize(app_id);

        _reward_ad = RewardBasedVideoAd.Instance;
        // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
        this._reward_ad.OnAdLoaded += this.RewardBasedVideo_OnAdLoaded;
        this._reward_ad.OnAdFailedToLoad += this.RewardBasedVideo_OnAdFailedToLoad;
        this._reward_ad.OnAdOpening += this.RewardBasedVideo_OnAdOpening;
        this._reward_ad.OnAdClosed += this.RewardBasedVideo_OnAdClosed;
        this._reward_ad.OnAdRewarded += this.RewardBasedVideo_OnAdRewarded;


        // Loads start at once so an ad can be ready by the time fcAdManager asks IsLoaded.
        RequestInterstitial(); //strtup
        RequestRewardBasedVideo(); //strtup
    }

    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    public void RequestInterstitial()
    {

        // Every call creates a new InterstitialAd and subscribes to it; the previous object is
        // destroyed only in the close handler.
        string unit_id = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

        // Initialize an InterstitialAd.
        this._interstitial = new InterstitialAd(unit_id);
        // Register for ad events.
        this._interstitial.OnAdFailedToLoad += this.Interstitial_OnAdFailedToLoad;
        this._interstitial.OnAdOpening += this.Interstitial_OnAdOpening;
        this._interstitial.OnAdClosed += this.Interstitial_OnAdClosed;
        // Load an interstitial ad.
        this._interstitial.LoadAd(CreateAdRequest());
    }
    private void Interstitial_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        // A failed load immediately requests another, so loading repeats until one succeeds.
        RequestInterstitial();
    }
    private void Interstitial_OnAdOpening(object sender, EventArgs e)
    {
        fcAdManager.Instance.PauseBgm_Delay(true);

        fcPluginLogManager.LogEvent("광고", "애드몹", "Interstitial_OnAdOpening");
    }
    private void Interstitial_OnAdClosed(object sender, EventArgs e)
    {
        fcUI_Loading_Indicator.GetInst().Hide();
        fcAdManager.Instance.PauseBgm_Delay(false);

        // The shown ad is destroyed and replaced, so the next IsLoadedInterstitialAd check refers
        // to a fresh load.
        this._interstitial.Destroy();
        RequestInterstitial();
    }
    public bool IsLoadedInterstitialAd()
    {
        // _interstitial is null only before the first RequestInterstitial call.
        if (_interstitial == null) return false;
        return _interstitial.IsLoaded();
    }
    public void ShowInterstitialAd()
    {
        if(IsLoadedInterstitialAd()) {
            _interstitial.Show();
        }
    }

    public void RequestRewardBasedVideo()
    {
        string id = "YOUR_ADMOB_REWARDED_UNIT_ID";
        // Loads into the same shared RewardBasedVideoAd rather than building a new object, so the
        // handlers registered in Awake keep applying.
        _reward_ad.LoadAd(CreateAdRequest(), id);
    }
    private void RewardBasedVideo_OnAdLoaded(object sender, EventArgs e)
    {

    }
    private void RewardBasedVideo_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        RequestRewardBasedVideo();
    }
    private void RewardBasedVideo_OnAdOpening(object sender, EventArgs e)
    {
        fcAdManager.Instance.PauseBgm_Delay(true);

        // Opening is where the player's reward record is told an ad is showing; the reward itself
        // is granted only in RewardBasedVideo_OnAdRewarded.
        fcPlayerInfo.Instance.p_ad_reward_info.ShowRewardAd();

        fcPluginLogManager.LogEvent("광고", "애드몹", "RewardBasedVideo_OnAdOpening");
    }
    private void RewardBasedVideo_OnAdClosed(object sender, EventArgs args)
    {
        fcAdManager.Instance.PauseBgm_Delay(false);

        // Closing clears the playing flag and restores the screen setting but never runs the
        // reward handler; that happens only through OnAdRewarded.
        fcAdManager.Instance.ClosedRewardAd();
      
        RequestRewardBasedVideo();
    }
    private void RewardBasedVideo_OnAdRewarded(object sender, Reward e)
    {
        fcPluginLogManager.LogEvent("광고", "애드몹", "RewardBasedVideo_OnAdRewarded");

        fcAdManager.Instance.CompleteRewardAd();    
    }
    public bool IsLoadedRewardBasedVideo()
    {
        if (_reward_ad == null) return false;
        return _reward_ad.IsLoaded();
    }
    public void ShowRewardBasedVideo()
    {
        if(IsLoadedRewardBasedVideo()) {
            // The playing flag is set only when an ad is actually shown, and ClosedRewardAd clears
            // it.
            fcAdManager.Instance.p_is_playing_reward_ad = true;
            _reward_ad.Show();
        }
    }
}
