// Stand-in for the Google Mobile Ads plug-in's GoogleMobileAds.Api.BannerView: not the plug-in, a plain replacement so the
// scripts run on .NET. Every load is filled with a blank banner, shown at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private readonly string m_AdUnitId;
        private readonly AdSize m_Size;
        private AdPosition m_Position;
        private bool m_IsDestroyed;

        public BannerView(string i_AdUnitId, AdSize i_Size, AdPosition i_Position)
        {
            m_AdUnitId = i_AdUnitId;
            m_Size = i_Size;
            m_Position = i_Position;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest i_Request)
        {
            if (m_IsDestroyed)
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Banner destroyed" });
                return;
            }

            Debug.Log(string.Format("Ad: AdMob banner {0} ({1}) shown at {2}", m_AdUnitId, m_Size, m_Position));
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void SetPosition(AdPosition i_Position)
        {
            m_Position = i_Position;
        }

        /// <summary>
        /// Blank ads come from no mediation network.
        /// </summary>
        public string MediationAdapterClassName()
        {
            return null;
        }

        public void Destroy()
        {
            if (!m_IsDestroyed)
            {
                m_IsDestroyed = true;
                Debug.Log("Ad: AdMob banner " + m_AdUnitId + " removed");
            }
        }
    }
}
