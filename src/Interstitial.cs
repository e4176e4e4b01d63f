/*
 * Manages one AdMob interstitial, which is recreated for each load request. RequestInterstitial
 * destroys any previous ad, builds a new one with all four handlers and loads it. It skips this
 * when IsLocked is set or an ad is already loaded. ShowInterstitial shows a loaded ad and sets
 * IsLocked, or otherwise starts a request. Closing the ad clears the lock, restores the saved
 * sound settings and immediately requests the next ad; a failed load also clears the lock.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

/// <summary>
/// Wraps an AdMob interstitial; the ad unit is the Android id, or the iOS id on an iPhone, and
/// IsLocked blocks new requests while an ad is showing.
/// </summary>
public class Interstitial
{
	public string MediationAdapterClassName = "None";

	private InterstitialAd m_Interstitial;

	public bool IsLocked;

	private string m_PlaceIdAndroid;

	private string m_PlaceIdIOS;

	private string m_AdUnitId;

	private string m_DebugAdUnitAndroid = "ca-app-pub-3940256099942544/1033173712";

	private string m_DebugAdUnitIOS = "ca-app-pub-3940256099942544/4411468910";


	public Interstitial(string i_PlaceIDAndroid,
		string i_PlaceIDIos,
		bool i_TestAds = false)
	{
		// i_TestAds swaps both ids for the debug units; every non-iPhone platform uses the Android
		// id.
		m_PlaceIdAndroid = i_TestAds ? m_DebugAdUnitAndroid : i_PlaceIDAndroid;
		m_PlaceIdIOS = i_TestAds ? m_DebugAdUnitIOS : i_PlaceIDIos;
		m_AdUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? m_PlaceIdIOS : m_PlaceIdAndroid;
	}


	public void CreateInterstitial()
	{
		try
		{
			// The old ad is destroyed before it is replaced, so each request works on a fresh
			// object with its own handler subscriptions.
			if (m_Interstitial != null)
			{
				m_Interstitial.Destroy();
			}

			m_Interstitial = new InterstitialAd(m_AdUnitId);

			m_Interstitial.OnAdLoaded += HandleOnInterstitialLoaded;
			m_Interstitial.OnAdFailedToLoad += HandleOnInterstitialFailedToLoad;
			m_Interstitial.OnAdOpening += HandleOnInterstitialOpened;
			m_Interstitial.OnAdClosed += HandleOnInterstitialClosed;

		}
		catch (Exception e)
		{
			e.Process("Interstitial", "CreateInterstitial");
		}
	}

	public void RequestInterstitial()
	{
		try
		{

			if (!IsLocked)
			{
				// A loaded ad is kept rather than replaced, so repeated calls do not discard it;
				// only a missing or unloaded ad is recreated.
				if (m_Interstitial == null || !m_Interstitial.IsLoaded())
				{
					CreateInterstitial();

					AdRequest adRequest = new AdRequest.Builder().Build();

					m_Interstitial.LoadAd(adRequest);

					UnityEngine.Debug.LogError("Requesting Interstitial");
				}
			}

		}
		catch (Exception e)
		{
			e.Process("Interstitial", "RequestInterstitial");
		}
	}

	public void ShowInterstitial()
	{
		try
		{
			// With nothing requested yet there is no ad, which counts as not loaded.
			UnityEngine.Debug.LogError(String.Format("Show Interstitial, IsLoaded: {0}", IsLoaded()));
			if (IsLoaded())
			{
				// The lock is set before Show so that RequestInterstitial cannot replace the ad
				// while it is on screen. The close or failed-to-load handler clears it.
				IsLocked = true;

				m_Interstitial.Show();
			}
			else
			{
				// When no ad is loaded, a load is started instead, so this call shows nothing and
				// must be repeated later to display an ad.
				RequestInterstitial();
			}
		}
		catch (Exception e)
		{
			e.Process("Interstitial", "ShowInterstitial");
		}

	}

	public void HandleOnInterstitialLoaded(object sender, EventArgs args)
	{
		MediationAdapterClassName = m_Interstitial.MediationAdapterClassName();
		MediationAdapterClassName = String.IsNullOrEmpty(MediationAdapterClassName)
			? "AdMob"
			: MediationAdapterClassName;

		UnityEngine.Debug.LogError(String.Format("Interstitial Loaded event received - {0}", MediationAdapterClassName));
	}

	public void HandleOnInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		IsLocked = false;

		UnityEngine.Debug.LogError(String.Format("Interstitial Failed to load event received with message: {0}", args.Message));

		GoogleAnalyticsV4.instance.LogEvent("Impression", "Interstitial-FailedToLoad", args.Message, 0);
	}

	public void HandleOnInterstitialOpened(object sender, EventArgs args)
	{
		// The music muted here is restored by the close handler from the saved sound settings.
		Singleton<SoundManager>.Instance.SetMusicMute(true, false);

		UnityEngine.Debug.LogError(String.Format("Interstitial opened event received - {0}", MediationAdapterClassName));

		GoogleAnalyticsV4.instance.LogEvent("Impression", "Interstitial-Opened", MediationAdapterClassName, 0);
	}

	public void HandleOnInterstitialClosed(object sender, EventArgs args)
	{
		// The lock must be cleared before RequestInterstitial runs below, which otherwise returns
		// without loading the next ad.
		IsLocked = false;

		Singleton<SoundManager>.Instance.SetMusicAndSoundMuteToSavedData();

		UnityEngine.Debug.LogError("Interstitial closed event received");

		RequestInterstitial();
	}

	public bool IsLoaded()
	{
		bool isLoaded = false;

		if (m_Interstitial != null)
		{
			isLoaded = m_Interstitial.IsLoaded();
		}

		return isLoaded;
	}

	public void Destroy()
	{
		if (m_Interstitial != null)
		{
			m_Interstitial.Destroy();
		}
	}
}
