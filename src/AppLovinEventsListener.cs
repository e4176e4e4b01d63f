/*
 * Takes AppLovin SDK events as strings and matches them by substring. Each match logs, sends
 * analytics, restores muted audio, preloads the next ad or fires a stored callback. AdsManager
 * gives the SDK the listener name AppLovinEventsListener. AppLovinBanner stores its fallback in
 * OnBannerFailedToLoad, and whoever sets RewardVideoCallback gets it run when the video closes.
 */
using System;
using UnityEngine;

public class AppLovinEventsListener : MonoBehaviour
{
    public Action<string> RewardVideoCallback;
    public Action OnBannerFailedToLoad;

    /// <summary>
    /// Branch order matters because of Contains: the first matching substring wins. LOADINTERFAILED
    /// is the one event compared exactly, and any event that matches nothing is logged as unknown.
    /// </summary>
    private void onAppLovinEventReceived(string i_Event)
    {
        if (i_Event.Contains("DISPLAYEDINTER"))
        {
            Debug.LogError("AppLovin Interstitial opened");
            GoogleAnalyticsV4.instance.LogEvent("Impression", "AppLovin-Interstitial-Opened", "AppLovin", 0);
        }
        else if (i_Event.Contains("HIDDENINTER"))
        {

            Debug.LogError("AppLovin Interstitial closed");
            // Audio muted for the ad is restored from saved settings, and the next interstitial is
            // preloaded.
            Singleton<SoundManager>.Instance.SetMusicAndSoundMuteToSavedData();
            AppLovin.PreloadInterstitial();
        }
        else if (i_Event.Contains("LOADEDINTER"))
        {
            Debug.LogError("AppLovin Interstitial Loaded");
        }
        else if (String.Equals(i_Event, "LOADINTERFAILED"))
        {
            Debug.LogError("AppLovin Interstitial Failed to load");
            Singleton<SoundManager>.Instance.SetMusicAndSoundMuteToSavedData();
            GoogleAnalyticsV4.instance.LogEvent("Impression", "AppLovin-Interstitial-FailedToLoad", "AppLovin", 0);
        }
        else if (i_Event.Contains("REWARDAPPROVEDINFO"))
        {
            Debug.LogErrorFormat("AppLovin RewardVideo Info: {0}", i_Event);
        }
        else if (i_Event.Contains("LOADEDREWARDED"))
        {
            Debug.LogError("AppLovin RewardVideo Loaded");
        }
        else if (i_Event.Contains("LOADREWARDEDFAILED"))
        {
            Debug.LogError("AppLovin RewardVideo Failed to Load");
            Singleton<SoundManager>.Instance.SetMusicAndSoundMuteToSavedData();
            GoogleAnalyticsV4.instance.LogEvent("Impression", "AppLovin-VideoFailedToLoad", "AppLovin", 0);
        }
        else if (i_Event.Contains("HIDDENREWARDED"))
        {
            Debug.LogError("AppLovin RewardVideo Closed");
            // The callback runs when the video closes and is then cleared, so it fires once. A new
            // rewarded ad is then loaded for the next show.
            RewardVideoCallback.InvokeSafe("AppLovin");
            RewardVideoCallback = null;
            Singleton<SoundManager>.Instance.SetMusicAndSoundMuteToSavedData();
            AppLovin.LoadRewardedInterstitial();
            GoogleAnalyticsV4.instance.LogEvent("Impression", "AppLovin-VideoRewarded", "AppLovin", 0);
        }
        else if (i_Event.Contains("DISPLAYEDBANNER"))
        {
            GoogleAnalyticsV4.instance.LogEvent("Impression", "AppLovin-Banner-Displayed", "AppLovin", 0);
        }
         else if (i_Event.Contains("LOADBANNERFAILED"))
        {
            Debug.LogError("AppLovin Banner Failed to load");
            // The fallback is cleared after it runs, so each Show starts the AdMob banner at most
            // once.
            OnBannerFailedToLoad.InvokeSafe();
            OnBannerFailedToLoad = null;
            GoogleAnalyticsV4.instance.LogEvent("Impression", "AppLovin-Banner-FailedToLoad", "AppLovin", 0);
        }
        else
        {
            Debug.LogErrorFormat("AppLovin UnKown Event: {0}", i_Event);
        }
    }
}
