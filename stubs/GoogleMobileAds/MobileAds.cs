// Stand-in for the Google Mobile Ads plug-in's GoogleMobileAds.Api basics (MobileAds, AdRequest, AdSize, AdPosition,
// event arguments): not the plug-in, a plain replacement so the scripts run on .NET. Every request is filled with a blank ad.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string i_AppId)
        {
            Debug.Log("Ad: AdMob initialized for " + i_AppId);
        }
    }

    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        /// <summary>Full screen width, height from the screen size.</summary>
        public static readonly AdSize SmartBanner = new AdSize("smart banner");

        private readonly string m_Name;

        private AdSize(string i_Name)
        {
            m_Name = i_Name;
        }

        public override string ToString()
        {
            return m_Name;
        }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// What a rewarded video grants.
    /// </summary>
    public class Reward : EventArgs
    {
    }
}
