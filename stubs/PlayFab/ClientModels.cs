// Stand-in for the PlayFab SDK's client models: not the SDK, plain data classes with the members the scripts use.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    /// <summary>
    /// This stub's enum has only these four providers; the SDK's LoginIdentityProvider has many
    /// more.
    /// </summary>
    public enum LoginIdentityProvider
    {
        Custom,
        GameCenter,
        GooglePlay,
        Facebook
    }

    /// <summary>What a login should send back besides the PlayFabId.</summary>
    public class GetPlayerCombinedInfoRequestParams
    {
        public bool GetUserAccountInfo;
        public bool GetPlayerProfile;
        public bool GetPlayerStatistics;
        public bool GetUserData;
        public bool GetTitleData;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    /// <summary>Which parts of a profile are filled (the display name also when no constraints are given).</summary>
    public class PlayerProfileViewConstraints
    {
        public bool ShowDisplayName;
        public bool ShowLinkedAccounts;
    }

    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithFacebookRequest
    {
        public string AccessToken;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithGoogleAccountRequest
    {
        public string ServerAuthCode;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithGameCenterRequest
    {
        public string PlayerId;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public PlayerProfileModel PlayerProfile;
        public Dictionary<string, UserDataRecord> UserData;
    }

    public class PlayerProfileModel
    {
        public string DisplayName;
        public List<LinkedPlatformAccountModel> LinkedAccounts;
    }

    public class LinkedPlatformAccountModel
    {
        public LoginIdentityProvider Platform;
        public string PlatformUserId;
        public string Username;
    }

    /// <summary>
    /// The SDK's UserDataRecord also carries LastUpdated and Permission; here there is only Value.
    /// </summary>
    public class UserDataRecord
    {
        public string Value;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    /// <summary>
    /// The SDK's request also has a Data dictionary for writing keys; with this stub, keys can only
    /// be removed.
    /// </summary>
    public class UpdateUserDataRequest
    {
        public List<string> KeysToRemove;
    }

    public class UpdateUserDataResult
    {
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class UpdatePlayerStatisticsResult
    {
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int StartPosition;
        public int? MaxResultsCount;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetLeaderboardAroundPlayerRequest
    {
        public string StatisticName;
        public int? MaxResultsCount;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class GetLeaderboardAroundPlayerResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        /// <summary>0-based place, highest value first.</summary>
        public int Position;
        public int StatValue;
        public PlayerProfileModel Profile;
    }
}
