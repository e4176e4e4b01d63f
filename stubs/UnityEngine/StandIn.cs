// Stand-in settings: not part of Unity. The settings that the stand-ins in stubs/ read in place of a
// device, a store account or a signed-in player. The start fills them from its options or
// environment variables; tests set them directly.
namespace UnityEngine
{
    /// <summary>
    /// Settings of the stand-ins (data folder, platform, screen, accounts, remote settings file).
    /// </summary>
    public static class StandIn
    {
        /// <summary>Folder behind Application.persistentDataPath.</summary>
        public static string DataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bowling-data");

        /// <summary>Platform that Application.platform reports (Android or IPhonePlayer).</summary>
        public static RuntimePlatform Platform = RuntimePlatform.Android;

        public static int ScreenWidth = 1080;
        public static int ScreenHeight = 1920;

        /// <summary>Local JSON file read by RemoteSettings; null: every key keeps its default.</summary>
        public static string RemoteSettingsFile;

        /// <summary>Signed-in accounts of the sign-in stand-ins; null: the sign-in fails.</summary>
        public static string FacebookAccount;
        public static string GooglePlayAccount;
        public static string GameCenterAccount;
    }
}
