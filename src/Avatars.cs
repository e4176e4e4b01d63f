/*
 * On each enable, marks avatar hand-pointing as shown in DataManager and logs one analytics
 * impression carrying a snapshot of the player's social names and progress counters.
 */
using UnityEngine;

public class Avatars : MonoBehaviour
{
    //------------------------------------------------------------------
    public AvatarList AvatarsList;

    //------------------------------------------------------------------
    public GameObject AvatarsPanel;
    public GameObject AvatarGameObjectToClone;

    private void OnEnable()
    {
        Singleton<DataManager>.Instance.IsAvatarHandPointingShown = true;

        // Placeholders 0 to 6 match the seven DataManager values in order. A value appended
        // without its own placeholder is silently left out of the payload.
        string l_AnalyticPayload=string.Format(
            "Social: (Fb: {0} GC: {1}) GameLaunch: {2} TotalGameRounds: {3} Diamonds: {4} StrikesBest: {5} TotalVideosWatched: {6}",
            Singleton<DataManager>.Instance.FacebookUserName,
            Singleton<DataManager>.Instance.GameCenterUserName,
            Singleton<DataManager>.Instance.GameLaunch,
            Singleton<DataManager>.Instance.TotalGameRounds,
            Singleton<DataManager>.Instance.Diamonds,
            Singleton<DataManager>.Instance.StrikesBest,
            Singleton<DataManager>.Instance.TotalVideosWatched

        );
        GoogleAnalyticsV4.instance.LogEvent("Impression", "AvatarsList-Selection", l_AnalyticPayload, 0);

    }
}
