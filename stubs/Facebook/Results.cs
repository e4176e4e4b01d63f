// Stand-in for the Facebook SDK's access token and result types: not the SDK, a plain replacement so the scripts run on .NET.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// The signed-in account's token.
    /// </summary>
    public class AccessToken
    {
        internal readonly string m_Account;

        internal AccessToken(string i_TokenString, string i_UserId, string i_Account)
        {
            TokenString = i_TokenString;
            UserId = i_UserId;
            m_Account = i_Account;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }
    }

    public interface IResult
    {
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IAppRequestResult : IResult
    {
        IEnumerable<string> To { get; }
    }

    internal class FacebookResult : ILoginResult, IGraphResult, IAppRequestResult
    {
        public string Error { get; set; }

        public IDictionary<string, object> ResultDictionary { get; set; }

        public Texture2D Texture { get; set; }

        public IEnumerable<string> To { get; } = new string[0];
    }
}
