/*
 * Wraps AppLovin interstitial preload, show and loaded checks. In the editor every method does
 * nothing or returns false. Showing mutes music first, and the events listener restores it when
 * the ad hides.
 */
using UnityEngine;

public class AppLovinInterstitial : MonoBehaviour
{
    public void RequestInterstitial()
    {
        if (!Application.isEditor)
        {
            AppLovin.PreloadInterstitial();
        }
    }

    public void ShowInterstitial()
    {
        if (!Application.isEditor && AppLovin.HasPreloadedInterstitial())
        {
            Singleton<SoundManager>.Instance.SetMusicMute(true, false);
            AppLovin.ShowInterstitial();
        }
    }

    public bool IsLoaded()
    {
        bool isLoaded = false;
        if (!Application.isEditor)
        {
            isLoaded = AppLovin.HasPreloadedInterstitial();
        }
        return isLoaded;
    }
}
