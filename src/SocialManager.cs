/*
 * Keeps the player's best strike score and rank in step with a PlayFab leaderboard. It tries
 * platform logins at Start, and each successful login, scene load or local best-score change
 * starts a PlayFab round trip. On login it reconciles the local and cloud scores and uploads when
 * needed. It then fetches the rank, stores it in DataManager and refills PlayerRanks, announcing
 * each refill through OnPlayerRanksValueChanged. It also sends friend invites through the Facebook
 * SDK and opens the leaderboard screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using DG.Tweening;

public class SocialManager : Singleton<SocialManager>
{
    /// <summary>
    /// The same name is used both to write the statistic and to read the leaderboard, so both refer
    /// to one board.
    /// </summary>
    public const string k_LeaderboardName = "Best Strikes";
    public FacebookLoginButton FacebookLoginButton;
    public GameCenterLoginButton GameCenterLoginButton;
    public GooglePlayLoginButton GooglePlayLoginButton;

    public Action OnPlayerRanksValueChanged;
    /// <summary>
    /// Filled asynchronously by pullLeaderBoardTopAndAroundPlayer and cleared at the start of each
    /// pull, so read it after OnPlayerRanksValueChanged fires.
    /// </summary>
    public List<LeaderBoardItem> PlayerRanks = new List<LeaderBoardItem>();

    PlayFabHelper m_PlayFabHelper = new PlayFabHelper();


    /// <summary>
    /// This only logs missing button references; OnEnable then subscribes to all three buttons and
    /// throws if any is still unset.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        if (FacebookLoginButton == null)
            Debug.LogError("Error! Please set reference for FacebookLoginButton");

        if (GameCenterLoginButton == null)
            Debug.LogError("Error! Please set reference for GameCenterLoginButton");

        if (GooglePlayLoginButton == null)
            Debug.LogError("Error! Please set reference for GooglePlayLoginButton");
    }


    public override void OnEnable()
    {
        base.OnEnable();

        // Every change to the local best score is pushed to the leaderboard through
        // onStrikesBestScoreValueChanged.
        DataManager.Instance.OnStrikesBestScoreValueChanged += onStrikesBestScoreValueChanged;

        FacebookLoginButton.OnSocialLoginSuccess += onSocialLoginSuccess;
        GameCenterLoginButton.OnSocialLoginSuccess += onSocialLoginSuccess;
        GooglePlayLoginButton.OnSocialLoginSuccess += onSocialLoginSuccess;
    }

    public override void OnDisable()
    {
        base.OnDisable();

        // The null check lets this run after the DataManager singleton is gone, but the button
        // references are used without a check.
        if (DataManager.Instance != null)
            DataManager.Instance.OnStrikesBestScoreValueChanged -= onStrikesBestScoreValueChanged;

        FacebookLoginButton.OnSocialLoginSuccess -= onSocialLoginSuccess;
        GameCenterLoginButton.OnSocialLoginSuccess -= onSocialLoginSuccess;
        GooglePlayLoginButton.OnSocialLoginSuccess -= onSocialLoginSuccess;
    }


    void Start()
    {
        // Try to seemlessly login to all social platforms without UI
        if (!FB.IsInitialized)
        {
            // With Facebook auto-login on, the button's onFacebookInitComplete is passed as the
            // SDK's init callback. Otherwise the SDK is only initialised.
            if (DataManager.Instance.IsFacebookSocialAutoLogin)
                FB.Init(FacebookLoginButton.onFacebookInitComplete);
            else
                FB.Init();
        }

        // Platform logins are tried only when Facebook auto-login is off and general auto-login is
        // on. On platforms other than iPhone and Android, neither runs.
        if (!DataManager.Instance.IsFacebookSocialAutoLogin && DataManager.Instance.IsSocialAutoLogin)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                GameCenterLoginButton.Login(false);

            if (Application.platform == RuntimePlatform.Android)
                GooglePlayLoginButton.Login(false);
        }
    }


    public void onSocialLoginSuccess()
    {
        try
        {
            // Reads the player's leaderboard entry first, so the cloud score can be compared with
            // DataManager.StrikesBest before anything is written.
            m_PlayFabHelper.GetLeaderboardPlayerPosition(k_LeaderboardName, (userNameCloud, leaderboardRankPositionCloud, bestStrikesValueCloud) =>
            {
                // A cloud score of 0 counts as nothing uploaded yet. The local best is written,
                // and the rank is fetched only after that write completes.
                if (bestStrikesValueCloud == 0)
                {
                    Debug.LogError(string.Format("Syncing DataManager to the Cloud... updating StrikesBestCloud from {0} to {1}", bestStrikesValueCloud, DataManager.Instance.StrikesBest));

                    UpdateLeaderboardBestStrikes(DataManager.Instance.StrikesBest, GetPlayerRankPosition);
                }
                else
                {
                    Debug.LogError(string.Format("Syncing between Cloud and DataManager... UserName: {0} Rank: {1}(L) <-> {2}(C) StrikesBest {3}(L) <-> {4}(C)",
                                                                                            userNameCloud, DataManager.Instance.PlayerRank, leaderboardRankPositionCloud, DataManager.Instance.StrikesBest, bestStrikesValueCloud));
                    // Check for mismatch between current rank & rank from cloud
                    if (DataManager.Instance.PlayerRank != leaderboardRankPositionCloud)
                        DataManager.Instance.PlayerRank = leaderboardRankPositionCloud;

                    // Only update if local score is better than score from cloud
                    if (DataManager.Instance.StrikesBest > bestStrikesValueCloud)
                    {
                        // Example: local 12 and cloud 9 upload 12. After PlayFab confirms and a
                        // three-second delay, GetPlayerRankPosition refreshes the rank and the
                        // board.
                        UpdateLeaderboardBestStrikes(DataManager.Instance.StrikesBest, GetPlayerRankPosition);
                    }
                    // else, overwrite local score with value from playfab
                    else
                    {
                        // Example: local 7 and cloud 9 set the local best to 9. When both are
                        // equal nothing changes. Either way the rank is fetched at once, with no
                        // write.
                        if (DataManager.Instance.StrikesBest < bestStrikesValueCloud)
                            DataManager.Instance.StrikesBest = bestStrikesValueCloud;

                        GetPlayerRankPosition();
                    }
                }
            });
        }
        catch (Exception e)
        {
            e.Process(name, "onSocialLoginSuccess");
        }
    }

    public override void OnSceneLoaded(UnityEngine.SceneManagement.Scene i_Scene, UnityEngine.SceneManagement.LoadSceneMode i_LoadSceneMode)
    {
        base.OnSceneLoaded(i_Scene, i_LoadSceneMode);

        try
        {
            // Leaderboard reads need a PlayFab session, so a scene load before login only logs and
            // skips the refresh.
            if (PlayFabClientAPI.IsClientLoggedIn())
                GetPlayerRankPosition();
            else
                Debug.LogError("SocialManager-OnSceneLoad: Need to log into PlayFab before Getting Player Rank Position".SetColor(Color.cyan));
        }
        catch (Exception e)
        {
            e.Process(name, "OnSceneLoaded");
        }
    }


    /// <summary>
    /// Writes i_Value as the leaderboard statistic. i_Callback, null by default, runs three seconds
    /// after PlayFab reports success rather than immediately.
    /// </summary>
    public void UpdateLeaderboardBestStrikes(int i_Value, System.Action i_Callback = null)
    {
        try
        {
            Debug.LogError(string.Format("Started updating user StrikesBest: {0}", i_Value));

            m_PlayFabHelper.UpdatePlayerStatistics(k_LeaderboardName, i_Value, result =>
            {
                Debug.LogError(string.Format("Finished updating user StrikesBest: {0}", DataManager.Instance.StrikesBest));

                DOVirtual.DelayedCall(3f, () =>
                {
                    i_Callback.InvokeSafe();
                });
            });
        }
        catch (Exception e)
        {
            e.Process(name, "UpdateLeaderboardBestStrikes");
        }
    }

    /// <summary>
    /// This overload lets GetPlayerRankPosition be passed as a System.Action, as
    /// onSocialLoginSuccess does. In C#, a call with no arguments binds here, not to the
    /// optional-parameter version.
    /// </summary>
    public void GetPlayerRankPosition()
    {
        GetPlayerRankPosition(null);
    }

    public void GetPlayerRankPosition(System.Action i_Callback = null)
    {
        try
        {
            // Fetches the player's entry, copies its rank into DataManager, starts refilling
            // PlayerRanks around that rank, then runs i_Callback.
            m_PlayFabHelper.GetLeaderboardPlayerPosition(k_LeaderboardName, (userName, leaderboardRankPosition, bestStrikesValue) =>
            {
                Debug.LogError(string.Format("Pulled rank, UserName: {0} Rank: {1} StrikesBest {2}", userName, leaderboardRankPosition, bestStrikesValue));

                // Check to make sure local ranking didn't change while we made the playfab call            
                if (DataManager.Instance.PlayerRank != leaderboardRankPosition)
                    DataManager.Instance.PlayerRank = leaderboardRankPosition;

                pullLeaderBoardTopAndAroundPlayer(leaderboardRankPosition);

                i_Callback.InvokeSafe();
            });
        }
        catch (Exception e)
        {
            e.Process(name, "GetPlayerRankPosition");
        }
    }

    // Pull leaderboard based on player position, If player is in 1-5 positions global ranking, pull the Top-6 otherwise
    // pull Top-3 and Around the Player+1,-1,-2,-3
    void pullLeaderBoardTopAndAroundPlayer(int i_PlayerRank)
    {
        try
        {
            // Clearing first stops entries from an earlier pull mixing with the new ones.
            PlayerRanks.Clear();

            // Example: rank 4 pulls the top 6, which already includes the player. Rank 20 pulls
            // the top 3 plus the entries the helper returns around the player. Any rank up to 5,
            // including 0 or below, takes this first branch.
            if (i_PlayerRank <= 5)
            {
                Debug.LogError("Pulling leaderboard... TOP-6");

                m_PlayFabHelper.GetLeaderboardTopN(k_LeaderboardName, 6, 
                    (leaderBoardItems) =>
                    {
                        PlayerRanks.AddRange(leaderBoardItems);

                        OnPlayerRanksValueChanged.InvokeSafe();
                    });
            }
            else
            {
                Debug.LogError("Pulling leaderboard... TOP-3 + AroundPlayer-3");

                m_PlayFabHelper.GetLeaderboardTopN(k_LeaderboardName, 3,
                    (leaderBoardItems) =>
                    {
                        // Inserting at index 0 keeps the top entries first whichever response
                        // arrives first, because the around-player entries are always appended.
                        PlayerRanks.InsertRange(0, leaderBoardItems);

                        // In this branch the event fires once per response, so listeners may first
                        // see a partial list and then the combined one.
                        OnPlayerRanksValueChanged.InvokeSafe();
                    });

                m_PlayFabHelper.GetLeaderboardAroundPlayerN(k_LeaderboardName, 3,
                    (leaderBoardItems) =>
                    {
                        PlayerRanks.AddRange(leaderBoardItems);

                        OnPlayerRanksValueChanged.InvokeSafe();
                    });
            }
        }
        catch (Exception e)
        {
            e.Process(name, "pullLeaderBoardTopAndAroundPlayer");
        }
    }

    void onStrikesBestScoreValueChanged(int i_Value)
    {
        try
        {
            Debug.LogError("SocialManager StrikesBest changed to " + i_Value);

            // No callback is passed, so a score change uploads the value without refreshing the
            // rank or PlayerRanks.
            UpdateLeaderboardBestStrikes(i_Value);
        }
        catch (Exception e)
        {
            e.Process(name, "onStrikesBestScoreValueChanged");
        }
    }


    public void Invite()
    {        
        try
        {
            // When the SDK is not initialised, nothing is sent and the caller gets no feedback.
            if (FB.IsInitialized)
            {
                // The message reads the best score through GetInt with a default of 0, so it shows
                // 0 when no value is stored.
                FB.AppRequest(
                    message: "My Best Strikes are " + DataManager.Instance.GetInt(eDataTypeInt.StrikesBest, 0) + " points! Can you beat it?",
                    title: "Friend Challenge!",
                    callback: inviteFinishedCallback);
            }
        }
        catch (Exception e)
        {
            e.Process(name, "Invite");
        }
    }

    void inviteFinishedCallback(IAppRequestResult result)
    {
        try
        {
            string l_ListOfInvited = Facebook.Unity.Utilities.ToCommaSeparateList(result.To);
            // The invitee count comes from splitting the comma-separated list; for example "a,b"
            // gives 2.
            Debug.LogError(string.Format("Sent Invite to {0}: {1}", l_ListOfInvited.Split(',').Length, l_ListOfInvited));

            GoogleAnalyticsV4.instance.LogEvent("Social-Facebook-Invite", string.Format("FacebookUser: {0} Invites: {1}", DataManager.Instance.FacebookUserName, l_ListOfInvited), "None", 0);
        }
        catch (Exception e)
        {
            e.Process(name, "appRequestCallback");
        }
    }


    /// <summary>
    /// Logs the player's name, best score and rank to analytics, then switches to the leaderboard
    /// screen. It does not refresh PlayerRanks itself.
    /// </summary>
    public void ShowLeaderBoard()
    {
        string l_ActionLabel = string.Format("Username: {0} StrikesBest: {1} Rank: {2}", DataManager.Instance.CurrentSocialUserName, DataManager.Instance.StrikesBest, DataManager.Instance.PlayerRank);
        Debug.LogError(string.Format("Social-Leaderboard: {0}", l_ActionLabel));
        GoogleAnalyticsV4.instance.LogEvent("Social-Leaderboard", l_ActionLabel, "None", 0);

        GUIManager.Instance.ShowScreen(GUIManager.Instance.Screens.LeaderBoard);
    }
}
