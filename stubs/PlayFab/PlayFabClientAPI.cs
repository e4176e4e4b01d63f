// Stand-in for the PlayFab SDK's client API: not the SDK, a plain replacement that talks to the in-memory
// PlayFabServerStandIn; each answer arrives on a later frame, as a network reply would.
using System;
using PlayFab.ClientModels;

namespace PlayFab
{
    /// <summary>
    /// There are only three codes here; the SDK's PlayFabErrorCode has many more, with set numeric
    /// values.
    /// </summary>
    public enum PlayFabErrorCode
    {
        InvalidParams,
        AccountNotFound,
        NotAuthenticated
    }

    /// <summary>Error answer of a PlayFab call.</summary>
    public class PlayFabError
    {
        /// <summary>
        /// The SDK's PlayFabError also carries HttpCode, HttpStatus and ErrorDetails, which this
        /// stub leaves out.
        /// </summary>
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public string ApiEndpoint;

        public string GenerateErrorReport()
        {
            return string.Format("{0}: {1} ({2})", ApiEndpoint, ErrorMessage, Error);
        }
    }

    /// <summary>
    /// Client calls of the title. Each request is answered by PlayFabServerStandIn on a later frame through
    /// the result or the error callback.
    /// </summary>
    public static class PlayFabClientAPI
    {
        /// <summary>
        /// This checks only the stub's session id, while the SDK checks for a client session
        /// ticket.
        /// </summary>
        public static bool IsClientLoggedIn()
        {
            return PlayFabServerStandIn.CurrentPlayFabId != null;
        }

        /// <summary>Ends the client session (the accounts stay on the server).</summary>
        public static void ForgetAllCredentials()
        {
            PlayFabServerStandIn.CurrentPlayFabId = null;
        }

        /// <summary>
        /// The SDK's calls also take optional customData and extraHeaders arguments and go over
        /// HTTP; these take only the request and two callbacks.
        /// </summary>
        public static void LoginWithCustomID(LoginWithCustomIDRequest i_Request, Action<LoginResult> i_ResultCallback, Action<PlayFabError> i_ErrorCallback)
        {
            PlayFabServerStandIn.Login("/Client/LoginWithCustomID", LoginIdentityProvider.Custom, i_Request.CustomId,
                                       i_Request.CreateAccount == true, i_Request.InfoRequestParameters, i_ResultCallback, i_ErrorCallback);
        }

        /// <summary>The Facebook stand-in's token is "fb-token-" followed by the Facebook user.</summary>
        public static void LoginWithFacebook(LoginWithFacebookRequest i_Request, Action<LoginResult> i_ResultCallback, Action<PlayFabError> i_ErrorCallback)
        {
            PlayFabServerStandIn.Login("/Client/LoginWithFacebook", LoginIdentityProvider.Facebook, afterPrefix(i_Request.AccessToken, "fb-token-"),
                                       i_Request.CreateAccount == true, i_Request.InfoRequestParameters, i_ResultCallback, i_ErrorCallback);
        }

        /// <summary>The Google Play stand-in's server auth code is "gp-code-" followed by the Google Play user.</summary>
        public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest i_Request, Action<LoginResult> i_ResultCallback, Action<PlayFabError> i_ErrorCallback)
        {
            PlayFabServerStandIn.Login("/Client/LoginWithGoogleAccount", LoginIdentityProvider.GooglePlay, afterPrefix(i_Request.ServerAuthCode, "gp-code-"),
                                       i_Request.CreateAccount == true, i_Request.InfoRequestParameters, i_ResultCallback, i_ErrorCallback);
        }

        public static void LoginWithGameCenter(LoginWithGameCenterRequest i_Request, Action<LoginResult> i_ResultCallback, Action<PlayFabError> i_ErrorCallback)
        {
            PlayFabServerStandIn.Login("/Client/LoginWithGameCenter", LoginIdentityProvider.GameCenter, i_Request.PlayerId,
                                       i_Request.CreateAccount == true, i_Request.InfoRequestParameters, i_ResultCallback, i_ErrorCallback);
        }

        /// <summary>
        /// In the SDK, a call other than login made while logged out throws at once; here it is
        /// queued and fails a frame later with NotAuthenticated.
        /// </summary>
        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest i_Request, Action<UpdateUserTitleDisplayNameResult> i_ResultCallback, Action<PlayFabError> i_ErrorCallback)
        {
            PlayFabServerStandIn.Call("/Client/UpdateUserTitleDisplayName", i_Player => PlayFabServerStandIn.SetDisplayName(i_Player, i_Request.DisplayName),
                                      i_ResultCallback, i_ErrorCallback);
        }

        public static void UpdateUserData(UpdateUserDataRequest i_Request, Action<UpdateUserDataResult> i_ResultCallback, Action<PlayFabError> i_ErrorCallback)
        {
            PlayFabServerStandIn.Call("/Client/UpdateUserData", i_Player => PlayFabServerStandIn.RemoveUserData(i_Player, i_Request.KeysToRemove),
                                      i_ResultCallback, i_ErrorCallback);
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest i_Request, Action<UpdatePlayerStatisticsResult> i_ResultCallback, Action<PlayFabError> i_ErrorCallback)
        {
            PlayFabServerStandIn.Call("/Client/UpdatePlayerStatistics", i_Player => PlayFabServerStandIn.UpdateStatistics(i_Player, i_Request.Statistics),
                                      i_ResultCallback, i_ErrorCallback);
        }

        public static void GetLeaderboard(GetLeaderboardRequest i_Request, Action<GetLeaderboardResult> i_ResultCallback, Action<PlayFabError> i_ErrorCallback)
        {
            PlayFabServerStandIn.Call("/Client/GetLeaderboard", i_Player => new GetLeaderboardResult
                                      {
                                          Leaderboard = PlayFabServerStandIn.GetLeaderboard(i_Request.StatisticName, i_Request.StartPosition,
                                                                                            i_Request.MaxResultsCount, i_Request.ProfileConstraints)
                                      }, i_ResultCallback, i_ErrorCallback);
        }

        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest i_Request, Action<GetLeaderboardAroundPlayerResult> i_ResultCallback, Action<PlayFabError> i_ErrorCallback)
        {
            PlayFabServerStandIn.Call("/Client/GetLeaderboardAroundPlayer", i_Player => new GetLeaderboardAroundPlayerResult
                                      {
                                          Leaderboard = PlayFabServerStandIn.GetLeaderboardAroundPlayer(i_Player, i_Request.StatisticName,
                                                                                                        i_Request.MaxResultsCount, i_Request.ProfileConstraints)
                                      }, i_ResultCallback, i_ErrorCallback);
        }

        // The user named after the prefix, or null when the token is not one of the stand-in's.
        private static string afterPrefix(string i_Token, string i_Prefix)
        {
            return i_Token != null && i_Token.StartsWith(i_Prefix, StringComparison.Ordinal) && i_Token.Length > i_Prefix.Length
                ? i_Token.Substring(i_Prefix.Length)
                : null;
        }
    }
}
