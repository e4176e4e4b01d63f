/*
 * Exposes values from Unity Remote Settings as read-only properties. Each property is read fresh
 * on every access and falls back to a default when the key is missing. The two interstitial
 * frequencies are also pushed into GameManager whenever Remote Settings reports an update and
 * after every scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RemoteSettingsManager : Singleton<RemoteSettingsManager> {

    /// <summary>
    /// Keys looked up in Remote Settings; changing a string here reads a different remote value.
    /// </summary>
    private const string k_DiamondsCheat = "DiamondsCheat";
    private const string k_FPS = "FPS";
    private const string k_GameOverRoundsInterstitial = "GameOverRoundsInterstitial";
    private const string k_GameStrikesInterstitial = "GameStrikesInterstitial";
    private const string k_AppLovinBannerEnabled = "AppLovinBannerEnabled";
    private const string k_AppLovinInterstitialEnabled = "AppLovinInterstitialEnabled";
    private const string k_AppLovinVideosEnabled = "AppLovinVideosEnabled";
    private const string k_UnityAdsVideosEnabled = "UnityAdsVideosEnabled";
    private const string k_IsBannerEnabled = "IsBannerEnabled";
    private const string k_IsInterstitialEnabled = "IsInterstitialEnabled";
    [System.Obsolete("Legacy")]
    private const string k_IsContinueFromHighScoreFree = "IsContinueFromHighScoreFree";
    private const string k_MinHighScoreContinueDiamonds = "MinHighScoreContinueDiamonds";
    private const string k_MaxHighScoreContinueDiamonds = "MaxHighScoreContinueDiamonds";
    private const string k_IsHighScoreContinueDiamondsBased = "IsHighScoreContinueDiamondsBased";

    /// <summary>
    /// Inspector values used when the remote min and max continue-diamond keys are absent.
    /// </summary>
    public int MinHighScoreContinueDiamondsDefault;
    public int MaxHighScoreContinueDiamondsDefault;

    public bool DiamondsCheat
    {
        get { return RemoteSettings.GetBool(k_DiamondsCheat, false); }
    }

    public bool RemoteFPS
    {
        get { return RemoteSettings.GetBool(k_FPS, false); }
    }

    public int RemoteGameOverRoundsInterstitial
    {
        // Falls back to GameManager's current value, so with no remote key the push in
        // RemoteSettingsUpdated leaves that value unchanged. The same holds for the strikes value
        // below.
        get { return RemoteSettings.GetInt(k_GameOverRoundsInterstitial, Singleton<GameManager>.Instance.GameOverRoundsInterstitial); }
    }

    public int RemoteGameStrikesInterstitial
    {
        get { return RemoteSettings.GetInt(k_GameStrikesInterstitial, Singleton<GameManager>.Instance.GameStrikesInterstitial); }
    }

    /// <summary>
    /// Every flag in this class defaults to false when its key is absent, except
    /// IsUnityAdsVideosEnabled and IsHighScoreContinueDiamondsBased, which default to true.
    /// </summary>
    public bool IsAppLovinBannerEnabled
    {
        get { return RemoteSettings.GetBool(k_AppLovinBannerEnabled, false); }
    }

    public bool IsAppLovinInterstitialEnabled
    {
        get { return RemoteSettings.GetBool(k_AppLovinInterstitialEnabled, false); }
    }

    public bool IsAppLovinVideosEnabled
    {
        get { return RemoteSettings.GetBool(k_AppLovinVideosEnabled, false); }
    }

    public bool IsUnityAdsVideosEnabled
    {
        get { return RemoteSettings.GetBool(k_UnityAdsVideosEnabled, true); }
    }

    public bool IsBannerEnabled
    {
        get { return RemoteSettings.GetBool(k_IsBannerEnabled, false); }
    }

    public bool IsInterstitialEnabled
    {
        get { return RemoteSettings.GetBool(k_IsInterstitialEnabled, false); }
    }

    public int MinHighScoreContinueDiamonds
    {
        get { return RemoteSettings.GetInt(k_MinHighScoreContinueDiamonds, MinHighScoreContinueDiamondsDefault); }
    }

    public int MaxHighScoreContinueDiamonds
    {
        get { return RemoteSettings.GetInt(k_MaxHighScoreContinueDiamonds, MaxHighScoreContinueDiamondsDefault); }
    }

    public bool IsHighScoreContinueDiamondsBased
    {
        get { return RemoteSettings.GetBool(k_IsHighScoreContinueDiamondsBased, true); }
    }

    [System.Obsolete("Legacy")]
    public bool IsContinueFromHighScoreFree
    {
        get { return RemoteSettings.GetBool(k_IsContinueFromHighScoreFree, false); }
    }

    public override void Awake()
    {
        base.Awake();

        // Updated is unsubscribed in OnDestroy, sceneLoaded in OnDisable.
        RemoteSettings.Updated += RemoteSettingsUpdated;
        // Scene loads re-apply the remote values, so GameManager receives them again after each
        // load.
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

    public override void OnDisable()
    {
        base.OnDisable();

        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        RemoteSettings.Updated -= RemoteSettingsUpdated;
    }

    /// <summary>
    /// The scene and load mode are ignored; any load triggers the same refresh.
    /// </summary>
    private void SceneManager_sceneLoaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode)
    {
        RemoteSettingsUpdated();
    }

    /// <summary>
    /// Reads each remote value with GameManager's current value as the fallback and writes it back,
    /// so only keys present remotely change anything.
    /// </summary>
    void RemoteSettingsUpdated()
    {
        Singleton<GameManager>.Instance.GameOverRoundsInterstitial = RemoteGameOverRoundsInterstitial;
        Singleton<GameManager>.Instance.GameStrikesInterstitial = RemoteGameStrikesInterstitial;
    }
}
