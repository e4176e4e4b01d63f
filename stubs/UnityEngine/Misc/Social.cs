// Stand-in for Unity's UnityEngine.Social and UnityEngine.SocialPlatforms (ILocalUser, ISocialPlatform, Game Center):
// not the engine, a plain replacement so the scripts run on .NET. The default platform is Game Center's plain
// sign-in of the account named by StandIn.GameCenterAccount; Google Play's stand-in replaces it on Activate.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

namespace UnityEngine
{
    /// <summary>The active social platform and its signed-in player.</summary>
    public static class Social
    {
        private static ISocialPlatform s_Active;

        static Social()
        {
            Engine.ResetStandIns += () => s_Active = null;
        }

        /// <summary>The platform behind localUser; Game Center until another one is set.</summary>
        public static ISocialPlatform Active
        {
            get
            {
                if (s_Active == null)
                {
                    s_Active = new GameCenterPlatform();
                }
                return s_Active;
            }
            set
            {
                s_Active = value;
            }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>The player of a social platform on this device.</summary>
    public interface ILocalUser
    {
        string userName { get; }

        /// <summary>Signs in; the callback gets success and, on failure, an error message.</summary>
        void Authenticate(Action<bool, string> i_Callback);
    }

    /// <summary>A social platform (Game Center, Google Play).</summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    /// <summary>
    /// A platform's local player: signs in the account a setting names (read at each sign-in). No account:
    /// the sign-in fails with an error message.
    /// </summary>
    public class LocalUser : ILocalUser
    {
        private readonly string m_PlatformName;
        private readonly Func<string> m_GetAccount;

        public LocalUser(string i_PlatformName, Func<string> i_GetAccount)
        {
            m_PlatformName = i_PlatformName;
            m_GetAccount = i_GetAccount;
            userName = string.Empty;
        }

        public string userName { get; private set; }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool, string> i_Callback)
        {
            string l_Account = m_GetAccount();
            if (string.IsNullOrEmpty(l_Account))
            {
                authenticated = false;
                userName = string.Empty;
                i_Callback?.Invoke(false, m_PlatformName + ": no account is signed in on this device");
                return;
            }
            userName = l_Account;
            authenticated = true;
            i_Callback?.Invoke(true, null);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>Game Center: signs in StandIn.GameCenterAccount (id "G:" + name).</summary>
    public class GameCenterPlatform : ISocialPlatform
    {
        private readonly Impl.LocalUser m_LocalUser = new Impl.LocalUser("Game Center", () => StandIn.GameCenterAccount);

        public ILocalUser localUser { get { return m_LocalUser; } }
    }
}
