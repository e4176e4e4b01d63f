// Stand-in for Unity's UnityEngine.Analytics.AnalyticsEvent: not the engine, a plain replacement so the scripts
// run on .NET. Each event is printed, e.g. "Analytics: LevelStart 3".
namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    /// <summary>Standard analytics events; they are printed, nothing is sent.</summary>
    public static class AnalyticsEvent
    {
        public static AnalyticsResult GameStart() { return send("GameStart"); }
        public static AnalyticsResult LevelStart(int i_LevelIndex) { return send("LevelStart " + i_LevelIndex); }
        public static AnalyticsResult LevelFail(int i_LevelIndex) { return send("LevelFail " + i_LevelIndex); }
        public static AnalyticsResult LevelComplete(int i_LevelIndex) { return send("LevelComplete " + i_LevelIndex); }

        private static AnalyticsResult send(string i_Event)
        {
            Debug.Log("Analytics: " + i_Event);
            return AnalyticsResult.Ok;
        }
    }
}
