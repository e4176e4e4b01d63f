// Stand-in for a PlayFab title's server: not PlayFab, a plain in-memory server that answers PlayFabClientAPI
// on a later frame. Cleared by Engine.ResetStandIns.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    /// <summary>
    /// The title's accounts (keyed by login identity), their display names, user data and statistics, the
    /// client session, and the queue of replies still on their way.
    /// </summary>
    public static class PlayFabServerStandIn
    {
        private const int k_DefaultMaxResults = 10;
        private const int k_MaxResults = 100;

        // An account of the title.
        internal class Player
        {
            public string Id;
            public string DisplayName;
            public LoginIdentityProvider Provider;
            public string PlatformUserId;
            public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
            public Dictionary<string, int> Statistics = new Dictionary<string, int>();
            public Dictionary<string, long> StatisticOrder = new Dictionary<string, long>();
        }

        // A reply on its way: delivered once it has waited through one pump update.
        private class Reply
        {
            public Action Deliver;
            public bool Aged;
        }

        // Thrown by a request's handler: becomes the error answer.
        private class RequestFailed : Exception
        {
            public PlayFabErrorCode Code;

            public RequestFailed(PlayFabErrorCode i_Code, string i_Message) : base(i_Message)
            {
                Code = i_Code;
            }
        }

        private static readonly Dictionary<string, Player> m_Players = new Dictionary<string, Player>();
        private static readonly List<Reply> m_Replies = new List<Reply>();
        private static PlayFabReplyPump m_Pump;
        private static long m_NextOrder;

        static PlayFabServerStandIn()
        {
            Engine.ResetStandIns += reset;
        }

        /// <summary>PlayFabId of the logged-in client, null when logged out (stand-in only for reading).</summary>
        public static string CurrentPlayFabId { get; internal set; }

        /// <summary>Sets a player's user data on the server, as the title's back office would (stand-in only).</summary>
        public static void SetUserData(string i_PlayFabId, string i_Key, string i_Value)
        {
            findPlayer(i_PlayFabId).Data[i_Key] = new UserDataRecord { Value = i_Value };
        }

        /// <summary>A player's value of a statistic, null when never set (stand-in only).</summary>
        public static int? GetStatistic(string i_PlayFabId, string i_StatisticName)
        {
            int value;
            return findPlayer(i_PlayFabId).Statistics.TryGetValue(i_StatisticName, out value) ? value : (int?)null;
        }

        internal static void Login(string i_Endpoint, LoginIdentityProvider i_Provider, string i_PlatformUserId, bool i_CreateAccount,
                                   GetPlayerCombinedInfoRequestParams i_Info, Action<LoginResult> i_ResultCallback, Action<PlayFabError> i_ErrorCallback)
        {
            send(i_Endpoint, () =>
            {
                if (string.IsNullOrEmpty(i_PlatformUserId))
                {
                    throw new RequestFailed(PlayFabErrorCode.InvalidParams, string.Format("Invalid {0} identity", i_Provider));
                }

                Player player = m_Players.Values.FirstOrDefault(i_Player => i_Player.Provider == i_Provider && i_Player.PlatformUserId == i_PlatformUserId);
                if (player == null)
                {
                    if (!i_CreateAccount)
                    {
                        throw new RequestFailed(PlayFabErrorCode.AccountNotFound, "User not found");
                    }

                    player = new Player { Id = (0x1000 + m_Players.Count).ToString("X16"), Provider = i_Provider, PlatformUserId = i_PlatformUserId };
                    m_Players.Add(player.Id, player);
                }

                CurrentPlayFabId = player.Id;

                LoginResult result = new LoginResult { PlayFabId = player.Id };
                // Only the profile and user data are filled; the GetUserAccountInfo,
                // GetPlayerStatistics and GetTitleData flags are ignored here, while PlayFab
                // returns those parts too.
                if (i_Info != null)
                {
                    result.InfoResultPayload = new GetPlayerCombinedInfoResultPayload
                    {
                        PlayerProfile = i_Info.GetPlayerProfile ? profile(player, i_Info.ProfileConstraints) : null,
                        UserData = i_Info.GetUserData ? new Dictionary<string, UserDataRecord>(player.Data) : null
                    };
                }

                return result;
            }, i_ResultCallback, i_ErrorCallback);
        }

        /// <summary>A call that needs the session: made for the player logged in when it is sent.</summary>
        internal static void Call<TResult>(string i_Endpoint, Func<Player, TResult> i_Handler, Action<TResult> i_ResultCallback, Action<PlayFabError> i_ErrorCallback)
        {
            string playFabId = CurrentPlayFabId;
            send(i_Endpoint, () =>
            {
                if (playFabId == null || !m_Players.ContainsKey(playFabId))
                {
                    throw new RequestFailed(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
                }

                return i_Handler(m_Players[playFabId]);
            }, i_ResultCallback, i_ErrorCallback);
        }

        internal static UpdateUserTitleDisplayNameResult SetDisplayName(Player i_Player, string i_DisplayName)
        {
            // PlayFab also requires 3 to 25 characters and rejects a name another player holds
            // with NameNotAvailable; this stub checks only for an empty name.
            if (string.IsNullOrEmpty(i_DisplayName))
            {
                throw new RequestFailed(PlayFabErrorCode.InvalidParams, "DisplayName is empty");
            }

            i_Player.DisplayName = i_DisplayName;
            return new UpdateUserTitleDisplayNameResult { DisplayName = i_DisplayName };
        }

        internal static UpdateUserDataResult RemoveUserData(Player i_Player, List<string> i_Keys)
        {
            foreach (string key in i_Keys ?? new List<string>())
            {
                i_Player.Data.Remove(key);
            }

            return new UpdateUserDataResult();
        }

        internal static UpdatePlayerStatisticsResult UpdateStatistics(Player i_Player, List<StatisticUpdate> i_Statistics)
        {
            // PlayFab refuses this call from clients unless the title allows clients to post
            // statistics; this stub never checks that.
            if (i_Statistics == null || i_Statistics.Count == 0 || i_Statistics.Any(i_Update => string.IsNullOrEmpty(i_Update.StatisticName)))
            {
                throw new RequestFailed(PlayFabErrorCode.InvalidParams, "No statistic to update");
            }

            // The statistic keeps the last value sent; ties on a leaderboard go to the earlier update.
            foreach (StatisticUpdate update in i_Statistics)
            {
                // PlayFab applies each statistic's aggregation method, which can be minimum,
                // maximum or sum as well as last; this stub always overwrites.
                i_Player.Statistics[update.StatisticName] = update.Value;
                i_Player.StatisticOrder[update.StatisticName] = m_NextOrder++;
            }

            return new UpdatePlayerStatisticsResult();
        }

        internal static List<PlayerLeaderboardEntry> GetLeaderboard(string i_StatisticName, int i_StartPosition, int? i_MaxResults, PlayerProfileViewConstraints i_Constraints)
        {
            List<Player> ranking = rank(i_StatisticName, null);
            int start = Math.Max(0, i_StartPosition);
            return entries(ranking, i_StatisticName, start, Math.Min(ranking.Count - start, maxResults(i_MaxResults)), i_Constraints);
        }

        /// <summary>The window of players around the caller (the caller without a value ranks last with 0).</summary>
        internal static List<PlayerLeaderboardEntry> GetLeaderboardAroundPlayer(Player i_Player, string i_StatisticName, int? i_MaxResults, PlayerProfileViewConstraints i_Constraints)
        {
            List<Player> ranking = rank(i_StatisticName, i_Player);
            int count = Math.Min(ranking.Count, maxResults(i_MaxResults));
            int start = ranking.IndexOf(i_Player) - count / 2;
            start = Math.Max(0, Math.Min(start, ranking.Count - count));
            return entries(ranking, i_StatisticName, start, count, i_Constraints);
        }

        // Players holding the statistic, highest first (earlier update first on a tie), plus i_Include if missing.
        private static List<Player> rank(string i_StatisticName, Player i_Include)
        {
            List<Player> ranking = m_Players.Values.Where(i_Player => i_Player.Statistics.ContainsKey(i_StatisticName))
                                                   .OrderByDescending(i_Player => i_Player.Statistics[i_StatisticName])
                                                   .ThenBy(i_Player => i_Player.StatisticOrder[i_StatisticName])
                                                   .ToList();
            if (i_Include != null && !ranking.Contains(i_Include))
            {
                ranking.Add(i_Include);
            }

            return ranking;
        }

        private static List<PlayerLeaderboardEntry> entries(List<Player> i_Ranking, string i_StatisticName, int i_Start, int i_Count, PlayerProfileViewConstraints i_Constraints)
        {
            List<PlayerLeaderboardEntry> list = new List<PlayerLeaderboardEntry>();
            for (int i = i_Start; i < i_Start + i_Count; i++)
            {
                Player player = i_Ranking[i];
                int value;
                player.Statistics.TryGetValue(i_StatisticName, out value);
                list.Add(new PlayerLeaderboardEntry
                {
                    PlayFabId = player.Id,
                    DisplayName = player.DisplayName,
                    Position = i,
                    StatValue = value,
                    Profile = profile(player, i_Constraints)
                });
            }

            return list;
        }

        private static int maxResults(int? i_MaxResults)
        {
            return Math.Max(0, Math.Min(i_MaxResults ?? k_DefaultMaxResults, k_MaxResults));
        }

        private static PlayerProfileModel profile(Player i_Player, PlayerProfileViewConstraints i_Constraints)
        {
            // Username is filled with the platform user id here; PlayFab reports the platform's
            // own username when it has one.
            bool showLinked = i_Constraints != null && i_Constraints.ShowLinkedAccounts;
            return new PlayerProfileModel
            {
                DisplayName = i_Constraints == null || i_Constraints.ShowDisplayName ? i_Player.DisplayName : null,
                LinkedAccounts = showLinked
                    ? new List<LinkedPlatformAccountModel>
                      {
                          new LinkedPlatformAccountModel { Platform = i_Player.Provider, PlatformUserId = i_Player.PlatformUserId, Username = i_Player.PlatformUserId }
                      }
                    : null
            };
        }

        private static Player findPlayer(string i_PlayFabId)
        {
            Player player;
            if (i_PlayFabId == null || !m_Players.TryGetValue(i_PlayFabId, out player))
            {
                throw new ArgumentException(string.Format("No PlayFab player {0}", i_PlayFabId));
            }

            return player;
        }

        // Queues the request; the pump handles it and calls back on a later frame.
        private static void send<TResult>(string i_Endpoint, Func<TResult> i_Handle, Action<TResult> i_ResultCallback, Action<PlayFabError> i_ErrorCallback)
        {
            if (m_Pump == null)
            {
                GameObject pumpObject = new GameObject("PlayFabServerStandIn");
                m_Pump = pumpObject.AddComponent<PlayFabReplyPump>();
                UnityEngine.Object.DontDestroyOnLoad(pumpObject);
            }

            // Every reply here arrives after exactly one pump update, whereas PlayFab replies come
            // after real network delay, with no fixed frame count.
            m_Replies.Add(new Reply
            {
                Deliver = () =>
                {
                    TResult result;
                    try
                    {
                        result = i_Handle();
                    }
                    catch (RequestFailed failed)
                    {
                        PlayFabError error = new PlayFabError { Error = failed.Code, ErrorMessage = failed.Message, ApiEndpoint = i_Endpoint };
                        if (i_ErrorCallback != null)
                        {
                            i_ErrorCallback(error);
                        }

                        return;
                    }

                    if (i_ResultCallback != null)
                    {
                        i_ResultCallback(result);
                    }
                }
            });
        }

        /// <summary>Delivers the replies that have waited a frame; called by the pump's Update.</summary>
        internal static void DeliverReplies()
        {
            List<Reply> ready = m_Replies.Where(i_Reply => i_Reply.Aged).ToList();
            m_Replies.RemoveAll(i_Reply => i_Reply.Aged);
            m_Replies.ForEach(i_Reply => i_Reply.Aged = true);

            foreach (Reply reply in ready)
            {
                try
                {
                    reply.Deliver();
                }
                catch (Exception e)
                {
                    Debug.LogError(string.Format("PlayFab callback threw: {0}", e));
                }
            }
        }

        private static void reset()
        {
            m_Players.Clear();
            m_Replies.Clear();
            m_NextOrder = 0;
            CurrentPlayFabId = null;
            if (m_Pump != null)
            {
                UnityEngine.Object.Destroy(m_Pump.gameObject);
            }

            m_Pump = null;
        }
    }

    /// <summary>Hidden persistent object whose Update hands the server's replies to their callbacks.</summary>
    internal class PlayFabReplyPump : MonoBehaviour
    {
        private void Update()
        {
            PlayFabServerStandIn.DeliverReplies();
        }
    }
}
