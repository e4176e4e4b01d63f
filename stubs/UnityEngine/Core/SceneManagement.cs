// Stand-in for Unity's UnityEngine.SceneManagement: not the engine, a plain replacement so the scripts run on .NET.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    /// <summary>A loaded scene: its name.</summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// Loads scenes from a stand-in table of builders (there are no scene files): destroys what is not
    /// DontDestroyOnLoad, runs the builder with Awake held back, then Awake+OnEnable in creation order,
    /// then sceneLoaded; Start runs on the first frame.
    /// </summary>
    public static class SceneManager
    {
        private static readonly List<KeyValuePair<string, System.Action>> s_Table = new List<KeyValuePair<string, System.Action>>();
        private static Scene s_Active = new Scene();
        private static int s_Pending = -1;
        private static bool s_Loading;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Stand-in only: the code that builds a scene. Build indices follow registration order; registering a name again replaces its builder.</summary>
        public static void Register(string i_Name, System.Action i_Builder)
        {
            int index = indexOf(i_Name);
            if (index >= 0)
            {
                s_Table[index] = new KeyValuePair<string, System.Action>(i_Name, i_Builder);
            }
            else
            {
                s_Table.Add(new KeyValuePair<string, System.Action>(i_Name, i_Builder));
            }
        }

        public static Scene GetActiveScene()
        {
            return s_Active;
        }

        /// <summary>Loads at the end of the frame when called during one, at once otherwise.</summary>
        public static void LoadScene(string i_Name)
        {
            int index = indexOf(i_Name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + i_Name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }

            LoadScene(index);
        }

        public static void LoadScene(int i_Index)
        {
            if (i_Index < 0 || i_Index >= s_Table.Count)
            {
                Debug.LogError("Scene with build index " + i_Index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }

            s_Pending = i_Index;
            if (!Engine.InFrame && !s_Loading)
            {
                RunPendingLoads();
            }
        }

        internal static void RunPendingLoads()
        {
            while (s_Pending >= 0 && !s_Loading)
            {
                int index = s_Pending;
                s_Pending = -1;
                s_Loading = true;
                try
                {
                    load(index);
                }
                finally
                {
                    s_Loading = false;
                }
            }
        }

        internal static void ResetState()
        {
            s_Active = new Scene();
            s_Pending = -1;
            s_Loading = false;
            sceneLoaded = null;
        }

        private static void load(int i_Index)
        {
            Engine.ProcessDestroys();
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                if (ReferenceEquals(go.transform.parent, null) && !go.m_DontDestroyOnLoad)
                {
                    Engine.DestroyNow(go);
                }
            }

            s_Active = new Scene { name = s_Table[i_Index].Key };
            Engine.s_Hold++;
            try
            {
                s_Table[i_Index].Value();
            }
            finally
            {
                Engine.Release();
            }

            UnityAction<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers != null)
            {
                foreach (UnityAction<Scene, LoadSceneMode> handler in handlers.GetInvocationList())
                {
                    try
                    {
                        handler(s_Active, LoadSceneMode.Single);
                    }
                    catch (System.Exception e)
                    {
                        Engine.Report(e);
                    }
                }
            }

            Engine.ProcessDestroys();
        }

        private static int indexOf(string i_Name)
        {
            return s_Table.FindIndex(pair => pair.Key == i_Name);
        }
    }
}
