// Stand-in for Unity's UnityEngine.Ray: not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine
{
    /// <summary>A half-line from origin along a unit direction.</summary>
    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 i_Origin, Vector3 i_Direction)
        {
            m_Origin = i_Origin;
            m_Direction = i_Direction.normalized;
        }

        public Vector3 origin { get { return m_Origin; } }

        /// <summary>Always of length 1.</summary>
        public Vector3 direction { get { return m_Direction; } }
    }
}
