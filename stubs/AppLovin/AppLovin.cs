// Stand-in for the AppLovin plug-in's AppLovin class: not the plug-in, a plain replacement so the scripts run on .NET.
// Every request is filled with a blank ad; events go to the listener object as the plug-in sends them, by
// SendMessage("onAppLovinEventReceived", EVENT), with the event names AppLovinEventsListener reads.
using UnityEngine;

public static class AppLovin
{
    private static string s_ListenerName;
    private static bool s_HasInterstitial;
    private static bool s_HasRewarded;

    static AppLovin()
    {
        Engine.ResetStandIns += () =>
        {
            s_ListenerName = null;
            s_HasInterstitial = false;
            s_HasRewarded = false;
        };
    }

    public static void InitializeSdk()
    {
        Debug.Log("Ad: AppLovin initialized");
    }

    /// <summary>
    /// Events go to the GameObject with this name.
    /// </summary>
    public static void SetUnityAdListener(string i_ObjectName)
    {
        s_ListenerName = i_ObjectName;
    }

    /// <summary>
    /// Shows a banner at the given position (the plug-in's position codes or pixels).
    /// </summary>
    public static void ShowAd(float i_X, float i_Y)
    {
        Debug.Log(string.Format("Ad: AppLovin banner shown at ({0}, {1})", i_X, i_Y));
        send("DISPLAYEDBANNER");
    }

    public static void PreloadInterstitial()
    {
        s_HasInterstitial = true;
        send("LOADEDINTER");
    }

    public static bool HasPreloadedInterstitial()
    {
        return s_HasInterstitial;
    }

    /// <summary>
    /// Shows an interstitial (opened, then hidden); shown once.
    /// </summary>
    public static void ShowInterstitial()
    {
        s_HasInterstitial = false;
        Debug.Log("Ad: AppLovin interstitial shown");
        send("DISPLAYEDINTER");
        send("HIDDENINTER");
    }

    public static void LoadRewardedInterstitial()
    {
        s_HasRewarded = true;
        send("LOADEDREWARDED");
    }

    public static bool IsIncentInterstitialReady()
    {
        return s_HasRewarded;
    }

    /// <summary>
    /// Plays the loaded reward video to the end: reward approved, then hidden.
    /// </summary>
    public static void ShowRewardedInterstitial()
    {
        if (!s_HasRewarded)
        {
            send("LOADREWARDEDFAILED");
            return;
        }

        s_HasRewarded = false;
        Debug.Log("Ad: AppLovin reward video shown");
        send("REWARDAPPROVEDINFO");
        send("HIDDENREWARDED");
    }

    private static void send(string i_Event)
    {
        GameObject l_Listener = s_ListenerName == null ? null : GameObject.Find(s_ListenerName);
        if (l_Listener != null)
        {
            l_Listener.SendMessage("onAppLovinEventReceived", i_Event, SendMessageOptions.DontRequireReceiver);
        }
    }
}
