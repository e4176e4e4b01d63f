// Stand-in for Unity's player loop and script lifecycle: not the engine, a plain replacement so the scripts run on .NET.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only: the frame loop that Unity runs. The start and the tests drive the game with
    /// Frame/RunSeconds; Reset clears every object between runs.
    /// </summary>
    public static class Engine
    {
        private const BindingFlags k_Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<Object> s_Destroys = new List<Object>();
        private static readonly Dictionary<(System.Type, string), MethodInfo[]> s_Methods = new Dictionary<(System.Type, string), MethodInfo[]>();
        internal static int s_Hold;

        /// <summary>Raised by Reset so stand-ins with static state can clear it.</summary>
        public static event System.Action ResetStandIns;

        /// <summary>Raised once by Application.Quit.</summary>
        public static event System.Action Quitting;

        /// <summary>Set by Application.Quit: the start ends its loop.</summary>
        public static bool IsQuitRequested { get; private set; }

        /// <summary>True while Frame() runs.</summary>
        public static bool InFrame { get; private set; }

        /// <summary>Frames run since the last Reset.</summary>
        public static int FrameCount { get; private set; }

        /// <summary>
        /// Runs one frame: fixed steps (FixedUpdate, Physics.Simulate), Update, coroutines, LateUpdate,
        /// end-of-frame coroutines, deferred destroys, then a pending scene load.
        /// </summary>
        public static void Frame()
        {
            InFrame = true;
            try
            {
                FrameCount++;
                Input.BeginFrame();
                // A rate of 0 or less is taken as 60 here, whereas in Unity a negative value means
                // the platform's default rate.
                int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
                // Unity measures deltaTime from elapsed real time. Here every frame advances game
                // time by exactly 1/targetFrameRate, so runs repeat frame for frame; at 60 that is
                // about 0.01667 s.
                Time.s_DeltaTime = 1f / rate;
                Time.s_Time += Time.s_DeltaTime;
                runStarts();
                // This catches fixed steps up to frame time, with a small tolerance for rounding.
                // With a 1/60 s frame and fixedDeltaTime 0.02, frame 1 reaches 0.0167 and runs
                // none, frames 2 to 6 run one each, and the 5-in-6 pattern repeats. Unity's
                // Time.maximumDeltaTime cap on catch-up is not applied here.
                while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-6)
                {
                    Time.s_FixedTime += Time.fixedDeltaTime;
                    Time.s_InFixed = true;
                    try
                    {
                        runStarts();
                        callAll("FixedUpdate");
                        Physics.Simulate(Time.fixedDeltaTime);
                        runCoroutines(Coroutine.Phase.Fixed);
                    }
                    finally
                    {
                        Time.s_InFixed = false;
                    }
                }

                runStarts();
                callAll("Update");
                runCoroutines(Coroutine.Phase.Frame);
                callAll("LateUpdate");
                runCoroutines(Coroutine.Phase.EndOfFrame);
                Input.EndFrame();
                ProcessDestroys();
            }
            finally
            {
                InFrame = false;
            }

            SceneManager.RunPendingLoads();
        }

        /// <summary>Runs frames until the given game time has passed (at least one frame).</summary>
        public static void RunSeconds(float i_Seconds)
        {
            double end = Time.s_Time + i_Seconds - 1e-6;
            do
            {
                Frame();
            }
            while (Time.s_Time < end && !IsQuitRequested);
        }

        /// <summary>Destroys every object (DontDestroyOnLoad ones too), clears the scenes' state, time, input and prefs.</summary>
        public static void Reset()
        {
            InFrame = false;
            s_Hold = 0;
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (ReferenceEquals(go.transform.parent, null))
                {
                    DestroyNow(go);
                }
            }

            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Destroys.Clear();
            SceneManager.ResetState();
            Time.s_Time = 0;
            Time.s_FixedTime = 0;
            Time.s_DeltaTime = 1f / 60f;
            Time.fixedDeltaTime = 0.02f;
            Input.ResetState();
            PlayerPrefs.DeleteAll();
            Application.targetFrameRate = 60;
            IsQuitRequested = false;
            FrameCount = 0;
            ResetStandIns?.Invoke();
        }

        internal static void RequestQuit()
        {
            if (!IsQuitRequested)
            {
                IsQuitRequested = true;
                Quitting?.Invoke();
            }
        }

        /// <summary>Logs an exception thrown by a script, as Unity does.</summary>
        internal static void Report(System.Exception i_Exception)
        {
            if (i_Exception is TargetInvocationException && i_Exception.InnerException != null)
            {
                i_Exception = i_Exception.InnerException;
            }

            System.Console.WriteLine(i_Exception.GetType().Name + ": " + i_Exception.Message + System.Environment.NewLine + i_Exception.StackTrace);
        }

        // ---- reflection messages ----

        /// <summary>Methods named i_Name declared on the type or its bases (most derived first), 0 or 1 parameter.</summary>
        internal static MethodInfo[] FindMethods(System.Type i_Type, string i_Name)
        {
            if (!s_Methods.TryGetValue((i_Type, i_Name), out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (System.Type t = i_Type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(k_Flags))
                    {
                        if (m.Name == i_Name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        {
                            list.Add(m);
                        }
                    }
                }

                found = list.ToArray();
                s_Methods[(i_Type, i_Name)] = found;
            }

            return found;
        }

        /// <summary>
        /// Calls the message on the target if it declares it without parameters.
        /// Exceptions are logged. A returned IEnumerator runs as a coroutine.
        /// </summary>
        internal static void Send(Object i_Target, string i_Name)
        {
            foreach (MethodInfo m in FindMethods(i_Target.GetType(), i_Name))
            {
                if (m.GetParameters().Length == 0)
                {
                    Invoke(i_Target, m, null);
                    return;
                }
            }
        }

        internal static void Invoke(Object i_Target, MethodInfo i_Method, object[] i_Args)
        {
            try
            {
                object result = i_Method.Invoke(i_Target, i_Args);
                if (result is IEnumerator routine && i_Target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (System.Exception e)
            {
                Report(e);
            }
        }

        // ---- lifecycle ----

        internal static void Register(Behaviour i_Behaviour)
        {
            s_Behaviours.Add(i_Behaviour);
            Refresh(i_Behaviour);
        }

        /// <summary>
        /// Brings a script in line with its object: Awake on first activation, then OnEnable or
        /// OnDisable as its live state changes. Nothing happens while a scene build holds Awake back.
        /// </summary>
        internal static void Refresh(Behaviour i_Behaviour)
        {
            GameObject go = i_Behaviour.gameObject;
            if (s_Hold > 0 || i_Behaviour.m_Dying || go.m_Destroying)
            {
                return;
            }

            if (go.activeInHierarchy && !i_Behaviour.m_Awoken)
            {
                i_Behaviour.m_Awoken = true;
                Send(i_Behaviour, "Awake");
                if (i_Behaviour.m_Dying)
                {
                    return;
                }
            }

            bool active = go.activeInHierarchy;
            bool live = active && i_Behaviour.m_Enabled && i_Behaviour.m_Awoken;
            if (live && !i_Behaviour.m_Live)
            {
                i_Behaviour.m_Live = true;
                Send(i_Behaviour, "OnEnable");
            }
            else if (!live && i_Behaviour.m_Live)
            {
                i_Behaviour.m_Live = false;
                Send(i_Behaviour, "OnDisable");
            }

            if (!active && i_Behaviour is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
            }
        }

        /// <summary>Refreshes every script of the object and its children (after SetActive or a new parent).</summary>
        internal static void RefreshTree(GameObject i_Root)
        {
            if (s_Hold > 0)
            {
                return;
            }

            foreach (GameObject go in Subtree(i_Root))
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Behaviour b)
                    {
                        Refresh(b);
                    }
                }
            }
        }

        /// <summary>Releases a hold on Awake: every script is refreshed in creation order.</summary>
        internal static void Release()
        {
            s_Hold--;
            if (s_Hold == 0)
            {
                foreach (Behaviour b in s_Behaviours.ToArray())
                {
                    Refresh(b);
                }
            }
        }

        internal static List<GameObject> Subtree(GameObject i_Root)
        {
            List<GameObject> list = new List<GameObject> { i_Root };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].transform.m_Children)
                {
                    list.Add(child.gameObject);
                }
            }

            return list;
        }

        private static void runStarts()
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Live && !b.m_Started && !b.m_Dying)
                {
                    b.m_Started = true;
                    Send(b, "Start");
                }
            }
        }

        private static void callAll(string i_Message)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Live && b.m_Started && !b.m_Dying)
                {
                    Send(b, i_Message);
                }
            }
        }

        private static void runCoroutines(Coroutine.Phase i_Phase)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (!c.m_Done && c.IsReady(i_Phase))
                {
                    c.Step();
                }
            }

            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object i_Object)
        {
            s_Destroys.Add(i_Object);
        }

        /// <summary>Destroys the queued objects.</summary>
        internal static void ProcessDestroys()
        {
            foreach (Object o in s_Destroys.ToArray())
            {
                s_Destroys.Remove(o);
                DestroyNow(o);
            }
        }

        /// <summary>Destroys at once: OnDisable then OnDestroy (only for scripts that awoke), then removal.</summary>
        internal static void DestroyNow(Object i_Object)
        {
            if (ReferenceEquals(i_Object, null) || i_Object.m_Destroyed)
            {
                return;
            }

            if (i_Object is GameObject go)
            {
                if (go.m_Destroying)
                {
                    return;
                }

                List<GameObject> all = Subtree(go);
                List<Behaviour> scripts = new List<Behaviour>();
                foreach (GameObject g in all)
                {
                    g.m_Destroying = true;
                    foreach (Component c in g.m_Components)
                    {
                        if (c is Behaviour b && !b.m_Dying)
                        {
                            b.m_Dying = true;
                            scripts.Add(b);
                        }
                    }
                }

                foreach (Behaviour b in scripts)
                {
                    disable(b);
                }

                foreach (Behaviour b in scripts)
                {
                    if (b.m_Awoken)
                    {
                        Send(b, "OnDestroy");
                    }
                }

                go.transform.Detach();
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components)
                    {
                        c.m_Destroyed = true;
                        if (c is Behaviour b)
                        {
                            s_Behaviours.Remove(b);
                        }
                    }

                    g.m_Destroyed = true;
                    s_Objects.Remove(g);
                }
            }
            else if (i_Object is Component component)
            {
                if (component is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }

                if (component is Behaviour b)
                {
                    if (b.m_Dying)
                    {
                        return;
                    }

                    b.m_Dying = true;
                    disable(b);
                    if (b.m_Awoken)
                    {
                        Send(b, "OnDestroy");
                    }

                    s_Behaviours.Remove(b);
                }

                component.m_Destroyed = true;
                component.gameObject.m_Components.Remove(component);
            }
            else
            {
                Send(i_Object, "OnDisable");
                Send(i_Object, "OnDestroy");
                i_Object.m_Destroyed = true;
            }
        }

        private static void disable(Behaviour i_Behaviour)
        {
            if (i_Behaviour is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
            }

            if (i_Behaviour.m_Live)
            {
                i_Behaviour.m_Live = false;
                Send(i_Behaviour, "OnDisable");
            }
        }
    }

    /// <summary>Frame timing; frames follow Application.targetFrameRate, fixed steps Time.fixedDeltaTime.</summary>
    public static class Time
    {
        internal static double s_Time;
        internal static double s_FixedTime;
        internal static float s_DeltaTime = 1f / 60f;
        internal static bool s_InFixed;

        /// <summary>Seconds of the current frame (the fixed step inside FixedUpdate).</summary>
        public static float deltaTime
        {
            get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        /// <summary>Game time at the start of this frame (of this fixed step inside FixedUpdate).</summary>
        public static float time
        {
            get { return (float)(s_InFixed ? s_FixedTime : s_Time); }
        }
    }
}
