// Stand-in for the Google Mobile Ads plug-in's GoogleMobileAds.Api.RewardBasedVideoAd: not the plug-in, a plain replacement
// so the scripts run on .NET. Every load is filled with a blank video; Show plays it to the end at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd s_Instance;
        private string m_AdUnitId;
        private bool m_IsLoaded;

        static RewardBasedVideoAd()
        {
            // A fresh instance per run, so handlers of destroyed scripts are dropped.
            Engine.ResetStandIns += () => s_Instance = null;
        }

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return s_Instance ?? (s_Instance = new RewardBasedVideoAd()); }
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest i_Request, string i_AdUnitId)
        {
            m_AdUnitId = i_AdUnitId;
            m_IsLoaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return m_IsLoaded;
        }

        /// <summary>
        /// Plays the loaded video: opening, rewarded, closed; a video is shown once.
        /// </summary>
        public void Show()
        {
            if (!m_IsLoaded)
            {
                return;
            }

            m_IsLoaded = false;
            Debug.Log("Ad: AdMob reward video " + m_AdUnitId + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
