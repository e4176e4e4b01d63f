/*
 * Wraps the PlayFab client API for social sign-in, display-name sync and leaderboards. The static
 * Facebook, Google Play and Game Center logins each ask for the player profile and user data along
 * with the login. Each then routes the result to a completion handler that applies any pending
 * ResetRank value, resolves a user name and pushes it to the PlayFab display name before calling
 * the caller's success callback. Failures are logged, sent to analytics and reported through the
 * fail callback. The instance methods log in with a custom ID, read leaderboards into
 * LeaderBoardItem arrays and write statistics, and each of them returns early unless the client is
 * already logged in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DBDefinitions;
using PlayFab;
using PlayFab.ClientModels;
using System.Linq;
using Facebook.Unity;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

/// <summary>
/// Mixes static and instance members: LoginPlayFab, the leaderboard readers and
/// UpdatePlayerStatistics need an instance, though none of them reads instance fields.
/// </summary>
public class PlayFabHelper{

    /// <summary>
    /// Source tag passed to e.Process in every catch block so logged exceptions name this helper;
    /// it is a public static field, so reassigning it changes that tag for every caller.
    /// </summary>
    public static string name = "PlayFabHelper";

    /// <summary>
    /// ========== PlayFab Authentication ==========
    /// </summary>

    //Facebook Authentication
    public static void LoginToPlayFabFacebook(string i_AccessToken, Action<string> i_SuccessCallback, Action i_FailCallback)
    {
        // The try only covers building and sending the request; the result lambdas run later,
        // inside handlers that have their own try blocks.
        try
        {
            // CreateAccount makes PlayFab create a new player for an unseen Facebook token instead
            // of failing. InfoRequestParameters asks for user data and for the profile with
            // display name and linked accounts, which onPlayFabFacebookAuthComplete needs to read
            // the stored Facebook user name, the display name and the ResetRank key without a
            // second call.
            PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest()
            {
                CreateAccount = true,
                AccessToken = i_AccessToken,
                InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                {
                    GetPlayerProfile = true,
                    GetUserData = true,
                    ProfileConstraints = new PlayerProfileViewConstraints
                    {
                        ShowDisplayName = true,
                        ShowLinkedAccounts = true
                    }
                }
            },
            i_Result => { onPlayFabFacebookAuthComplete(i_Result, i_SuccessCallback); },
            i_Error => { onPlayFabFacebookAuthFailed(i_Error, i_FailCallback); });
        }
        catch(Exception e)
        {
            e.Process(name, "LoginToPlayFabFacebook");
        }
    }

    /// <summary>
    /// Resolves the Facebook name to show: a known name is returned at once, otherwise the Graph
    /// API is asked for the current user's name. "None" counts as missing because
    /// GetUserNameInCloud returns it when no Facebook account is linked. The callback fires only
    /// with a usable name; on an error or an empty name it is never invoked.
    /// </summary>
    public static void GetFacebookUserName(string i_CurrentFacebookUserName, Action<string> i_ResultCallback)
    {
        try
        {
            // Example: "Ann" is handed back synchronously, while null, "" or "None" triggers the
            // /me request and an asynchronous answer.
            if(!string.IsNullOrEmpty(i_CurrentFacebookUserName) && i_CurrentFacebookUserName != "None")
            {
                i_ResultCallback.InvokeSafe(i_CurrentFacebookUserName);
            }
            else
            {
                FB.API("/me?fields=name", HttpMethod.GET, result =>
                {
                    // The name is used only when the response has no error and carries a "name"
                    // key; string.Format turns the boxed dictionary value into a string.
                    if (result != null && string.IsNullOrEmpty(result.Error) && result.ResultDictionary != null && result.ResultDictionary.ContainsKey("name"))
                    {
                        string l_ProfileName = string.Format("{0}", result.ResultDictionary["name"]);

                        // An empty name ends here with no callback and no error log, because the
                        // error branch below belongs to the outer check.
                        if(!string.IsNullOrEmpty(l_ProfileName))
                        {
                            i_ResultCallback.InvokeSafe(l_ProfileName);
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Format("Error getting facebook username, reason: {0}", result.Error));

                        // The analytics label is the name that was passed in, which in this branch
                        // is null, empty or "None".
                        GoogleAnalyticsV4.instance.LogEvent("Error", "PlayFabHelpere-GetFacebookUserName" , i_CurrentFacebookUserName, 0);
                    }
                });        
            }
        }
        catch(Exception e)
        {
            e.Process(name, "GetFacebookUserName");
        }
    }

    /// <summary>
    /// Requests the user's Graph picture at 128 by 128 and hands the resulting texture to the
    /// callback; on any error or missing texture the callback is skipped, so callers must not wait
    /// on it.
    /// </summary>
    public static void GetFacebookProfileImage(string i_UserId, Action<Texture2D> i_ProfileImageCallback)
    {
        try
        {
            FB.API(string.Format("/{0}/picture?width=128&height=128", i_UserId), HttpMethod.GET, result =>
            {
                if (result != null && string.IsNullOrEmpty(result.Error) && result.Texture != null)
                {
                    i_ProfileImageCallback.InvokeSafe(result.Texture);
                }
                else
                {
                    Debug.LogError(string.Format("Error getting profile image, reason: {0}", result.Error));
                }
            });
        }
        catch(Exception e)
        {
            e.Process(name, "GetFacebookProfileImage");
        }
    }

    //RESULT: Facebook authentication with playfab is completed
    private static void onPlayFabFacebookAuthComplete(LoginResult i_Result, Action<string> i_SuccessCallback)
    {
        try
        {
            // Reads the user name stored on the linked Facebook account and the current display
            // name from the login payload; either is "None" when the profile is missing, and the
            // Facebook name also when no Facebook account is linked.
            string l_FacebookUserName = GetUserNameInCloud(i_Result, LoginIdentityProvider.Facebook);
            string l_PlayerDisplayNameCloud = GetDisplayNameInCloud(i_Result);

            //Process ResetRank if available
            processResetRank(i_Result);

            // Success is reported only from inside the name lookup, so when GetFacebookUserName
            // cannot resolve a name the caller's success callback never runs although the PlayFab
            // login succeeded; the ResetRank step above has already run by then.
            GetFacebookUserName(l_FacebookUserName, i_FacebookUserName => 
            {
                // Example: cloud display name "None" and Facebook name "Ann" differ, so the
                // display name is set to "Ann"; if both were "Ann" no request is sent.
                processDisplayName(l_PlayerDisplayNameCloud, i_FacebookUserName);

                Debug.LogError(string.Format(("PlayFab Facebook Auth Complete! FaceUserName: {0} DisplayName: {1}").SetColor(Color.yellow), i_FacebookUserName, l_PlayerDisplayNameCloud));

                i_SuccessCallback.InvokeSafe(i_FacebookUserName);
            });
        }
        catch(Exception e)
        {
            e.Process(name, "onPlayFabFacebookAuthComplete");
        }
    }

    //RESULT: Facebook authentication with playfab failed
    private static void onPlayFabFacebookAuthFailed(PlayFabError i_Error, Action i_FailCallback)
    {
        try
        {
            // Both the log line and the analytics event use PlayFab's generated error report as
            // their text.
            Debug.LogError(string.Format(("PlayFab Facebook Auth Failed: {0}").SetColor(Color.yellow), i_Error.GenerateErrorReport()));

            GoogleAnalyticsV4.instance.LogEvent("PlayFab-Facebook-AuthFailed", i_Error.GenerateErrorReport(), "None", 0);

            // Runs after logging and analytics; if either of those throws, the catch below handles
            // it and the fail callback is skipped.
            i_FailCallback.InvokeSafe();
        }
        catch(Exception e)
        {
            e.Process(name, "onPlayFabFacebookAuthFailed");
        }
    }

    //GooglePlay Authentication
    public static void LoginToPlayFabGooglePlay(ILocalUser i_User, Action<string> i_SuccessCallback, Action i_FailCallback)
    {
        try
        {
            // A null user only logs an error; neither callback is invoked, so the caller gets no
            // answer.
            if(i_User != null)
            {
                // The server auth code comes from the Play Games platform instance, not from
                // i_User; i_User is only used later for its userName.
                PlayFabClientAPI.LoginWithGoogleAccount(new LoginWithGoogleAccountRequest()
                {
                    CreateAccount = true,		
                    ServerAuthCode = PlayGamesPlatform.Instance.GetServerAuthCode(),
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                    {
                        GetPlayerProfile = true,
                        GetUserData = true,
                        ProfileConstraints = new PlayerProfileViewConstraints
                        {
                            ShowDisplayName = true,
                            ShowLinkedAccounts = true
                        }
                    }
                },
                i_Result => { onPlayfabSocialAuthComplete(i_Result, i_User, i_SuccessCallback, Platform.GooglePlay); },
                i_Error => { onPlayfabSocialAuthFailed(i_Error, i_FailCallback, Platform.GooglePlay); });
            }
            else
            {
                Debug.LogError("LoginToPlayFabGooglePlay, ILocalUser is null");
            }
        }
        catch(Exception e)
        {
            e.Process(name, "LoginToPlayFabGooglePlay");
        }
    }

    //GameCenter Authentication
    public static void LoginToPlayFabGameCenter(ILocalUser i_User, Action<string> i_SuccessCallback, Action i_FailCallback)
    {
        try
        {
            if(i_User != null)
            {
                // Sends the local user's userName as the Game Center PlayerId and requests the
                // same profile and user data as the other logins.
                PlayFabClientAPI.LoginWithGameCenter(new LoginWithGameCenterRequest()
                {
                    CreateAccount = true,
                    PlayerId = i_User.userName,		
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                    {
                        GetPlayerProfile = true,
                        GetUserData = true,
                        ProfileConstraints = new PlayerProfileViewConstraints
                        {
                            ShowDisplayName = true,
                            ShowLinkedAccounts = true
                        }
                    }
                },
                i_Result => { onPlayfabSocialAuthComplete(i_Result, i_User, i_SuccessCallback, Platform.GameCenter); },
                i_Error => { onPlayfabSocialAuthFailed(i_Error, i_FailCallback, Platform.GameCenter); });
            } 
            else
            {
                // As with Google Play, a null user leaves both callbacks uninvoked.
                Debug.LogError("LoginToPlayFabGameCenter, ILocalUser is null");
            }
        }
        catch(Exception e)
        {
            e.Process(name, "LoginToPlayFabGameCenter");
        }
    }

    //RESULT: Social authentication with playfab is completed
    private static void onPlayfabSocialAuthComplete(LoginResult i_Result, ILocalUser i_User, Action<string> i_SuccessCallback, Platform i_Platform)
    {
        try
        {
            // Unlike the Facebook path, the name pushed to PlayFab is the platform's local
            // userName, read synchronously, so success is reported within this call.
            string l_PlayerDisplayNameCloud = GetDisplayNameInCloud(i_Result);

            // A null user yields an empty name, which processDisplayName ignores but which is
            // still passed to the success callback.
            string l_UserName = i_User != null ? i_User.userName : string.Empty;

            //Process ResetRank if available
            processResetRank(i_Result);

            processDisplayName(l_PlayerDisplayNameCloud, l_UserName);

            Debug.LogError(string.Format(("PlayFab {0} Auth Complete! UserName: {1} DisplayName: {2}").SetColor(Color.yellow), i_Platform, l_UserName, l_PlayerDisplayNameCloud));

            i_SuccessCallback.InvokeSafe(l_UserName);
        }
        catch(Exception e)
        {
            e.Process(name, string.Format("onPlayfabSocialAuthFailed-{0}", i_Platform));
        }
    }

    //RESULT: Social authentication with playfab failed
    private static void onPlayfabSocialAuthFailed(PlayFabError i_Error, Action i_FailCallback, Platform i_Platform)
    {
        try
        {
            Debug.LogError(string.Format(("PlayFab {0} Auth Failed: {1}").SetColor(Color.yellow), i_Platform, i_Error.GenerateErrorReport()));

            // The platform enum's name is put into the analytics action, for example
            // "PlayFab-GooglePlay-AuthFailed".
            GoogleAnalyticsV4.instance.LogEvent(string.Format("PlayFab-{0}-AuthFailed", i_Platform), i_Error.GenerateErrorReport(), "None", 0);

            i_FailCallback.InvokeSafe();
        }
        catch(Exception e)
        {
            e.Process(name, string.Format("onPlayfabSocialAuthFailed-{0}", i_Platform));
        }
    }

    /// <summary>
    /// Copies the platform user name into the PlayFab display name only when they differ and the
    /// user name is non-empty; a "None" user name passes this check but is then refused inside
    /// UpdateDisplayName. No callbacks are passed, so the outcome is only logged.
    /// </summary>
    private static void processDisplayName(string i_DisplayName, string i_UserName)
    {
        if(i_DisplayName != i_UserName && !string.IsNullOrEmpty(i_UserName))
        {
            UpdateDisplayName(i_UserName);
        }
    }

    /// <summary>
    /// Sets the title display name for the logged-in player. Nothing is sent when the client is not
    /// logged in or the name is empty or "None"; those cases only log and invoke neither callback.
    /// A server error is logged through DebugPlayFabError before the optional error callback runs.
    /// </summary>
    public static void UpdateDisplayName(string i_UserName, Action<UpdateUserTitleDisplayNameResult> i_ResultCallback = null, Action<PlayFabError> i_ErrorCallback = null)
    {
        try
        {
            if(PlayFabClientAPI.IsClientLoggedIn())
            {
                if(!string.IsNullOrEmpty(i_UserName) && i_UserName != "None")
                {
                    PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest()
                                                                {
                                                                    DisplayName = i_UserName
                                                                }, 
                                                                result => 
                                                                {
                                                                    Debug.LogError(string.Format(("Updated player DisplayName successfully: {0}").SetColor(Color.yellow), result.DisplayName));

                                                                    i_ResultCallback.InvokeSafe(result);
                                                                }, 
                                                                error => 
                                                                {
                                                                    DebugPlayFabError("UpdateDisplayName", error);

                                                                    i_ErrorCallback.InvokeSafe(error);
                                                                });
                }
                else
                {
                    Debug.LogError("Can't Update DisplayName since UserName is Empty!");
                }
            }
            else
            {
                Debug.LogError(string.Format("Must be logged into PlayFab in ordert to update DisplayName to {0}", i_UserName));
            }
        }
        catch(Exception e)
        {
            e.Process(name, "UpdateDisplayName");
        }
    }

    /// <summary>
    /// Logs in by custom ID, using i_UserName as that ID and creating the account if it does not
    /// exist, and asks for account info, profile, statistics, user data and title data in the same
    /// response. If a client session already exists, it only logs and neither callback runs.
    /// </summary>
    public void LoginPlayFab(string i_UserName, Action<LoginResult> i_LoginResultCallback, Action<PlayFabError> i_PlayFabErrorCallback)
    {
        Debug.LogError("Logging via PlayFab...");

        //Log into PlayFab
        if (!PlayFabClientAPI.IsClientLoggedIn())
        {
            var request = new LoginWithCustomIDRequest 
            { 
                                                        CustomId = i_UserName, 
                                                        CreateAccount = true,
                                                        InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                                                                                {
                                                                                    GetUserAccountInfo = true,
                                                                                    GetPlayerProfile = true,
                                                                                    GetPlayerStatistics = true,
                                                                                    GetUserData = true,
                                                                                    GetTitleData = true
                                                                                }
            };
            var loginResponse = new Action<LoginResult>(loginResult =>
                                                        {
                                                            string l_DisplayName = string.Empty;
                                                            // The display name is read only for the log line; it
                                                            // stays empty when the payload or profile is
                                                            // missing.
                                                            if(loginResult.InfoResultPayload != null && loginResult.InfoResultPayload.PlayerProfile != null)
                                                            {
                                                                l_DisplayName = loginResult.InfoResultPayload.PlayerProfile.DisplayName;
                                                            }

                                                            // now we are logged in
                                                            Debug.LogError(string.Format("Login succesful: {0}-{1}", loginResult.PlayFabId, l_DisplayName));

                                                            // The whole LoginResult, including the requested
                                                            // payload, is passed on unchanged.
                                                            i_LoginResultCallback.Invoke(loginResult);
                                                        });

            var loginError = new Action<PlayFabError>(playFabError =>
                                                      {
                                                          Debug.LogError(playFabError.GenerateErrorReport());

                                                          i_PlayFabErrorCallback.InvokeSafe(playFabError);
                                                      });

            PlayFabClientAPI.LoginWithCustomID(request, loginResponse, loginError);
        }
        else
        {
            Debug.LogError("User is already logged in to PlayFab");
        }
    }

    /// <summary>
    /// ========== PlayFab Leaderboards ==========
    /// PlayFabHelper functions to interact with the PlayFab Cloud Leaderboards
    /// GetLeaderboardTopN: Gets wanted N number of users from the top of the leaderboard
    /// GetLeaderboardAroundPlayerN: Gets wanted N number of users (half above and half below player)
    /// GetLeaderboardPlayerPosition: Gets player position in the leaderboard
    /// </summary>

    public void GetLeaderboardTopN(string i_LeaderboardName, int i_N, Action<LeaderBoardItem[]> i_ItemsCallback)
    {
        // Every leaderboard and statistics method checks the session first and returns without any
        // callback when not logged in.
        if(!PlayFabClientAPI.IsClientLoggedIn())
        {
            clientIsNotLoggedDebugErrorLog();

            return;
        }

        // The requested count is clamped to 0 through 100, while the output array below is still
        // sized by the unclamped i_N.
        GetLeaderboardRequest l_Request = new GetLeaderboardRequest()
                                          {
                                              StatisticName = i_LeaderboardName,
                                              MaxResultsCount = Mathf.Clamp(i_N, 0, 100),
                                              ProfileConstraints = new PlayerProfileViewConstraints()
                                                                   {
                                                                       ShowDisplayName = true,
                                                                       ShowLinkedAccounts = true
                                                                   }
        };

        PlayFabClientAPI.GetLeaderboard(l_Request, 
                                        result => 
                                        {
                                            // The array always has i_N slots and is filled from
                                            // index 0, leaving unused slots null. Example: i_N 10
                                            // with 7 rows gives 7 items followed by 3 nulls. If
                                            // more rows than i_N come back, nothing is copied and
                                            // the callback gets only nulls.
                                            LeaderBoardItem[] l_LeaderBoards = new LeaderBoardItem[i_N];
                                            if (result != null && result.Leaderboard != null &&
                                                result.Leaderboard.Count <= i_N)
                                            {
                                                for (int i = 0; i < result.Leaderboard.Count; i++)
                                                {
                                                    LeaderBoardItem l_Item = new LeaderBoardItem();
                                                    
                                                    l_Item.Id = result.Leaderboard[i].PlayFabId;
                                                    l_Item.DisplayName = result.Leaderboard[i].DisplayName;
                                                    // PlayFab positions start at 0, so 1 is added to get
                                                    // a 1-based rank: position 0 becomes rank 1.
                                                    l_Item.RankPosition = result.Leaderboard[i].Position + 1;
                                                    // The statistic value is stored as the player's best
                                                    // strikes.
                                                    l_Item.BestStrikes = result.Leaderboard[i].StatValue;

                                                    if(result.Leaderboard[i].Profile != null &&
                                                       result.Leaderboard[i].Profile.LinkedAccounts != null &&
                                                       result.Leaderboard[i].Profile.LinkedAccounts.Count > 0)
                                                    {
                                                        // Each platform id field keeps the last matching
                                                        // linked account, and accounts for other providers
                                                        // are ignored.
                                                        foreach (LinkedPlatformAccountModel l_LinkedPlatformAccount in result.Leaderboard[i].Profile.LinkedAccounts)
                                                        {
                                                            if(l_LinkedPlatformAccount != null)
                                                            {
                                                                if(l_LinkedPlatformAccount.Platform == LoginIdentityProvider.Facebook)
                                                                {
                                                                    l_Item.FacebookId = l_LinkedPlatformAccount.PlatformUserId;
                                                                }
                                                                if(l_LinkedPlatformAccount.Platform == LoginIdentityProvider.GameCenter)
                                                                {
                                                                    l_Item.GameCenterId = l_LinkedPlatformAccount.PlatformUserId;
                                                                }
                                                                if(l_LinkedPlatformAccount.Platform == LoginIdentityProvider.GooglePlay)
                                                                {
                                                                    l_Item.GooglePlayId = l_LinkedPlatformAccount.PlatformUserId;
                                                                }
                                                            }
                                                        }        
                                                    }

                                                    l_LeaderBoards[i] = l_Item;

                                                    // Logs Profile.DisplayName too; a row without a
                                                    // profile logs it empty.
                                                    Debug.LogError(string.Format("GetLeaderboardTopN: Name: {0} {1}", l_Item.DisplayName, result.Leaderboard[i].Profile?.DisplayName));
                                                }
                                            }

                                            // Called whether or not rows were copied; on a request
                                            // error only the error branch runs, so this callback
                                            // is never invoked.
                                            i_ItemsCallback.InvokeSafe(l_LeaderBoards);
                                        }, 
                                        error => 
                                        {
                                            Debug.LogError(error.GenerateErrorReport());
                                        });
    }

    /// <summary>
    /// Same mapping as GetLeaderboardTopN, but the rows are the players ranked around the current
    /// player, so the ranks start wherever that window begins rather than at 1.
    /// </summary>
    public void GetLeaderboardAroundPlayerN(string i_LeaderboardName, int i_N, Action<LeaderBoardItem[]> i_ItemsCallback)
    {
        if(!PlayFabClientAPI.IsClientLoggedIn())
        {
            clientIsNotLoggedDebugErrorLog();

            return;
        }

        GetLeaderboardAroundPlayerRequest l_Request = new GetLeaderboardAroundPlayerRequest()
                                          {
                                              StatisticName = i_LeaderboardName,
                                              MaxResultsCount = Mathf.Clamp(i_N, 0, 100),
                                              ProfileConstraints = new PlayerProfileViewConstraints()
                                                                   {
                                                                       ShowDisplayName = true,
                                                                       ShowLinkedAccounts = true
                                                                   }
        };

        PlayFabClientAPI.GetLeaderboardAroundPlayer(l_Request, 
                                        result => 
                                        {
                                            // Sized by i_N as in the top-N version: short results
                                            // leave trailing nulls and oversized results leave
                                            // every slot null.
                                            LeaderBoardItem[] l_LeaderBoards = new LeaderBoardItem[i_N];
                                            if (result != null && result.Leaderboard != null &&
                                                result.Leaderboard.Count <= i_N)
                                            {
                                                for (int i = 0; i < result.Leaderboard.Count; i++)
                                                {
                                                    LeaderBoardItem l_Item = new LeaderBoardItem();
                                                    
                                                    l_Item.Id = result.Leaderboard[i].PlayFabId;
                                                    l_Item.DisplayName = result.Leaderboard[i].DisplayName;
                                                    l_Item.RankPosition = result.Leaderboard[i].Position + 1;
                                                    l_Item.BestStrikes = result.Leaderboard[i].StatValue;

                                                    if(result.Leaderboard[i].Profile != null &&
                                                       result.Leaderboard[i].Profile.LinkedAccounts != null)
                                                    {
                                                        foreach (LinkedPlatformAccountModel l_LinkedPlatformAccount in result.Leaderboard[i].Profile.LinkedAccounts)
                                                        {
                                                            if(l_LinkedPlatformAccount != null)
                                                            {
                                                                if(l_LinkedPlatformAccount.Platform == LoginIdentityProvider.Facebook)
                                                                {
                                                                    l_Item.FacebookId = l_LinkedPlatformAccount.PlatformUserId;
                                                                }
                                                                if(l_LinkedPlatformAccount.Platform == LoginIdentityProvider.GameCenter)
                                                                {
                                                                    l_Item.GameCenterId = l_LinkedPlatformAccount.PlatformUserId;
                                                                }
                                                                if(l_LinkedPlatformAccount.Platform == LoginIdentityProvider.GooglePlay)
                                                                {
                                                                    l_Item.GooglePlayId = l_LinkedPlatformAccount.PlatformUserId;
                                                                }
                                                            }
                                                        }
                                                    }

                                                    l_LeaderBoards[i] = l_Item;

                                                    Debug.LogError(string.Format("GetLeaderboardAroundPlayerN: Name: {0}", l_Item.DisplayName));
                                                }
                                            }

                                            i_ItemsCallback.InvokeSafe(l_LeaderBoards);
                                        }, 
                                        error => 
                                        {
                                            Debug.LogError(error.GenerateErrorReport());
                                        });
    }

    public void GetLeaderboardPlayerPosition(string i_LeaderboardName, Action<string, int, int> i_PositionCallback)
    {
        if(!PlayFabClientAPI.IsClientLoggedIn())
        {
            clientIsNotLoggedDebugErrorLog();

            return;
        }

        // With MaxResultsCount 1 the window around the player holds only the player's own row, so
        // entry 0 is the caller's own ranking.
        GetLeaderboardAroundPlayerRequest l_Request = new GetLeaderboardAroundPlayerRequest()
                                          {
                                              StatisticName = i_LeaderboardName,
                                              MaxResultsCount = 1,
                                              ProfileConstraints = new PlayerProfileViewConstraints()
                                                                   {
                                                                       ShowDisplayName = true
                                                                   }
        };

        PlayFabClientAPI.GetLeaderboardAroundPlayer(l_Request, 
                                                    result => 
                                                    {
                                                        if(result != null && result.Leaderboard != null && result.Leaderboard.Count > 0)
                                                        {
                                                            string l_DisplayName = result.Leaderboard[0].DisplayName;
                                                            int l_Position = result.Leaderboard[0].Position;
                                                            int l_StatValue = result.Leaderboard[0].StatValue;

                                                            // Converted to a 1-based rank, as in the list
                                                            // methods.
                                                            l_Position += 1;

                                                            // Receives display name, 1-based rank and statistic
                                                            // value; an empty result only logs and skips the
                                                            // callback.
                                                            if(i_PositionCallback != null)
                                                                i_PositionCallback(l_DisplayName, l_Position, l_StatValue);
                                                        }
                                                        else
                                                        {
                                                            Debug.LogError("Error retrieving Leaderboard");
                                                        }
                                                        
                                                    }, 
                                                    error => 
                                                    {
                                                        Debug.LogError(error.GenerateErrorReport());
                                                    });
    }

    /// <summary>
    /// Writes one statistic named after the leaderboard; PlayFab leaderboards rank by statistics,
    /// so the readers above report this value as BestStrikes when queried with the same name.
    /// </summary>
    public void UpdatePlayerStatistics(string i_LeaderboardName, int i_Value, Action<UpdatePlayerStatisticsResult> i_UpdatePlayerStatisticsResultCallback = null, Action<PlayFabError> i_PlayFabErrorCallback = null)
    {
        if(!PlayFabClientAPI.IsClientLoggedIn())
        {
            clientIsNotLoggedDebugErrorLog();
            
            return;
        }

        UpdatePlayerStatisticsRequest l_Request = new UpdatePlayerStatisticsRequest()
                                              {
                                                  Statistics = new List<StatisticUpdate>()
                                                               {
                                                                  new StatisticUpdate()
                                                                  {
                                                                      StatisticName = i_LeaderboardName,
                                                                      Value = i_Value,
                                                                  }
                                                               },
        };

        PlayFabClientAPI.UpdatePlayerStatistics(l_Request, 
        result => 
        {
            i_UpdatePlayerStatisticsResultCallback.InvokeSafe(result);
        }, 
        error => 
        {
            // A generic log line is written before the error goes to the optional error callback.
            Debug.LogError("Error updating player statistics");

            i_PlayFabErrorCallback.InvokeSafe(error);
        });
    }

    /// <summary>
    /// Shared log line for the logged-out guard in the instance methods.
    /// </summary>
    private static void clientIsNotLoggedDebugErrorLog()
    {
        Debug.LogError("Client is not logged into PlayFab");
    }

    /// <summary>
    /// Prefixes PlayFab's error report with the calling method's name.
    /// </summary>
    public static void DebugPlayFabError(string i_FunctionName, PlayFabError i_Error)
    {
        Debug.LogError(string.Format("{0}: Error:{1}", i_FunctionName, i_Error.GenerateErrorReport()));
    }

    /// <summary>
    /// Returns the display name from the login payload, or "None" when the result, payload or
    /// profile is missing; a present profile returns its DisplayName as is, which may be null.
    /// </summary>
    public static string GetDisplayNameInCloud(LoginResult i_Result)
    {
        string l_PlayerDisplayNameCloud = "None";

        if (i_Result != null && i_Result.InfoResultPayload != null && i_Result.InfoResultPayload.PlayerProfile != null)
        {
            l_PlayerDisplayNameCloud = i_Result.InfoResultPayload.PlayerProfile.DisplayName;
        }

        return l_PlayerDisplayNameCloud;
    }
    
    /// <summary>
    /// Scans the profile's linked accounts for the given provider and returns that account's
    /// Username, with the last match winning. "None" is returned when nothing matches or the
    /// profile is missing, which GetFacebookUserName treats as an unknown name.
    /// </summary>
    public static string GetUserNameInCloud(LoginResult i_Result, LoginIdentityProvider i_Platform)
    {
        string l_PlayerUserNameCloud = "None";

        if (i_Result != null && i_Result.InfoResultPayload != null && i_Result.InfoResultPayload.PlayerProfile != null)
        {
            if (i_Result.InfoResultPayload.PlayerProfile.LinkedAccounts != null)
            {
                foreach (var l_LinkedPlatform in i_Result.InfoResultPayload.PlayerProfile.LinkedAccounts)
                {
                    if (l_LinkedPlatform.Platform == i_Platform)
                    {
                        l_PlayerUserNameCloud = l_LinkedPlatform.Username;
                    }
                }
            }
        }

        return l_PlayerUserNameCloud;
    }

    /// <summary>
    /// Applies a best-strikes reset requested through user data: when a ResetRank key is present,
    /// its value replaces the local StrikesBest and the key is then deleted so the reset happens
    /// once. If deletion fails it is only logged, so the key remains and the reset is applied again
    /// on the next login.
    /// </summary>
    private static void processResetRank(LoginResult i_Result)
    {
        try
        {
            if (IsResetRankSet(i_Result))
            {
                int l_BestStrikesReset = GetBestStrikesResetValueFromCloud(i_Result);

                // The local value is written only when it differs; the key is removed either way.
                if (Singleton<DataManager>.Instance.StrikesBest != l_BestStrikesReset)
                {
                    Debug.LogError(string.Format("ResetRank: Reset player BestStrikes to {0}", l_BestStrikesReset));

                    Singleton<DataManager>.Instance.StrikesBest = l_BestStrikesReset;
                }

                //Remove "ResetRank" parameter
                UpdateUserDataRequest l_UpdateUserDataRequest = new UpdateUserDataRequest()
                {
                    KeysToRemove = new List<string>
                                   {
                                    "ResetRank"
                                   }
                };

                PlayFabClientAPI.UpdateUserData(l_UpdateUserDataRequest, result => 
                {
                    Debug.LogError("ResetRank: Removed 'ResetRank' from Player Data Cloud");
                }, 
                error =>
                {
                    Debug.LogError(string.Format("ResetRank: Removing 'ResetRank' failed, reason: {0}", error.GenerateErrorReport()));
                });
            }
        }
        catch(Exception e)
        {
            e.Process(name, "processResetRank");
        }
    }

    public static bool IsResetRankSet(LoginResult i_Result)
    {
        // True only when the login asked for user data and that data contains ResetRank; the key's
        // value is not checked here.
        return i_Result != null && i_Result.InfoResultPayload != null && i_Result.InfoResultPayload.UserData != null && i_Result.InfoResultPayload.UserData.ContainsKey("ResetRank");
    }

    /// <summary>
    /// Parses the ResetRank value as the new best strikes. Without the key it returns 0. With an
    /// unparseable value it returns the current local StrikesBest, so processResetRank changes
    /// nothing but still removes the key. Example: "250" gives 250, while "abc" with a local best
    /// of 40 gives 40.
    /// </summary>
    public static int GetBestStrikesResetValueFromCloud(LoginResult i_Result)
    {
        int l_BestStrikesReset = 0;
        // Starts true so that a missing key skips the fallback below and keeps 0.
        bool l_ParseSuccess = true;

        if (IsResetRankSet(i_Result))
        {
            UserDataRecord l_UserDataRecord = i_Result.InfoResultPayload.UserData["ResetRank"];
            l_ParseSuccess = int.TryParse(l_UserDataRecord.Value, out l_BestStrikesReset);
        }

        if (!l_ParseSuccess)
        {
            l_BestStrikesReset = Singleton<DataManager>.Instance.StrikesBest;
        }

        return l_BestStrikesReset;
    }
}
