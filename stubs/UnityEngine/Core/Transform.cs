// Stand-in for Unity's UnityEngine.Transform and RectTransform: not the engine, a plain replacement so the scripts run on .NET.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The space of Transform.Rotate.</summary>
    public enum Space
    {
        World = 0,
        Self = 1
    }

    /// <summary>
    /// Position, rotation and scale of an object in a real parent/child hierarchy. Local values are
    /// stored; world values are composed through the parents.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition = Vector3.zero;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(m_Parent, null) ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = ReferenceEquals(m_Parent, null) ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(m_Parent, null) ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = ReferenceEquals(m_Parent, null) ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        /// <summary>World scale, composed as Unity approximates it (exact without rotated non-uniform parents).</summary>
        public Vector3 lossyScale
        {
            get { return ReferenceEquals(m_Parent, null) ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        // ---- hierarchy ----

        public Transform parent
        {
            // This stub has only a getter, unlike Unity, where assigning parent also reparents the
            // object and keeps its world position, rotation and scale; reparent through SetParent
            // here.
            get { return m_Parent; }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int i_Index)
        {
            if (i_Index < 0 || i_Index >= m_Children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }

            return m_Children[i_Index];
        }

        /// <summary>Moves under a new parent; keeps the world position, rotation and scale unless told not to.</summary>
        public void SetParent(Transform i_Parent, bool i_WorldPositionStays)
        {
            if (ReferenceEquals(i_Parent, m_Parent))
            {
                return;
            }

            if (!ReferenceEquals(i_Parent, null) && i_Parent.IsChildOf(this))
            {
                Debug.LogError("Cannot make " + name + " a child of its own child " + i_Parent.name + ".");
                return;
            }

            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            Detach();
            m_Parent = i_Parent;
            if (!ReferenceEquals(i_Parent, null))
            {
                i_Parent.m_Children.Add(this);
            }

            if (i_WorldPositionStays)
            {
                rotation = worldRotation;
                position = worldPosition;
                m_LocalScale = ReferenceEquals(i_Parent, null) ? worldScale : divide(worldScale, i_Parent.lossyScale);
            }

            Engine.RefreshTree(gameObject);
        }

        internal void Detach()
        {
            if (!ReferenceEquals(m_Parent, null))
            {
                m_Parent.m_Children.Remove(this);
                m_Parent = null;
            }
        }

        public bool IsChildOf(Transform i_Parent)
        {
            for (Transform t = this; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                if (ReferenceEquals(t, i_Parent))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>A child by name, or by a path of names ("a/b"); inactive children too.</summary>
        public Transform Find(string i_Name)
        {
            Transform current = this;
            foreach (string part in i_Name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }

                if (next == null)
                {
                    return null;
                }

                current = next;
            }

            return current;
        }

        public int GetSiblingIndex()
        {
            if (!ReferenceEquals(m_Parent, null))
            {
                return m_Parent.m_Children.IndexOf(this);
            }

            int index = 0;
            foreach (GameObject go in Engine.s_Objects)
            {
                if (ReferenceEquals(go.transform, this))
                {
                    return index;
                }

                if (ReferenceEquals(go.transform.m_Parent, null))
                {
                    index++;
                }
            }

            return index;
        }

        /// <summary>Enumerates the children (a copy of the list, so it may change meanwhile).</summary>
        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        // ---- space conversion ----

        public Vector3 TransformPoint(Vector3 i_Point)
        {
            Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, i_Point);
            return ReferenceEquals(m_Parent, null) ? local : m_Parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 i_Point)
        {
            Vector3 local = ReferenceEquals(m_Parent, null) ? i_Point : m_Parent.InverseTransformPoint(i_Point);
            return divide(Quaternion.Inverse(m_LocalRotation) * (local - m_LocalPosition), m_LocalScale);
        }

        // ---- motion ----

        public void Rotate(Vector3 i_Eulers, Space i_RelativeTo = Space.Self)
        {
            Quaternion turn = Quaternion.Euler(i_Eulers);
            if (i_RelativeTo == Space.Self)
            {
                m_LocalRotation = m_LocalRotation * turn;
            }
            else
            {
                rotation = turn * rotation;
            }
        }

        public void Rotate(float i_X, float i_Y, float i_Z, Space i_RelativeTo = Space.Self)
        {
            Rotate(new Vector3(i_X, i_Y, i_Z), i_RelativeTo);
        }

        // ---- stand-in internals ----

        private static Vector3 divide(Vector3 i_Value, Vector3 i_By)
        {
            return new Vector3(i_By.x == 0 ? 0 : i_Value.x / i_By.x, i_By.y == 0 ? 0 : i_Value.y / i_By.y, i_By.z == 0 ? 0 : i_Value.z / i_By.z);
        }

        internal virtual void CopyFrom(Transform i_Source)
        {
            m_LocalPosition = i_Source.m_LocalPosition;
            m_LocalRotation = i_Source.m_LocalRotation;
            m_LocalScale = i_Source.m_LocalScale;
        }

        /// <summary>Hands the place in the hierarchy and the local values to a replacement (Transform turned RectTransform).</summary>
        internal void ReplaceWith(Transform i_Replacement)
        {
            i_Replacement.CopyFrom(this);
            i_Replacement.m_Parent = m_Parent;
            if (!ReferenceEquals(m_Parent, null))
            {
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = i_Replacement;
            }

            foreach (Transform child in m_Children)
            {
                child.m_Parent = i_Replacement;
                i_Replacement.m_Children.Add(child);
            }

            m_Children.Clear();
            m_Parent = null;
        }
    }

    /// <summary>
    /// A Transform of the UI. Anchors are taken at the parent's centre, so anchoredPosition is the
    /// local position's x and y.
    /// </summary>
    public class RectTransform : Transform
    {
        /// <summary>
        /// A plain field in this stub: setting it only stores the value, whereas Unity's sizeDelta
        /// is a property whose setter resizes the rect.
        /// </summary>
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        internal override void CopyFrom(Transform i_Source)
        {
            base.CopyFrom(i_Source);
            if (i_Source is RectTransform rect)
            {
                sizeDelta = rect.sizeDelta;
            }
        }
    }

    /// <summary>An error raised by the engine.</summary>
    public class UnityException : System.Exception
    {
        public UnityException(string i_Message)
            : base(i_Message)
        {
        }
    }
}
