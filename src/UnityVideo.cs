/*
 * Shows a Unity Ads rewarded placement and reports the outcome through a callback supplied by the
 * caller. The constructor picks the platform id and initializes the SDK with it. ShowReward runs
 * only when the placement is ready: it stores the callback, mutes music and shows the ad. In the
 * editor it skips the ad and reports a finished view directly. HandleShowResult logs each result
 * to analytics, invokes the callback only for a finished view, and then restores the saved sound
 * settings.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Unity Ads rewarded video; the game id comes from the Android id, or the iOS id on an iPhone, and
/// Initialize runs on construction.
/// </summary>
public class UnityVideo
{
	public string MediationAdapterClassName = "UnityAds";

	public bool IsLocked;

	private Action<string> m_RewardCallBackAction;

	private string m_PlaceIdAndroid;

	private string m_PlaceIdIOS;

	private string m_GameId;

	private Action Callback;

	private string m_DebugAdUnitAndroid = "ca-app-pub-3940256099942544/5224354917";
	private string m_DebugAdUnitIOS = "ca-app-pub-3940256099942544/1712485313";
	/// <summary>
	/// Both the readiness check and the show call use this fixed placement name.
	/// </summary>
	private string m_PlacementId = "rewardedVideo";

	public UnityVideo(string i_PlaceIDAndroid,
		string i_PlaceIDIos,
		bool i_TestAds = false)
	{
		m_PlaceIdAndroid = i_TestAds ? m_DebugAdUnitAndroid : i_PlaceIDAndroid;
		m_PlaceIdIOS = i_TestAds ? m_DebugAdUnitIOS : i_PlaceIDIos;

		m_GameId = Application.platform == RuntimePlatform.IPhonePlayer ? m_PlaceIdIOS : m_PlaceIdAndroid;
		Advertisement.Initialize(m_GameId);
	}

	public void ShowReward(Action<string> i_Callback)
	{


		try
		{
			// When the placement is not ready, nothing is stored or shown and the callback is
			// never called.
			if (IsLoaded())
			{
				m_RewardCallBackAction = i_Callback;

				ShowOptions showOptions = new ShowOptions();

				showOptions.resultCallback = HandleShowResult;

				if (Application.isEditor)
				{
					// In the editor no ad is shown; the result handler runs at once with Finished,
					// so the callback fires synchronously inside this call.
					HandleShowResult(ShowResult.Finished);
				}
				else
				{
					Singleton<SoundManager>.Instance.SetMusicMute(true, false);

					Debug.LogError("Showing UnityAds Reward Video");

					Advertisement.Show(m_PlacementId, showOptions);
				}
			}


		}
		catch (Exception e)
		{
			e.Process("UnityVideo", "ShowReward");
		}
	}

	private void HandleShowResult(ShowResult i_Result)
	{
		if (i_Result == ShowResult.Finished)
		{
			Debug.LogError("Video rewarded event received");

			GoogleAnalyticsV4.instance.LogEvent("Impression", "UnityVideoRewarded", MediationAdapterClassName, 0);

			// The callback receives the network name. Clearing it afterwards leaves no stored
			// callback, so a later result reaching this handler without a new ShowReward call
			// rewards nothing.
			m_RewardCallBackAction.InvokeSafe("UnityAds");

			m_RewardCallBackAction = null;
		}
		else if (i_Result == ShowResult.Skipped)
		{
			Debug.LogError("Video closed event received");

			GoogleAnalyticsV4.instance.LogEvent("Impression", "UnityVideoClosed", MediationAdapterClassName, 0);
		}
		else if (i_Result == ShowResult.Failed)
		{
			Debug.LogError("Video Failed to load event received");

			GoogleAnalyticsV4.instance.LogEvent("Impression", "UnityVideoFailedToLoad", MediationAdapterClassName, 0);
		}

		// Runs for every result, including Skipped and Failed, and undoes the mute applied in
		// ShowReward.
		Singleton<SoundManager>.Instance.SetMusicAndSoundMuteToSavedData();
	}

	public bool IsLoaded()
	{
		return Advertisement.IsReady(m_PlacementId);
	}
}
