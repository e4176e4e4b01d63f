/*
 * Handles the three answers to the rate-us prompt. Each one logs an Impression event labelled with
 * the choice, plus a snapshot string of the player's social names, launches, rounds, diamonds,
 * best strikes and videos watched. Yes sets IsRated and opens the rate-us URL through GUIManager,
 * No sets IsShowRateForbidden, and Later saves nothing.
 */
using System;
using UnityEngine;

public class RateUs : MonoBehaviour {
    
	public void Show()
    {
        // IsRated is stored before logging and opening the URL, so it is saved even if either step
        // throws.
        Singleton<DataManager>.Instance.IsRated = true;
        // The two literals join into one format string with placeholders 0 to 7. For example,
        // GameLaunch 3 and TotalGameRounds 20 give "GameLaunch: 3 TotalGameRounds: 20" in the
        // middle.
        string clickStatus = String.Format("Social: (Fb: {0} GC: {1} GP: {2}) " +
            "GameLaunch: {3} TotalGameRounds: {4} Diamonds: {5} StrikesBest: {6} TotalVideosWatched: {7}",
            Singleton<DataManager>.Instance.FacebookUserName,
            Singleton<DataManager>.Instance.GameCenterUserName,
            Singleton<DataManager>.Instance.GooglePlayUserName,
            Singleton<DataManager>.Instance.GameLaunch,
            Singleton<DataManager>.Instance.TotalGameRounds,
            Singleton<DataManager>.Instance.Diamonds,
            Singleton<DataManager>.Instance.StrikesBest,
            Singleton<DataManager>.Instance.TotalVideosWatched);
        GoogleAnalyticsV4.instance.LogEvent("Impression", "RateUs-Yes", clickStatus, 0);
        Singleton<GUIManager>.Instance.OpenRateUsURL();
    }

    public void Close()
    {
        // This flag is the only state No changes; unlike Yes, IsRated is left as it was.
        Singleton<DataManager>.Instance.IsShowRateForbidden = true;
        string clickStatus = String.Format("Social: (Fb: {0} GC: {1} GP: {2}) " +
            "GameLaunch: {3} TotalGameRounds: {4} Diamonds: {5} StrikesBest: {6} TotalVideosWatched: {7}",
            Singleton<DataManager>.Instance.FacebookUserName,
            Singleton<DataManager>.Instance.GameCenterUserName,
            Singleton<DataManager>.Instance.GooglePlayUserName,
            Singleton<DataManager>.Instance.GameLaunch,
            Singleton<DataManager>.Instance.TotalGameRounds,
            Singleton<DataManager>.Instance.Diamonds,
            Singleton<DataManager>.Instance.StrikesBest,
            Singleton<DataManager>.Instance.TotalVideosWatched);
        GoogleAnalyticsV4.instance.LogEvent("Impression", "RateUs-No", clickStatus, 0);
    }

    public void Later()
    {
        // Later builds the same snapshot but sets no flag, so its only effect is the analytics
        // event.
        string clickStatus = String.Format("Social: (Fb: {0} GC: {1} GP: {2}) " +
            "GameLaunch: {3} TotalGameRounds: {4} Diamonds: {5} StrikesBest: {6} TotalVideosWatched: {7}",
            Singleton<DataManager>.Instance.FacebookUserName,
            Singleton<DataManager>.Instance.GameCenterUserName,
            Singleton<DataManager>.Instance.GooglePlayUserName,
            Singleton<DataManager>.Instance.GameLaunch,
            Singleton<DataManager>.Instance.TotalGameRounds,
            Singleton<DataManager>.Instance.Diamonds,
            Singleton<DataManager>.Instance.StrikesBest,
            Singleton<DataManager>.Instance.TotalVideosWatched);
        GoogleAnalyticsV4.instance.LogEvent("Impression", "RateUs-Later", clickStatus, 0);
    }
}
