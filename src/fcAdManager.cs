/*
 * Singleton MonoBehaviour that fronts the ad networks: it creates itself on a persistent
 * GameObject, starts the Vungle and AdMob wrappers, and picks which one serves an ad.
 * Interstitials come only from AdMob; reward ads try Vungle first, then AdMob. A reward request
 * stores the caller's handler, and the network wrappers later call CompleteRewardAd and
 * ClosedRewardAd, which run it and undo the indicator and screen-awake setting.
 */
using UnityEngine;
using System;



/*
 * 적용된 광고
 * 
 * AdVungle : 동영상 광고
 * AdMob : 전면광고, 동영상 광고
 * 
 * 
 * // 기본
 * fcAdManager.Instance.Method();
 * ex)
 * fcAdManager.Instance.ShowInterstitialAd()
 * 
*/

public class fcAdManager : MonoBehaviour {

    private static fcAdManager _instance = null;
    public static fcAdManager Instance {
        get { return _instance; }
    }


    bool _is_playing_reward_ad = false;
    public bool p_is_playing_reward_ad {
        get { return _is_playing_reward_ad; }
        set { _is_playing_reward_ad = value; }
    }

    bool _is_complete_reward_ad = false; //광고 끝까지 본 여부

    System.Action _rewardAd_handler = null;


    public static void Initialize ()
    {
        // Only builds the object; _instance is assigned in Awake, not here.
        if (_instance == null) {
            GameObject go = new GameObject("fcAdManager");
            go.AddComponent<fcAdManager>();
        }
    }



    void Awake ()
    {
        _instance = this;

        DontDestroyOnLoad(gameObject);

        fcVungle.Initialize();
        fcAdMob.Initialize();
    }

    public bool IsLoadedInterstitialAd()
    {
        if(fcAdMob.Instance.IsLoadedInterstitialAd()) {
            return true;
        }
        return false;
    }
    public void ShowInterstitialAd()
    {
        // Show and Hide run in the same call, so the indicator goes away at once here; the AdMob
        // close handler hides it again.
        fcUI_Loading_Indicator.GetInst().Show(15.0F, false);

        if (fcAdMob.Instance.IsLoadedInterstitialAd()) {
            fcAdMob.Instance.ShowInterstitialAd();
        }
  
        fcUI_Loading_Indicator.GetInst().Hide();
    }


    public bool IsLoadedRewardAd()
    {
        if (fcVungle.Instance.IsPlayableAd()) {
            return true;
        }
        if(fcAdMob.Instance.IsLoadedRewardBasedVideo()) {
            return true;
        }
        return false;
    }
    public void ShowRewardAd(System.Action handler)
    {
        // Cleared before any ad starts so IsCompleteRewardAd reflects only this request; the
        // handler stays stored until the next request.
        _is_complete_reward_ad = false;
        _rewardAd_handler = handler; 

        fcUI_Loading_Indicator.GetInst().Show(15.0F, false);

        //화면이 어두워지는 것을 막는다
        fcSystemConfig.UseNeverSleep(true);


        if (fcVungle.Instance.IsPlayableAd()) {
            fcVungle.Instance.PlayAd();
        } else if(fcAdMob.Instance.IsLoadedRewardBasedVideo()) {
            fcAdMob.Instance.ShowRewardBasedVideo();
        } else {  
            //화면이 어두워지는 것을 허용한다
            fcSystemConfig.UseNeverSleep(false);
       
            fcUI_Loading_Indicator.GetInst().Hide();
        }
    }
    public bool IsCompleteRewardAd()
    {
        return _is_complete_reward_ad;
    }
    public void ClosedRewardAd()
    {
        _is_playing_reward_ad = false;
        fcUI_Loading_Indicator.GetInst().Hide();
        fcSystemConfig.UseNeverSleep(false);
    }
    public void CompleteRewardAd()
    {
        // Set before the handler runs, so the handler can already see IsCompleteRewardAd as true.
        _is_complete_reward_ad = true;

        if(_rewardAd_handler != null) {
            _rewardAd_handler();
        }
    }
    public bool IsPlayingRewardAd()
    {
        return _is_playing_reward_ad;
    }
    public void PauseBgm_Delay(bool is_pause)
    {
        if (is_pause) {
            // Invoke finds the method by its name string, so renaming PauseBgm or UnPauseBgm
            // breaks these calls without a compile error.
            Invoke("PauseBgm", 2.0F);
        } else {
            Invoke("UnPauseBgm", 2.0F);
        }
    }
    void PauseBgm()
    {
        fcSoundManager.Instance.PauseBgm(true);
    }
    void UnPauseBgm()
    {
        fcSoundManager.Instance.PauseBgm(false);
    }
}
