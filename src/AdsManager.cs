/*
 * Runs the game's ad networks as a singleton. Awake always builds the Unity Ads reward video.
 * Unless the player owns NoAds, it also starts the AdMob and AppLovin SDKs on device, and two
 * seconds later DelayedStart reads the remote settings flags to request banners, interstitials and
 * reward videos. The show methods pick a network at call time: AppLovin when its remote flag is on
 * and it is loaded, then an AdMob or Unity fallback. Banner and Interstitial hold the live AdMob
 * wrappers; DestroyAds nulls them, and Update and OnApplicationFocus skip them once null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GoogleMobileAds.Api;

public class AdsManager : Singleton<AdsManager> 
{
    //for testing only
    public bool IsTestAds;
    public bool IsLoggingEnabledInEditor = false;
    public string AppIdAndroid;
    public string AppIdIOS;

    //AppLovin
    public AppLovinBanner AppLovinBanner;
    //AdMob
    public Banner Banner;
    public string BannerPlaceIDAndroid;
    public string BannerPlaceIdIOS;

    //AppLovin
    public AppLovinInterstitial AppLovinInterstitial;
    //AdMob
    public Interstitial Interstitial;
    public string InterstitialPlaceIDAndroid;
    public string InterstitialPlaceIdIOS;

    public string RewardVideoPlaceIdAndroid;
    public string RewardVideoPlaceIdIOS;

    //AppLovin
    public AppLovinVideo AppLovinVideo;
    //Unity
    public UnityVideo Video;
    public string UnityRewardPlaceIDAndroid;
    public string UnityRewardPlaceIdIOS;

    public GameObject CrossPromotionAd;

    public Action OnBannerShown;
    public Action OnBannerHidden;

    /// <summary>
    /// Set on the first DelayedStart run, so the remote-driven requests and the OnAdClosed
    /// subscription happen at most once.
    /// </summary>
    bool m_IsRemoteHandled = false;

    public override void Awake()
    {
        base.Awake();
        try
        {
            //always UnityAd is alive gurantee that player could watch something
            Video = new UnityVideo(UnityRewardPlaceIDAndroid, UnityRewardPlaceIdIOS, IsTestAds);

            // This check comes after the Unity video is built, so a NoAds player keeps rewarded
            // video while SDK setup and the delayed requests are skipped.
            if (Singleton<DataManager>.Instance.IsNoAds)
            {
                Debug.LogError("User purchased NoAds, AdsManager is live with only UnityAds");
                return;
            }

            // The SDKs are initialized only on device builds, but the delayed start below is still
            // scheduled in the editor. On iPhone the iOS app id is used, and on any other platform
            // the Android id.
            if (!Application.isEditor)
            {
                MobileAds.Initialize(Application.platform == RuntimePlatform.IPhonePlayer ? AppIdIOS : AppIdAndroid);
                AppLovin.InitializeSdk();
                AppLovin.SetUnityAdListener("AppLovinEventsListener");
            }
            // DOVirtual.DelayedCall runs DelayedStart two seconds after Awake, so the remote flags
            // are read at that later moment.
            DOVirtual.DelayedCall(2, () => 
            {
                DelayedStart();
            });
        }
        catch (Exception e)
        {
            // Any exception is logged and sent to analytics instead of propagating, and the steps
            // after the throw are skipped.
            GoogleAnalyticsV4.instance.LogEvent("Exception", String.Format("AdsManager-Awake Message:{0} Stack:{1}", e.Message, e.StackTrace), "None", 0);
            Debug.LogError(e.Message + " " + e.StackTrace);
        }
    }

    /// <summary>
    /// Both NoAds and m_IsRemoteHandled are checked again here, since either can change in the two
    /// seconds after Awake. Banner and interstitial depend on their remote flags, while the
    /// AppLovin video and the AdMob reward video are always requested.
    /// </summary>
    private void DelayedStart()
    {
        try
        {
            if (m_IsRemoteHandled)
                return;

            m_IsRemoteHandled = true;
            if (Singleton<DataManager>.Instance.IsNoAds)
            {
                Debug.LogError("User purchased NoAds, AdsManager don't need to HandleRemoteUpdate");
                return;
            }
            Debug.LogError(String.Format("Remote Config: Banner: {0} Interstitial: {1} AppLovinBanner: {2} AppLovinIntrestitial: {3} AppLovinVideo: {4}", Singleton<RemoteSettingsManager>.Instance.IsBannerEnabled, Singleton<RemoteSettingsManager>.Instance.IsInterstitialEnabled, Singleton<RemoteSettingsManager>.Instance.IsAppLovinBannerEnabled, Singleton<RemoteSettingsManager>.Instance.IsAppLovinInterstitialEnabled, Singleton<RemoteSettingsManager>.Instance.IsAppLovinVideosEnabled));
            if (Singleton<RemoteSettingsManager>.Instance.IsBannerEnabled)
            {
                initBanner();
            }
            if (Singleton<RemoteSettingsManager>.Instance.IsInterstitialEnabled)
            {
                initInterstitial();
            }
            initAppLovinVideo();
            RequestAdMobRewardVideo();
            // Each time the AdMob reward video closes, another one is requested, so a later
            // ShowRewardVideo can find one loaded. The m_IsRemoteHandled guard keeps this handler
            // from being added twice.
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance.OnAdClosed += (object x, EventArgs y) => {
                RequestAdMobRewardVideo();
            };
        }
        catch (Exception e)
        {
            string error = String.Format("AdsManager-HandleRemoteUpdate - Error:{0}  Stack:{1}", e.Message, e.StackTrace);
            Debug.LogError(error);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "AdsManager-HandleRemoteUpdate", error, 0);
        }
    }

    /// <summary>
    /// Loads an AdMob rewarded video into the shared RewardBasedVideoAd instance with an empty
    /// request. It uses the iOS placement on iPhone and the Android one elsewhere.
    /// </summary>
    private void RequestAdMobRewardVideo()
    {
        string placeId = Application.platform == RuntimePlatform.IPhonePlayer ? RewardVideoPlaceIdIOS : RewardVideoPlaceIdAndroid;
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the rewarded video ad with the request.
        if (GoogleMobileAds.Api.RewardBasedVideoAd.Instance != null)
        {
            Debug.LogError("AdMob Requesting Reward Video");
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance.LoadAd(request, placeId);
        }

    }
    /// <summary>
    /// When the AppLovin banner is enabled, initAdMobBanner is passed as its failure callback, so
    /// AdMob takes over only after AppLovin reports LOADBANNERFAILED.
    /// </summary>
    private void initBanner()
    {
        if (Singleton<RemoteSettingsManager>.Instance.IsAppLovinBannerEnabled)
        {
            AppLovinBanner.Show(initAdMobBanner);
        }
        else
        {
            initAdMobBanner();
        }
    }

    private void initAdMobBanner()
    {
        // Each call builds a new wrapper and replaces the field.
        Banner = new Banner(BannerPlaceIDAndroid, BannerPlaceIdIOS, IsTestAds);
        Banner.RequestBannerAndShow();
    }

    private void initInterstitial()
    {
        // The AppLovin interstitial is preloaded only when its remote flag is set.
        if (Singleton<RemoteSettingsManager>.Instance.IsAppLovinInterstitialEnabled)
        {
            AppLovinInterstitial.RequestInterstitial();
        }

        //inits AdMob interstitial in any case, maybe if applovin failed to load
        Interstitial = new Interstitial(InterstitialPlaceIDAndroid, InterstitialPlaceIdIOS, IsTestAds);
        Interstitial.RequestInterstitial();
    }

    private void initAppLovinVideo()
    {
        AppLovinVideo.RequestVideo();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Subscribing while enabled lets a NoAds purchase during play tear down the AdMob ads at
        // once.
        Singleton<DataManager>.Instance.OnNoAdsValueChanged += onNoAdsValueChanged;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        // The singleton is null-checked before unsubscribing, so disabling during teardown does
        // not throw.
        if (Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnNoAdsValueChanged -= onNoAdsValueChanged;
        }
    }

    private void onNoAdsValueChanged(bool i_NoAds)
    {
        Debug.LogError(string.Format("onNoAdsValueChanged: {0}", i_NoAds));
        // Only a change to true acts. Turning NoAds off does not request ads again.
        if (i_NoAds)
        {
            DestroyAds();
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (Banner != null)
        {
            // The AdMob banner is moved back to the bottom whenever focus changes, whether gained
            // or lost.
            Banner.SetBottomPosition();
        }
    }

    private void Update()
    {
        // Per-frame ticks reach the AdMob banner only on device.
        if (!Application.isEditor && Banner != null)
        {
            Banner.OnUpdate();
        }
    }

    /// <summary>
    /// AppLovin is shown when its flag is on and it is already preloaded; otherwise the AdMob
    /// interstitial is shown if one exists. If neither case applies, the call does nothing.
    /// </summary>
    public void ShowInterstitial()
    {
        if (Singleton<RemoteSettingsManager>.Instance.IsAppLovinInterstitialEnabled && AppLovinInterstitial.IsLoaded())
        {
            AppLovinInterstitial.ShowInterstitial();
        }
        else if (Interstitial != null)
        {
            Interstitial.ShowInterstitial();
        }
    }

    public void ShowRewardVideo()
    {
        ShowRewardVideo(null);
    }

    /// <summary>
    /// Networks are tried in this order: AppLovin (flag on and loaded), Unity (flag on and loaded),
    /// then AdMob if loaded. The last branch is AppLovin with its flag off, since it is reached
    /// only when the first test failed on the flag. Example: AppLovin flag off and not loaded,
    /// Unity not loaded, AdMob loaded, so AdMob plays and the callback gets "AdMob-RewardVideo". If
    /// nothing is loaded, no ad plays.
    /// </summary>
    public void ShowRewardVideo(Action<string> i_Callback)
    {
       if (Singleton<RemoteSettingsManager>.Instance.IsAppLovinVideosEnabled && AppLovinVideo.IsLoaded())
        {
            AppLovinVideo.ShowRewardVideo(i_Callback);
        }
        else if(Singleton<RemoteSettingsManager>.Instance.IsUnityAdsVideosEnabled && Video.IsLoaded())
        {
            Video.ShowReward(i_Callback);
        }
        else
        {
            Debug.LogError("UnityAds No-Fill");
            GoogleAnalyticsV4.instance.LogEvent("Impression", "UnityAdsNotLoaded-NoFill", "None", 0);
            if (RewardBasedVideoAd.Instance != null && RewardBasedVideoAd.Instance.IsLoaded())
            {
                Debug.LogError("Showing AdMob RewardVideo");
                // The variable is declared before the lambda so the lambda can remove itself. That
                // way a reward fires this call's callback once and not on later rewards.
                EventHandler<Reward> rewardCallback = null;
                rewardCallback =  (object sender, Reward args) => {
                    Debug.LogError("Finished AdMob RewardVideo");
                    RewardBasedVideoAd.Instance.OnAdRewarded -= rewardCallback;
                    GoogleAnalyticsV4.instance.LogEvent("Impression", "AdMobVideoRewarded", "AdMob", 0);
                    i_Callback.InvokeSafe("AdMob-RewardVideo");
                    };
                RewardBasedVideoAd.Instance.OnAdRewarded +=rewardCallback;
                RewardBasedVideoAd.Instance.Show();
            }
            else if(AppLovinVideo.IsLoaded())
            {
                // AdMob had nothing loaded, so a new AdMob request is made before AppLovin plays.
                RequestAdMobRewardVideo();
                AppLovinVideo.ShowRewardVideo(i_Callback);
            }
        }
    }

    public void ShowCrossPromotionAd()
    {
        CrossPromotionAd.SetActive(true);
    }

    /// <summary>
    /// Releases only the AdMob banner and interstitial and nulls the fields, so repeated calls do
    /// nothing. The AppLovin and Unity objects are left as they are.
    /// </summary>
    public void DestroyAds()
    {
        if(Interstitial != null)
        {
            Interstitial.Destroy();
            Interstitial = null;
        }
        if (Banner != null)
        {
            Banner.Destroy();
            Banner = null;
        }
    }

    /// <summary>
    /// Returns AppLovin's loaded state when it is enabled and loaded, and otherwise Unity's. An
    /// exception is passed to Process and leaves the result false.
    /// </summary>
    public bool IsVideoAvailable()
    {
        bool videoAvailable = false;
        try
        {
            if (Singleton<RemoteSettingsManager>.Instance.IsAppLovinVideosEnabled && AppLovinVideo.IsLoaded())
            {
                videoAvailable = AppLovinVideo.IsLoaded();
            }
            else
            {
                videoAvailable = Video.IsLoaded();
            }
        }
        catch(Exception e)
        {
            e.Process(name, "IsVideoAvailable");
        }

        return videoAvailable;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Destroying the manager also releases the AdMob ads.
        DestroyAds();
    }
}
