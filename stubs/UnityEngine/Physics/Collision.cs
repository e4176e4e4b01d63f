// Stand-in for Unity's UnityEngine.Collision and RaycastHit: not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine
{
    /// <summary>What OnCollisionEnter/Exit receive: the other collider and its body.</summary>
    public class Collision
    {
        internal Collision(Collider i_Other, Vector3 i_RelativeVelocity)
        {
            collider = i_Other;
            rigidbody = i_Other.attachedRigidbody;
            relativeVelocity = i_RelativeVelocity;
        }

        /// <summary>The collider hit.</summary>
        public Collider collider { get; }

        /// <summary>The body of the collider hit; null for a static collider.</summary>
        public Rigidbody rigidbody { get; }

        /// <summary>The other's velocity minus this body's, before the contact.</summary>
        public Vector3 relativeVelocity { get; }

        /// <summary>The body's object if the collider has one, else the collider's.</summary>
        public GameObject gameObject
        {
            get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; }
        }
    }

    /// <summary>What Physics.Raycast reports.</summary>
    public struct RaycastHit
    {
        public Vector3 point { get; set; }

        public float distance { get; set; }
    }
}
