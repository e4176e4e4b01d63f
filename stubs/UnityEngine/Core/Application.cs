// Stand-in for Unity's Application, Screen, Handheld and PlayerPrefs: not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine
{
    /// <summary>Platforms that Application.platform can report (Unity's values).</summary>
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    /// <summary>The running app: a player on the device that StandIn describes, never the editor.</summary>
    public static class Application
    {
        /// <summary>StandIn.DataPath, created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                System.IO.Directory.CreateDirectory(StandIn.DataPath);
                return StandIn.DataPath;
            }
        }

        public static RuntimePlatform platform
        {
            get { return StandIn.Platform; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        /// <summary>Frames per second of the frame loop (Time.deltaTime = 1 / targetFrameRate).</summary>
        public static int targetFrameRate { get; set; } = 60;

        /// <summary>Prints the address (nothing is opened).</summary>
        public static void OpenURL(string i_Url)
        {
            System.Console.WriteLine("OpenURL: " + i_Url);
        }

        /// <summary>Sets Engine.IsQuitRequested: the start ends its loop.</summary>
        public static void Quit()
        {
            Engine.RequestQuit();
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return StandIn.ScreenWidth; }
        }

        public static int height
        {
            get { return StandIn.ScreenHeight; }
        }
    }

    public static class Handheld
    {
        /// <summary>Prints "Vibrate".</summary>
        public static void Vibrate()
        {
            System.Console.WriteLine("Vibrate");
        }
    }

    /// <summary>Preferences: the files only delete them all, and none are kept.</summary>
    public static class PlayerPrefs
    {
        public static void DeleteAll()
        {
        }
    }
}
