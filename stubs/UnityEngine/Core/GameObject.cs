// Stand-in for Unity's UnityEngine.GameObject: not the engine, a plain replacement so the scripts run on .NET.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Options of SendMessage.</summary>
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    /// <summary>
    /// An object of the scene: a name, a tag, a layer, an active flag, a Transform and components.
    /// </summary>
    public sealed class GameObject : Object
    {
        /// <summary>Owner handed to a component while its constructor runs (components are built by AddComponent).</summary>
        internal static GameObject s_Constructing;

        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Destroying;
        internal bool m_DontDestroyOnLoad;
        private Transform m_Transform;

        /// <summary>
        /// Any string is taken as a tag in this stub, since no tag list exists, and CompareTag only
        /// compares the strings; Unity rejects a tag not defined in the project, both when setting
        /// it and in CompareTag.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is taken as a layer in this stub; Unity only accepts layers 0 to 31.
        /// </summary>
        public int layer;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string i_Name)
        {
            m_Name = i_Name;
            m_Transform = (Transform)create(typeof(Transform));
            Engine.s_Objects.Add(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = m_Transform.m_Parent;
                return m_ActiveSelf && !m_Destroying && (ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>Activates or deactivates the object: OnEnable/OnDisable (and Awake on first activation) down the hierarchy.</summary>
        public void SetActive(bool i_Value)
        {
            if (m_ActiveSelf != i_Value && !m_Destroying)
            {
                m_ActiveSelf = i_Value;
                Engine.RefreshTree(this);
            }
        }

        public bool CompareTag(string i_Tag)
        {
            return tag == i_Tag;
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a component built by its parameterless constructor, after the components its
        /// [RequireComponent] names. On an active object its Awake and OnEnable run at once, unless a
        /// scene build holds Awake back. Adding a RectTransform turns the Transform into one.
        /// </summary>
        public Component AddComponent(System.Type i_Type)
        {
            if (typeof(Transform).IsAssignableFrom(i_Type))
            {
                if (i_Type == typeof(RectTransform) && !(m_Transform is RectTransform))
                {
                    RectTransform rect = (RectTransform)create(i_Type);
                    m_Components.Remove(rect);
                    m_Transform.ReplaceWith(rect);
                    m_Components[m_Components.IndexOf(m_Transform)] = rect;
                    m_Transform.m_Destroyed = true;
                    m_Transform = rect;
                }

                return m_Transform;
            }

            foreach (RequireComponent required in i_Type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (required.m_Type0 != null && GetComponent(required.m_Type0) == null)
                {
                    AddComponent(required.m_Type0);
                }
            }

            Component component = create(i_Type);
            if (component is Behaviour b)
            {
                Engine.Register(b);
            }

            return component;
        }

        private Component create(System.Type i_Type)
        {
            GameObject previous = s_Constructing;
            s_Constructing = this;
            try
            {
                Component component = (Component)System.Activator.CreateInstance(i_Type, true);
                component.m_GameObject = this;
                m_Components.Add(component);
                return component;
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                throw e.InnerException;
            }
            finally
            {
                s_Constructing = previous;
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T found)
                {
                    return found;
                }
            }

            return default;
        }

        public Component GetComponent(System.Type i_Type)
        {
            foreach (Component c in m_Components)
            {
                if (i_Type.IsInstanceOfType(c))
                {
                    return c;
                }
            }

            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T found)
                {
                    list.Add(found);
                }
            }

            return list.ToArray();
        }

        /// <summary>This object's or a child's component (depth first), on active objects.</summary>
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool i_IncludeInactive = false)
        {
            List<T> list = new List<T>();
            collect(this, list, i_IncludeInactive);
            return list.ToArray();
        }

        private static void collect<T>(GameObject i_Object, List<T> i_List, bool i_IncludeInactive)
        {
            if (!i_IncludeInactive && !i_Object.activeInHierarchy)
            {
                return;
            }

            i_List.AddRange(i_Object.GetComponents<T>());
            foreach (Transform child in i_Object.m_Transform.m_Children)
            {
                collect(child.gameObject, i_List, i_IncludeInactive);
            }
        }

        /// <summary>This object's or a parent's component, on active objects.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return default;
        }

        // ---- messages ----

        /// <summary>
        /// Calls the method (public or private, no parameter or one) on every script of this active object.
        /// </summary>
        public void SendMessage(string i_MethodName, object i_Value = null, SendMessageOptions i_Options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in m_Components.ToArray())
                {
                    if (c is Behaviour b && !b.m_Dying)
                    {
                        foreach (MethodInfo m in Engine.FindMethods(c.GetType(), i_MethodName))
                        {
                            ParameterInfo[] ps = m.GetParameters();
                            if (ps.Length == 0)
                            {
                                Engine.Invoke(c, m, null);
                            }
                            else if (i_Value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(i_Value))
                            {
                                Engine.Invoke(c, m, new[] { i_Value });
                            }
                            else
                            {
                                continue;
                            }

                            received = true;
                            break;
                        }
                    }
                }
            }

            if (!received && i_Options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + i_MethodName + " has no receiver!");
            }
        }

        // ---- finding ----

        /// <summary>An active object by name ("a/b" is a path from a root object).</summary>
        public static GameObject Find(string i_Name)
        {
            string path = i_Name.TrimStart('/');
            int slash = path.IndexOf('/');
            foreach (GameObject go in Engine.s_Objects)
            {
                if (slash < 0)
                {
                    if (go.m_Name == path && go.activeInHierarchy)
                    {
                        return go;
                    }
                }
                else if (ReferenceEquals(go.m_Transform.m_Parent, null) && go.m_Name == path.Substring(0, slash))
                {
                    Transform found = go.m_Transform.Find(path.Substring(slash + 1));
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
            }

            return null;
        }
    }
}
