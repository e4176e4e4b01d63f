// Stand-in for Unity's UnityEngine.Object: not the engine, a plain replacement so the scripts run on .NET.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null and converts to false.
    /// </summary>
    public class Object
    {
        internal bool m_Destroyed;
        internal string m_Name = "";

        public string name
        {
            get { return this is Component c ? c.gameObject.m_Name : m_Name; }
            set
            {
                if (this is Component c)
                {
                    c.gameObject.m_Name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        public static bool operator ==(Object i_X, Object i_Y)
        {
            bool xNull = ReferenceEquals(i_X, null) || i_X.m_Destroyed;
            bool yNull = ReferenceEquals(i_Y, null) || i_Y.m_Destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(i_X, i_Y);
        }

        public static bool operator !=(Object i_X, Object i_Y)
        {
            return !(i_X == i_Y);
        }

        public override bool Equals(object i_Other)
        {
            return i_Other is Object other ? this == other : i_Other == null && m_Destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object i_Object)
        {
            if (i_Object != null)
            {
                Engine.QueueDestroy(i_Object);
            }
        }

        /// <summary>Keeps a root object (or the root object of a component) across scene loads.</summary>
        public static void DontDestroyOnLoad(Object i_Target)
        {
            GameObject go = i_Target is Component c ? c.gameObject : i_Target as GameObject;
            if (go == null)
            {
                return;
            }

            if (!ReferenceEquals(go.transform.parent, null))
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }

            go.m_DontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>Objects and components of the type on active objects (on every object with i_IncludeInactive).</summary>
        public static T[] FindObjectsOfType<T>(bool i_IncludeInactive = false) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in findAll(typeof(T), i_IncludeInactive))
            {
                list.Add((T)o);
            }

            return list.ToArray();
        }

        private static List<Object> findAll(System.Type i_Type, bool i_IncludeInactive)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in Engine.s_Objects)
            {
                if (go.m_Destroying || !i_IncludeInactive && !go.activeInHierarchy)
                {
                    continue;
                }

                if (i_Type.IsInstanceOfType(go))
                {
                    list.Add(go);
                }

                foreach (Component c in go.m_Components)
                {
                    if (i_Type.IsInstanceOfType(c))
                    {
                        list.Add(c);
                    }
                }
            }

            return list;
        }
    }
}
