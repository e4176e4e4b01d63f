// Stand-in for the GameAnalytics SDK: not the SDK, a plain replacement that prints what it was asked.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start = 1,
        Complete = 2
    }

    /// <summary>
    /// Analytics entry point: each call is printed to standard output instead of being sent.
    /// </summary>
    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Debug.Log("[GameAnalytics] Initialize");
        }

        public static void NewProgressionEvent(GAProgressionStatus i_Status, string i_Progression01)
        {
            Debug.Log(string.Format("[GameAnalytics] Progression {0} {1}", i_Status, i_Progression01));
        }

        public static void NewProgressionEvent(GAProgressionStatus i_Status, string i_Progression01, int i_Score)
        {
            Debug.Log(string.Format("[GameAnalytics] Progression {0} {1} score: {2}", i_Status, i_Progression01, i_Score));
        }
    }
}
