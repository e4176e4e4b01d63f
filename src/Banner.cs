/*
 * Builds one bottom smart banner when constructed and subscribes its load, fail, open and close
 * events; RequestBannerAndShow then loads an ad into it. The load handler records the mediation
 * adapter name, logs an analytics impression, sets the loaded flag and re-applies the position. A
 * failed load clears the flag, so IsLoaded reflects the latest result. OnUpdate accumulates frame
 * time and re-applies the bottom position about every five seconds.
 */
using GoogleMobileAds.Api;
using System;

/// <summary>
/// Wraps an AdMob bottom banner; the ad unit is the Android id, or the iOS id on an iPhone.
/// </summary>
public class Banner
{
	public string MediationAdapterClassName = "None";

	private BannerView m_Banner;

	private string m_PlaceIdAndroid;

	private string m_PlaceIdIOS;

	private string m_AdUnitId;

	private bool m_IsLoaded;

	private float m_TimePassed;

	private string m_DebugAdUnitAndroid = "ca-app-pub-3940256099942544/6300978111";

	private string m_DebugAdUnitIOS = "ca-app-pub-3940256099942544/2934735716";



	public Banner(string i_PlaceIDAndroid,
		string i_PlaceIDIos,
		bool i_TestAds = false)
	{
		// When i_TestAds is true, both caller ids are ignored in favour of the fixed debug units.
		m_PlaceIdAndroid = i_TestAds ? m_DebugAdUnitAndroid : i_PlaceIDAndroid;
		m_PlaceIdIOS = i_TestAds ? m_DebugAdUnitIOS : i_PlaceIDIos;
		// Every platform other than the iPhone player, including the editor, uses the Android id.
		m_AdUnitId = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? m_PlaceIdIOS : m_PlaceIdAndroid;

		m_Banner = new BannerView(m_AdUnitId, AdSize.SmartBanner, AdPosition.Bottom);

		//Register Events

		m_Banner.OnAdLoaded += HandleOnAdLoaded;
		m_Banner.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		m_Banner.OnAdOpening += HandleOnAdOpened;
		m_Banner.OnAdClosed += HandleOnAdClosed;
	}

	public void RequestBannerAndShow()
	{
		try
		{
			AdRequest adRequest = new AdRequest.Builder().Build();

			// Loading is asynchronous: the outcome arrives through HandleOnAdLoaded or
			// HandleOnAdFailedToLoad. Exceptions thrown here are handed to Process rather than
			// rethrown.
			m_Banner.LoadAd(adRequest);

			UnityEngine.Debug.LogError("Requesting Banner");


		}
		catch (Exception e)
		{
			e.Process("Banner", "RequestBannerAndShow");
		}
	}



	public void HandleOnAdLoaded(object sender, EventArgs args)
	{
		MediationAdapterClassName = m_Banner.MediationAdapterClassName();
		// A null or empty adapter name is reported as AdMob, so the analytics event below always
		// gets a label.
		MediationAdapterClassName = String.IsNullOrEmpty(MediationAdapterClassName)
			? "AdMob"
			: MediationAdapterClassName;

		UnityEngine.Debug.LogError(String.Format("Banner Loaded event received - {0}", MediationAdapterClassName));

		GoogleAnalyticsV4.instance.LogEvent("Impression", "Banner-Loaded", MediationAdapterClassName, 0);

		m_IsLoaded = true;

		SetBottomPosition();
	}

	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		UnityEngine.Debug.LogError(String.Format("Banner failed to load: {0}", args.Message));

		GoogleAnalyticsV4.instance.LogEvent("Impression", "BannerFailedToLoad", args.Message, 0);

		m_IsLoaded = false;
	}

	public void HandleOnAdOpened(object sender, EventArgs args)
	{
		UnityEngine.Debug.LogError("Banner Opened event received");
	}

	public void HandleOnAdClosed(object sender, EventArgs args)
	{
		UnityEngine.Debug.LogError("Banner Closed event received");
	}


	public bool IsLoaded()
	{
		return m_IsLoaded;
	}

	public void SetBottomPosition()
	{
		m_Banner.SetPosition(AdPosition.Bottom);
	}

	public void OnUpdate()
	{
		m_TimePassed += UnityEngine.Time.deltaTime;
		// Example: at 60 frames per second, deltaTime is about 0.0167, so the sum exceeds 5 after
		// roughly 300 frames. The counter is then reset to 0, dropping any overshoot.
		if (m_TimePassed > 5)
		{
			SetBottomPosition();
			m_TimePassed = 0;
		}
	}

	public void Destroy()
	{
		if (m_Banner != null)
		{
			m_Banner.Destroy();
		}
	}
}
