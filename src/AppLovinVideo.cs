/*
 * Outside the Unity editor, loads and shows an AppLovin rewarded interstitial. RequestVideo starts
 * a load and IsLoaded reports readiness. ShowRewardVideo mutes music, passes the caller's callback
 * to the attached events listener, and then shows the ad.
 */
using System;
using UnityEngine;



public class AppLovinVideo : MonoBehaviour
{


	public AppLovinEventsListener AppLovinEventsListener;

	private void Awake()
	{
		if (AppLovinEventsListener == null)
		{
			AppLovinEventsListener = GetComponent<AppLovinEventsListener>();
		}
	}

	public void RequestVideo()
	{
		if (!Application.isEditor)
		{
			Debug.LogError("AppLovinVideo - Requesting a video");

			AppLovin.LoadRewardedInterstitial();
		}
	}

	public void ShowRewardVideo(Action<string> i_Callback)
	{

		if (!Application.isEditor)
		{
			Debug.LogErrorFormat(
				"AppLovin ShowRewardVideo - IsIncentInterstitialReady: {0}",
				AppLovin.IsIncentInterstitialReady());

			if (AppLovin.IsIncentInterstitialReady())
			{
				Singleton<SoundManager>.Instance.SetMusicMute(true, false);

				// The callback is stored only when the ad is ready. If the ad is not ready,
				// nothing is stored and this method never invokes the callback.
				AppLovinEventsListener.RewardVideoCallback = i_Callback;

				AppLovin.ShowRewardedInterstitial();
			}
			else
			{
				Debug.LogError("AppLovinVideo - RewardVideo is not ready");
			}
		}
	}

	/// <summary>
	/// In the editor the SDK is never queried, so this returns false.
	/// </summary>
	public bool IsLoaded()
	{

		bool isLoaded = false;
		if (!Application.isEditor)
		{
			Debug.LogErrorFormat("AppLovinVideo - Status: {0}", AppLovin.IsIncentInterstitialReady());

			isLoaded = AppLovin.IsIncentInterstitialReady();
		}

		return isLoaded;
	}
}
