// Stand-in for Unity's UnityEngine.Object: not the engine, a plain replacement so the scripts run on .NET.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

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

        public static implicit operator bool(Object i_Object)
        {
            return i_Object != null;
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

        /// <summary>Destroys the object at the end of the frame (or after i_Delay seconds of game time).</summary>
        public static void Destroy(Object i_Object, float i_Delay = 0f)
        {
            if (i_Object != null)
            {
                Engine.QueueDestroy(i_Object, i_Delay);
            }
        }

        public static void DestroyImmediate(Object i_Object)
        {
            Engine.DestroyNow(i_Object);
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

        public static Object FindObjectOfType(System.Type i_Type)
        {
            Object[] found = FindObjectsOfType(i_Type);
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

        public static Object[] FindObjectsOfType(System.Type i_Type)
        {
            return findAll(i_Type, false).ToArray();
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

        // ---- Instantiate: a copy of the object's hierarchy; references inside it point to the copies ----

        public static T Instantiate<T>(T i_Original) where T : Object
        {
            return (T)cloneObject(i_Original, null, true, false, default, default);
        }

        public static T Instantiate<T>(T i_Original, Transform i_Parent) where T : Object
        {
            return (T)cloneObject(i_Original, i_Parent, false, false, default, default);
        }

        public static T Instantiate<T>(T i_Original, Transform i_Parent, bool i_InstantiateInWorldSpace) where T : Object
        {
            return (T)cloneObject(i_Original, i_Parent, i_InstantiateInWorldSpace, false, default, default);
        }

        public static T Instantiate<T>(T i_Original, Vector3 i_Position, Quaternion i_Rotation) where T : Object
        {
            return (T)cloneObject(i_Original, null, true, true, i_Position, i_Rotation);
        }

        public static T Instantiate<T>(T i_Original, Vector3 i_Position, Quaternion i_Rotation, Transform i_Parent) where T : Object
        {
            return (T)cloneObject(i_Original, i_Parent, true, true, i_Position, i_Rotation);
        }

        private static Object cloneObject(Object i_Original, Transform i_Parent, bool i_WorldSpace, bool i_Place, Vector3 i_Position, Quaternion i_Rotation)
        {
            if (i_Original == null)
            {
                throw new System.ArgumentException("The Object you want to instantiate is null.");
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (i_Original is ScriptableObject so)
            {
                return ScriptableObject.Create(so.GetType(), i_Copy =>
                {
                    map[so] = i_Copy;
                    copyFields(so, i_Copy, map);
                    i_Copy.m_Name = so.m_Name + "(Clone)";
                });
            }

            GameObject source = i_Original is Component oc ? oc.gameObject : (GameObject)i_Original;
            GameObject copy;
            Engine.s_Hold++;
            try
            {
                copy = copyTree(source, map);
                copy.m_Name = source.m_Name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component c && !(c is Transform))
                    {
                        copyFields(c, pair.Value, map);
                    }
                }

                Transform t = copy.transform;
                if (ReferenceEquals(i_Parent, null) || i_WorldSpace)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }

                if (!ReferenceEquals(i_Parent, null))
                {
                    t.SetParent(i_Parent, i_WorldSpace);
                }

                if (i_Place)
                {
                    t.position = i_Position;
                    t.rotation = i_Rotation;
                }
            }
            finally
            {
                Engine.Release();
            }

            return i_Original is GameObject ? copy : (Object)map[i_Original];
        }

        private static GameObject copyTree(GameObject i_Source, Dictionary<object, object> i_Map)
        {
            GameObject go = new GameObject(i_Source.m_Name);
            go.tag = i_Source.tag;
            go.layer = i_Source.layer;
            go.m_ActiveSelf = i_Source.m_ActiveSelf;
            i_Map[i_Source] = go;
            Transform t = i_Source.transform is RectTransform ? go.AddComponent<RectTransform>() : go.transform;
            t.CopyFrom(i_Source.transform);
            i_Map[i_Source.transform] = t;
            foreach (Component c in i_Source.m_Components)
            {
                if (!(c is Transform))
                {
                    Component added = go.AddComponent(c.GetType());
                    if (c is Behaviour b)
                    {
                        ((Behaviour)added).m_Enabled = b.m_Enabled;
                    }

                    i_Map[c] = added;
                }
            }

            foreach (Transform child in i_Source.transform.m_Children)
            {
                copyTree(child.gameObject, i_Map).transform.SetParent(t, false);
            }

            return go;
        }

        private static void copyFields(object i_Source, object i_Target, Dictionary<object, object> i_Map)
        {
            for (System.Type type = i_Source.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour)
                && type != typeof(Component) && type != typeof(ScriptableObject) && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(System.Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(i_Target, cloneValue(f.GetValue(i_Source), i_Map));
                    }
                }
            }
        }

        private static object cloneValue(object i_Value, Dictionary<object, object> i_Map)
        {
            if (i_Value == null || i_Value is string || i_Value.GetType().IsValueType || i_Value is System.Delegate)
            {
                return i_Value;
            }

            if (i_Map.TryGetValue(i_Value, out object done))
            {
                return done;
            }

            if (i_Value is Object)
            {
                return i_Value;
            }

            System.Type type = i_Value.GetType();
            if (i_Value is System.Array array && array.Rank == 1)
            {
                System.Array copy = (System.Array)array.Clone();
                i_Map[i_Value] = copy;
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(cloneValue(array.GetValue(i), i_Map), i);
                }

                return copy;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)System.Activator.CreateInstance(type);
                i_Map[i_Value] = copy;
                foreach (object item in (IList)i_Value)
                {
                    copy.Add(cloneValue(item, i_Map));
                }

                return copy;
            }

            if (type.IsSerializable && type.Assembly == typeof(Object).Assembly)
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                i_Map[i_Value] = copy;
                copyFields(i_Value, copy, i_Map);
                return copy;
            }

            return i_Value;
        }
    }
}
