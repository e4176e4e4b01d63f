// Stand-in for the Facebook SDK's Facebook.Unity.FB: not the SDK, a plain replacement so the scripts run on .NET.
// It signs in the account named by UnityEngine.StandIn.FacebookAccount and answers at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T i_Result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    /// <summary>
    /// Facebook calls: init, login/logout, graph queries and app requests.
    /// </summary>
    public static class FB
    {
        static FB()
        {
            Engine.ResetStandIns += () =>
            {
                IsInitialized = false;
                AccessToken.CurrentAccessToken = null;
            };
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate i_OnInitComplete = null)
        {
            IsInitialized = true;
            i_OnInitComplete?.Invoke();
        }

        /// <summary>
        /// Signs in StandIn.FacebookAccount; with none set the result carries an error.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> i_Permissions = null, FacebookDelegate<ILoginResult> i_Callback = null)
        {
            string l_Account = StandIn.FacebookAccount;
            FacebookResult l_Result = new FacebookResult();
            if (!IsInitialized)
            {
                l_Result.Error = "FB.Init has not been called";
            }
            else if (string.IsNullOrEmpty(l_Account))
            {
                l_Result.Error = "No Facebook account on this device";
            }
            else
            {
                AccessToken.CurrentAccessToken = new AccessToken("fb-token-" + l_Account, "fb-" + l_Account, l_Account);
            }

            Debug.Log(l_Result.Error == null ? "Facebook: signed in " + l_Account : "Facebook: sign-in failed: " + l_Result.Error);
            i_Callback?.Invoke(l_Result);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// Answers "/me?fields=..." with the account's name and id, and "/{id}/picture?width=&amp;height=" (any user's,
        /// as the graph serves profile pictures) with a blank texture of that size.
        /// </summary>
        public static void API(string i_Query, HttpMethod i_Method, FacebookDelegate<IGraphResult> i_Callback = null)
        {
            FacebookResult l_Result = new FacebookResult();
            AccessToken l_Token = AccessToken.CurrentAccessToken;
            string[] l_PathAndArgs = i_Query.Split('?');
            string[] l_Path = l_PathAndArgs[0].Trim('/').Split('/');
            if (l_Token == null)
            {
                l_Result.Error = "Not signed in to Facebook";
            }
            else if (l_Path.Length == 1 && l_Path[0] != "me" && l_Path[0] != l_Token.UserId)
            {
                l_Result.Error = "Unknown user " + l_Path[0];
            }
            else if (l_Path.Length == 1)
            {
                l_Result.ResultDictionary = new Dictionary<string, object> { { "name", l_Token.m_Account }, { "id", l_Token.UserId } };
            }
            else if (l_Path.Length == 2 && l_Path[1] == "picture")
            {
                int l_Width = 50;
                int l_Height = 50;
                string l_Args = l_PathAndArgs.Length > 1 ? l_PathAndArgs[1] : string.Empty;
                foreach (string l_Arg in l_Args.Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] l_KeyValue = l_Arg.Split('=');
                    if (l_KeyValue.Length == 2 && l_KeyValue[0] == "width")
                    {
                        int.TryParse(l_KeyValue[1], out l_Width);
                    }
                    else if (l_KeyValue.Length == 2 && l_KeyValue[0] == "height")
                    {
                        int.TryParse(l_KeyValue[1], out l_Height);
                    }
                }

                l_Result.Texture = new Texture2D(l_Width, l_Height);
            }
            else
            {
                l_Result.Error = "Unsupported graph query " + i_Query;
            }

            i_Callback?.Invoke(l_Result);
        }

        /// <summary>
        /// No friends are reachable: the request goes to no one and is printed.
        /// </summary>
        public static void AppRequest(string message, string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Debug.Log(string.Format("Facebook: app request \"{0}\": \"{1}\" sent to no one", title, message));
            callback?.Invoke(new FacebookResult());
        }
    }

    public static class Utilities
    {
        public static string ToCommaSeparateList(IEnumerable<string> i_List)
        {
            return i_List == null ? string.Empty : string.Join(",", i_List);
        }
    }
}
