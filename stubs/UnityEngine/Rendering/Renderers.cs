// Stand-in for Unity's renderers (Renderer, MeshRenderer, LineRenderer, SpriteMask): not the engine, a plain replacement so the scripts run on .NET.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds the materials of a drawn object (nothing is drawn). As in Unity, reading material
    /// gives this renderer its own copy of the shared material the first time, so changing it does
    /// not change other objects.
    /// </summary>
    public class Renderer : Component
    {
        private Material m_SharedMaterial;
        private bool m_IsOwnCopy;

        public bool enabled { get; set; }

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set
            {
                m_SharedMaterial = value;
                m_IsOwnCopy = false;
            }
        }

        public Material material
        {
            get
            {
                if (!m_IsOwnCopy)
                {
                    Material l_Copy = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material { name = "Default-Material" };
                    l_Copy.name += " (Instance)";
                    m_SharedMaterial = l_Copy;
                    m_IsOwnCopy = true;
                }
                return m_SharedMaterial;
            }
        }
    }

    /// <summary>Renders a mesh (state only).</summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>A line through a list of points. Starts with two points, (0,0,0) and (0,0,1), as in Unity.</summary>
    public class LineRenderer : Renderer
    {
        private readonly List<Vector3> m_Positions = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 1f) };

        /// <summary>Number of points; growing adds points at the origin, shrinking drops the last ones.</summary>
        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                int l_Count = Mathf.Max(0, value);
                if (l_Count < m_Positions.Count)
                {
                    m_Positions.RemoveRange(l_Count, m_Positions.Count - l_Count);
                }
                while (m_Positions.Count < l_Count)
                {
                    m_Positions.Add(Vector3.zero);
                }
            }
        }

        public void SetPosition(int i_Index, Vector3 i_Position)
        {
            m_Positions[i_Index] = i_Position;
        }

        public Vector3 GetPosition(int i_Index)
        {
            return m_Positions[i_Index];
        }
    }

    /// <summary>A sprite mask: its alpha cut-off (0..1; Unity's default 0.2).</summary>
    public class SpriteMask : Renderer
    {
        private float m_AlphaCutoff = 0.2f;

        public float alphaCutoff
        {
            get { return m_AlphaCutoff; }
            set { m_AlphaCutoff = Mathf.Clamp01(value); }
        }
    }
}
