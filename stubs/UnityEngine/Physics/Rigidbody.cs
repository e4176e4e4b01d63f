// Stand-in for Unity's UnityEngine.Rigidbody and ForceMode: not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine
{
    /// <summary>How AddForce applies its vector.</summary>
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    /// <summary>
    /// A body moved by Physics.Simulate: forces, gravity and drag; no rotation dynamics.
    /// </summary>
    public class Rigidbody : Component
    {
        private float m_Mass = 1f;

        /// <summary>Force (as mass times acceleration) gathered by AddForce since the last step.</summary>
        internal Vector3 m_AccumulatedForce;

        public Vector3 velocity { get; set; }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = System.MathF.Max(value, 1e-7f); }
        }

        public float drag { get; set; }

        public bool useGravity { get; set; } = true;

        public bool isKinematic { get; set; }

        /// <summary>The body's world position (its transform's).</summary>
        public Vector3 position
        {
            get { return transform.position; }
        }

        /// <summary>Adds a force: Force acts over the next step, Impulse at once.</summary>
        public void AddForce(Vector3 i_Force, ForceMode i_Mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }

            switch (i_Mode)
            {
                case ForceMode.Force:
                    m_AccumulatedForce += i_Force;
                    break;
                case ForceMode.Impulse:
                    velocity += i_Force / m_Mass;
                    break;
            }
        }
    }
}
