/*
 * Signs the player into a social platform and then into PlayFab with that identity, reporting the
 * outcome through caller-supplied success and fail callbacks. Authenticate covers Game Center and
 * Google Play through the platform's local-user sign-in, and AuthenticateFacebook uses the
 * Facebook SDK. Both lead into AuthenticatePlayFab, which picks the PlayFabHelper login for the
 * platform. LocalUser and FacebookAccessTokenId are static state shared with callers, and LogOut
 * clears PlayFab credentials and the Facebook session.
 */
using System;
using Facebook.Unity;
using GooglePlayGames;
using PlayFab;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

public static class LoginHandler
{
    public static ILocalUser LocalUser;
    public static string     FacebookAccessTokenId = string.Empty;

    public static bool IsPlayFabAuthenticated()
    {
        return PlayFabClientAPI.IsClientLoggedIn();
    }

    public static void Authenticate(ILocalUser i_LocalUser, Platform i_Platform, Action<string> i_SuccessCallback, Action i_FailCallback)
    {
        try
        {
            // When PlayFab is already logged in, nothing runs and neither callback fires, so a
            // caller waiting on a result gets none.
            if (!PlayFabClientAPI.IsClientLoggedIn())
            {
                if (i_Platform == Platform.GooglePlay)
                {
                    LocalUser = i_LocalUser;
                    // Google Play authenticates through the Play Games instance, which must
                    // already be initialized and activated, as GooglePlayLoginButton does before
                    // calling here.
                    PlayGamesPlatform.Instance.Authenticate((bool i_Success, string i_Error) =>
                    {
                        processSocialAuthentication(i_LocalUser, i_Platform, i_Success, i_Error, i_SuccessCallback, i_FailCallback);
                    });
                }
                else
                {
                    LocalUser = i_LocalUser;
                    LocalUser.Authenticate((bool i_Success, string i_Error) =>
                    {
                        processSocialAuthentication(i_LocalUser, i_Platform, i_Success, i_Error, i_SuccessCallback, i_FailCallback);
                    });
                }
            }
        }
        catch (Exception e)
        {
            // Only synchronous exceptions are caught, and they count as a failed sign-in; failures
            // inside the async callbacks are not caught.
            e.Process("LoginHandler", "Authenticate");
            i_FailCallback.InvokeSafe();
        }
    }

    public static void AuthenticateFacebook(Action<string> i_SuccessCallback, Action i_FailCallback)
    {
        // Sign-in proceeds if either PlayFab or Facebook is logged out. With both logged in, no
        // callback fires.
        if (!PlayFabClientAPI.IsClientLoggedIn() || !FB.IsLoggedIn)
        {
            Action successLogin = () =>
            {
                Debug.LogError("<color=cyan>Authenticated Facebook</color>");
                // The token is refreshed from the SDK here because the Facebook case of
                // AuthenticatePlayFab reads it from this static field, not from a parameter.
                FacebookAccessTokenId = (AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.TokenString : string.Empty);
                AuthenticatePlayFab(null, Platform.Facebook, i_SuccessCallback, i_FailCallback);
            };

            if (FB.IsLoggedIn)
            {
                successLogin.Invoke();
            }
            else
            {
                FB.LogInWithReadPermissions(null, delegate (ILoginResult i_Result)
                {
                    // A null result and a non-empty error string both end in the fail callback.
                    if (i_Result != null)
                    {
                        if (string.IsNullOrEmpty(i_Result.Error))
                        {
                            successLogin.Invoke();
                        }
                        else
                        {
                            Debug.LogError(string.Format("<color=cyan>Failed to authenticate Facebook: {0}</color>", i_Result.Error));
                            i_FailCallback.InvokeSafe();
                        }
                    }
                    else
                    {
                        Debug.LogError("FB.Login result return null");
                        i_FailCallback.InvokeSafe();
                    }


                });
            }
        }
    }

    public static void LogOut()
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            PlayFabClientAPI.ForgetAllCredentials();
        }

        if (FB.IsLoggedIn)
        {
            FB.LogOut();
        }
    }

    /// <summary>
    /// Shared completion for both social sign-in paths. On success it passes the same callbacks on
    /// to the PlayFab login for the platform. On failure it logs the platform's error and calls the
    /// fail callback.
    /// </summary>
    private static void processSocialAuthentication(ILocalUser i_LocalUser, Platform i_Platform, bool i_Success, string i_Error, Action<string> i_SuccessCallback, Action i_FailCallback)
    {
        if (i_Success)
        {
            Debug.LogError(string.Format("<color=cyan>Authenticated {0}, UserName: {1}</color>", i_Platform, Social.localUser.userName));
            AuthenticatePlayFab(i_LocalUser, i_Platform, i_SuccessCallback, i_FailCallback);
        }
        else
        {
            Debug.LogError(string.Format("<color=cyan>Failed to authenticate {0}: {1}</color>", i_Platform, i_Error));
            i_FailCallback.InvokeSafe();
        }
    }

    public static void AuthenticatePlayFab(ILocalUser i_LocalUser, Platform i_Platform, Action<string> i_SuccessCallback, Action i_FailCallback)
    {
        switch (i_Platform)
        {
            case Platform.Facebook:
                PlayFabHelper.LoginToPlayFabFacebook(FacebookAccessTokenId, i_SuccessCallback, i_FailCallback);
                break;
            case Platform.GameCenter:
                PlayFabHelper.LoginToPlayFabGameCenter(i_LocalUser, i_SuccessCallback, i_FailCallback);
                break;
            case Platform.GooglePlay:
                PlayFabHelper.LoginToPlayFabGooglePlay(i_LocalUser, i_SuccessCallback, i_FailCallback);
                break;
            // Any other platform value returns without calling either callback.
            default:
                break;
        }
    }

}
