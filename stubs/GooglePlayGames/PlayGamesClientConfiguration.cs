// Stand-in for the Google Play Games plug-in's GooglePlayGames.BasicApi.PlayGamesClientConfiguration: not the plug-in,
// a plain replacement so the scripts run on .NET.
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// What the client asks for at sign-in; the stand-in reads whether a server auth code is requested.
    /// </summary>
    public struct PlayGamesClientConfiguration
    {
        public bool IsRequestingAuthCode { get; private set; }

        public class Builder
        {
            private bool m_RequestAuthCode;

            /// <summary>The stand-in's sign-in grants every scope.</summary>
            public Builder AddOauthScope(string i_Scope)
            {
                return this;
            }

            /// <summary>i_ForceRefresh asks for a new refresh token each time; the stand-in has none to refresh.</summary>
            public Builder RequestServerAuthCode(bool i_ForceRefresh)
            {
                m_RequestAuthCode = true;
                return this;
            }

            /// <summary>The stand-in's sign-in has no id token.</summary>
            public Builder RequestIdToken()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { IsRequestingAuthCode = m_RequestAuthCode };
            }
        }
    }
}
