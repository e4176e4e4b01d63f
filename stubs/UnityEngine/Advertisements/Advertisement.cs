// Stand-in for Unity Ads (UnityEngine.Advertisements): not the service, a plain replacement so the scripts run on .NET.
// Once initialized every placement is ready with a blank video, which Show plays to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        /// <summary>Called with how the ad ended.</summary>
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static string s_GameId;

        static Advertisement()
        {
            Engine.ResetStandIns += () => s_GameId = null;
        }

        public static void Initialize(string i_GameId)
        {
            s_GameId = i_GameId ?? string.Empty;
            Debug.Log("Ad: Unity Ads initialized for " + i_GameId);
        }

        public static bool IsReady(string i_PlacementId = null)
        {
            return s_GameId != null;
        }

        public static void Show(string i_PlacementId, ShowOptions i_Options)
        {
            ShowResult l_Result = ShowResult.Failed;
            if (IsReady(i_PlacementId))
            {
                Debug.Log("Ad: Unity Ads video " + i_PlacementId + " shown");
                l_Result = ShowResult.Finished;
            }

            i_Options?.resultCallback?.Invoke(l_Result);
        }
    }
}
