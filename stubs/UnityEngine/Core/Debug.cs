// Stand-in for Unity's UnityEngine.Debug: not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine
{
    /// <summary>Every log line goes plainly to standard output; drawing does nothing.</summary>
    public static class Debug
    {
        private static void write(object i_Message)
        {
            System.Console.WriteLine(i_Message == null ? "Null" : i_Message.ToString());
        }

        public static void Log(object i_Message)
        {
            write(i_Message);
        }

        public static void LogWarning(object i_Message)
        {
            write(i_Message);
        }

        public static void LogError(object i_Message)
        {
            write(i_Message);
        }

        public static void LogErrorFormat(string i_Format, params object[] i_Args)
        {
            write(string.Format(i_Format, i_Args));
        }

        public static void DrawLine(Vector3 i_Start, Vector3 i_End)
        {
        }
    }
}
