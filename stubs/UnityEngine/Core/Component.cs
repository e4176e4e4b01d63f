// Stand-in for Unity's UnityEngine.Component, Behaviour, MonoBehaviour and ScriptableObject: not the engine, a plain replacement so the scripts run on .NET.
using System.Collections;

namespace UnityEngine
{
    /// <summary>A part of a GameObject. Built only by GameObject.AddComponent (gameObject is set in this constructor already).</summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public Component()
        {
            m_GameObject = GameObject.s_Constructing;
        }

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public string tag
        {
            set { m_GameObject.tag = value; }
        }

        public bool CompareTag(string i_Tag)
        {
            return m_GameObject.tag == i_Tag;
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool i_IncludeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(i_IncludeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>();
        }

        public void SendMessage(string i_MethodName, object i_Value = null, SendMessageOptions i_Options = SendMessageOptions.RequireReceiver)
        {
            m_GameObject.SendMessage(i_MethodName, i_Value, i_Options);
        }
    }

    /// <summary>A component that can be enabled: scripts get their lifecycle messages (Awake, OnEnable, Start, Update...).</summary>
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_Live;
        internal bool m_Started;
        internal bool m_Dying;

        /// <summary>Enabling or disabling calls OnEnable/OnDisable when the object is active.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    Engine.Refresh(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Live; }
        }
    }

    /// <summary>Base of the game's scripts: coroutines.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Starts a coroutine: it runs at once up to its first yield. Not on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator i_Routine)
        {
            if (i_Routine == null)
            {
                Debug.LogError("Coroutine routine is null.");
                return null;
            }

            if (!gameObject.activeInHierarchy || m_Dying)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }

            Coroutine coroutine = new Coroutine(this, i_Routine);
            Engine.s_Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.s_Coroutines)
            {
                if (ReferenceEquals(c.m_Owner, this))
                {
                    c.m_Done = true;
                }
            }
        }
    }

    /// <summary>A data object outside the scene, made by CreateInstance (Awake and OnEnable run at once).</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(System.Type i_Type)
        {
            return Create(i_Type, null);
        }

        internal static ScriptableObject Create(System.Type i_Type, System.Action<ScriptableObject> i_Fill)
        {
            ScriptableObject instance = (ScriptableObject)System.Activator.CreateInstance(i_Type, true);
            i_Fill?.Invoke(instance);
            Engine.Send(instance, "Awake");
            Engine.Send(instance, "OnEnable");
            return instance;
        }
    }
}
