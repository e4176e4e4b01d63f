// Stand-in for the Google Play Games plug-in's GooglePlayGames.PlayGamesPlatform: not the plug-in, a plain replacement so
// the scripts run on .NET. It signs in the account named by UnityEngine.StandIn.GooglePlayAccount and answers at once.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames
{
    /// <summary>
    /// Google Play Games as a social platform; Activate makes it the one behind Social.localUser.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform s_Instance;
        private readonly PlayGamesClientConfiguration m_Configuration;
        private readonly LocalUser m_LocalUser = new LocalUser("Google Play", () => StandIn.GooglePlayAccount);

        static PlayGamesPlatform()
        {
            Engine.ResetStandIns += () =>
            {
                s_Instance = null;
                DebugLogEnabled = false;
            };
        }

        private PlayGamesPlatform(PlayGamesClientConfiguration i_Configuration)
        {
            m_Configuration = i_Configuration;
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return s_Instance ?? (s_Instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build())); }
        }

        /// <summary>
        /// A new instance with this configuration (signed out); Activate then makes it the active platform.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration i_Configuration)
        {
            s_Instance = new PlayGamesPlatform(i_Configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return m_LocalUser; }
        }

        /// <summary>
        /// Signs in StandIn.GooglePlayAccount; with none set it fails with an error.
        /// </summary>
        public void Authenticate(Action<bool, string> i_Callback)
        {
            m_LocalUser.Authenticate((bool i_Success, string i_Error) =>
            {
                if (DebugLogEnabled)
                {
                    Debug.Log(i_Success ? "Google Play: signed in " + m_LocalUser.userName : "Google Play: sign-in failed: " + i_Error);
                }

                i_Callback?.Invoke(i_Success, i_Error);
            });
        }

        /// <summary>
        /// "gp-code-" + account when signed in with a server auth code requested; else null.
        /// </summary>
        public string GetServerAuthCode()
        {
            return m_LocalUser.authenticated && m_Configuration.IsRequestingAuthCode ? "gp-code-" + m_LocalUser.userName : null;
        }
    }
}
