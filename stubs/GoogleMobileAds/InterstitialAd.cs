// Stand-in for the Google Mobile Ads plug-in's GoogleMobileAds.Api.InterstitialAd: not the plug-in, a plain replacement so
// the scripts run on .NET. Every load is filled with a blank ad; Show opens and closes it at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string m_AdUnitId;
        private bool m_IsLoaded;
        private bool m_IsDestroyed;

        public InterstitialAd(string i_AdUnitId)
        {
            m_AdUnitId = i_AdUnitId;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest i_Request)
        {
            if (m_IsDestroyed)
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Interstitial destroyed" });
                return;
            }

            m_IsLoaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return m_IsLoaded;
        }

        /// <summary>
        /// Shows the loaded ad (opening, then closed); an ad is shown once.
        /// </summary>
        public void Show()
        {
            if (!m_IsLoaded)
            {
                return;
            }

            m_IsLoaded = false;
            Debug.Log("Ad: AdMob interstitial " + m_AdUnitId + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public string MediationAdapterClassName()
        {
            return null;
        }

        public void Destroy()
        {
            m_IsDestroyed = true;
            m_IsLoaded = false;
        }
    }
}
