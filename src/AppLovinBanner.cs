/*
 * Shows the AppLovin banner on device. The caller's fallback is stored as the listener's one-shot
 * OnBannerFailedToLoad, which runs on LOADBANNERFAILED.
 */
using System;
using UnityEngine;

public class AppLovinBanner : MonoBehaviour
{
    public AppLovinEventsListener AppLovinEventsListener;

    private void Awake()
    {
        if (AppLovinEventsListener == null)
        {
            AppLovinEventsListener = GetComponent<AppLovinEventsListener>();
        }
    }

    public void Show(Action i_FailToLoadCallback)
    {
        if (!Application.isEditor)
        {
            AppLovinEventsListener.OnBannerFailedToLoad = i_FailToLoadCallback;
            AppLovin.ShowAd(-10000f, -50000f);
        }
    }
}
