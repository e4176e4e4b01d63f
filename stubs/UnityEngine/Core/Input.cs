// Stand-in for Unity's UnityEngine.Input: not the engine, a plain replacement so the scripts run on .NET.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keys (Unity's values) that the stand-in can press.</summary>
    public enum KeyCode
    {
        Escape = 27,
        O = 111
    }

    /// <summary>
    /// Mouse and keys as the scripts read them. The start and tests feed them (stand-in only):
    /// a press fed between frames shows in the next frame; Down lasts exactly that frame.
    /// </summary>
    public static class Input
    {
        private const int k_Buttons = 3;
        private static readonly bool[] s_Down = new bool[k_Buttons];
        private static readonly bool[] s_PendingDown = new bool[k_Buttons];
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();

        /// <summary>Pointer position in pixels (origin bottom left).</summary>
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int i_Button)
        {
            return s_Down[i_Button];
        }

        public static bool GetKeyDown(KeyCode i_Key)
        {
            return s_KeysDown.Contains(i_Key);
        }

        /// <summary>Stand-in only: moves the pointer at once.</summary>
        public static void SetMousePosition(Vector3 i_Position)
        {
            mousePosition = i_Position;
        }

        /// <summary>Stand-in only: the button goes down in the next frame.</summary>
        public static void PressMouse(int i_Button)
        {
            s_PendingDown[i_Button] = true;
        }

        /// <summary>Stand-in only: the button goes up (nothing reads releases).</summary>
        public static void ReleaseMouse(int i_Button)
        {
        }

        /// <summary>Stand-in only: GetKeyDown(i_Key) is true during the next frame.</summary>
        public static void PressKey(KeyCode i_Key)
        {
            s_PendingKeys.Add(i_Key);
        }

        internal static void BeginFrame()
        {
            for (int i = 0; i < k_Buttons; i++)
            {
                s_Down[i] = s_PendingDown[i];
                s_PendingDown[i] = false;
            }

            s_KeysDown.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            System.Array.Clear(s_Down, 0, k_Buttons);
            s_KeysDown.Clear();
        }

        internal static void ResetState()
        {
            EndFrame();
            System.Array.Clear(s_PendingDown, 0, k_Buttons);
            s_PendingKeys.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
