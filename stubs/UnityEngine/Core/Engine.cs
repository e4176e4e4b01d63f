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
        private static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        private static readonly List<Invocation> s_Invokes = new List<Invocation>();
        private static readonly Dictionary<(System.Type, string), MethodInfo[]> s_Methods = new Dictionary<(System.Type, string), MethodInfo[]>();
        internal static int s_Hold;
        internal static int s_FixedSteps;

        private class Invocation
        {
            public MonoBehaviour Target;
            public string Method;
            public double Due;
        }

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

        /// <summary>The last exception thrown by a script called by the engine (it is logged, and the frame goes on, as in Unity).</summary>
        public static System.Exception LastException { get; private set; }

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
                int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
                Time.s_DeltaTime = 1f / rate;
                Time.s_Time += Time.s_DeltaTime;
                runStarts();
                while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-6)
                {
                    Time.s_FixedTime += Time.fixedDeltaTime;
                    Time.s_InFixed = true;
                    try
                    {
                        runStarts();
                        callAll("FixedUpdate");
                        Physics.Simulate(Time.fixedDeltaTime);
                        s_FixedSteps++;
                        runCoroutines(Coroutine.Phase.Fixed);
                    }
                    finally
                    {
                        Time.s_InFixed = false;
                    }
                }

                runStarts();
                callAll("Update");
                runInvokes();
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

        /// <summary>
        /// Sends OnApplicationFocus(i_Focus) to every active script, as when the app gains or loses focus.
        /// </summary>
        public static void SetFocus(bool i_Focus)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Dying && b.gameObject.activeInHierarchy)
                {
                    Send(b, "OnApplicationFocus", new object[] { i_Focus }, typeof(bool));
                }
            }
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
            s_Invokes.Clear();
            SceneManager.ResetState();
            Time.s_Time = 0;
            Time.s_FixedTime = 0;
            Time.s_DeltaTime = 1f / 60f;
            Time.fixedDeltaTime = 0.02f;
            Input.ResetState();
            PlayerPrefs.DeleteAll();
            Application.targetFrameRate = 60;
            IsQuitRequested = false;
            LastException = null;
            FrameCount = 0;
            s_FixedSteps = 0;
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

        /// <summary>Logs an exception thrown by a script, as Unity does, and keeps it in LastException.</summary>
        internal static void Report(System.Exception i_Exception)
        {
            if (i_Exception is TargetInvocationException && i_Exception.InnerException != null)
            {
                i_Exception = i_Exception.InnerException;
            }

            LastException = i_Exception;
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
        /// Calls the message on the target if it declares it with that parameter type (none when null).
        /// Exceptions are logged. A returned IEnumerator runs as a coroutine. Returns whether a method was found.
        /// </summary>
        internal static bool Send(Object i_Target, string i_Name, object[] i_Args = null, System.Type i_ParamType = null)
        {
            foreach (MethodInfo m in FindMethods(i_Target.GetType(), i_Name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (i_ParamType == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType == i_ParamType)
                {
                    Invoke(i_Target, m, i_Args);
                    return true;
                }
            }

            return false;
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

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour i_Target, string i_Method, float i_Time)
        {
            s_Invokes.Add(new Invocation { Target = i_Target, Method = i_Method, Due = Time.s_Time + i_Time });
        }

        internal static void CancelInvokes(MonoBehaviour i_Target, string i_Method)
        {
            s_Invokes.RemoveAll(i => ReferenceEquals(i.Target, i_Target) && (i_Method == null || i.Method == i_Method));
        }

        private static void runInvokes()
        {
            foreach (Invocation i in s_Invokes.ToArray())
            {
                if (i.Due <= Time.s_Time + 1e-6 && s_Invokes.Remove(i) && !i.Target.m_Destroyed)
                {
                    Send(i.Target, i.Method);
                }
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object i_Object, float i_Delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, double>(i_Object, Time.s_Time + i_Delay));
        }

        /// <summary>Destroys the queued objects that are due.</summary>
        internal static void ProcessDestroys()
        {
            foreach (KeyValuePair<Object, double> pair in s_Destroys.ToArray())
            {
                if (pair.Value <= Time.s_Time + 1e-6)
                {
                    s_Destroys.Remove(pair);
                    DestroyNow(pair.Key);
                }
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
                CancelInvokes(mb, null);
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
