// Stand-in for Unity's UnityEngine.Collider, SphereCollider, BoxCollider and CapsuleCollider: not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine
{
    /// <summary>A collider's shape in world space: a capsule (a sphere when A == B) or an oriented box.</summary>
    internal struct PhysicsShape
    {
        public bool IsBox;
        /// <summary>Capsule: segment ends. Box: A is the centre.</summary>
        public Vector3 A;
        public Vector3 B;
        /// <summary>Capsule radius.</summary>
        public float Radius;
        /// <summary>Box axes (unit) and half extents along them.</summary>
        public Vector3 AxisX;
        public Vector3 AxisY;
        public Vector3 AxisZ;
        public Vector3 Half;
        /// <summary>Radius of a sphere about Center that holds the shape.</summary>
        public float Bound;

        public Vector3 Center
        {
            get { return IsBox ? A : (A + B) * 0.5f; }
        }

        public void Move(Vector3 i_Delta)
        {
            A += i_Delta;
            B += i_Delta;
        }
    }

    /// <summary>Base of the colliders: enabled, isTrigger, the body it belongs to.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        /// <summary>The Rigidbody on this object or a parent; null for a static collider.</summary>
        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        /// <summary>The shape in world space, with the transform's position, rotation and lossyScale.</summary>
        internal virtual PhysicsShape GetShape()
        {
            Vector3 position = transform.position;
            return new PhysicsShape { A = position, B = position };
        }

        internal static float Abs(float i_Value)
        {
            return System.MathF.Abs(i_Value);
        }
    }

    /// <summary>A sphere about center (local) with radius scaled by the largest scale axis.</summary>
    public class SphereCollider : Collider
    {
        public Vector3 center { get; }

        public float radius { get; set; } = 0.5f;

        internal override PhysicsShape GetShape()
        {
            Vector3 scale = transform.lossyScale;
            float radiusWorld = radius * System.MathF.Max(Abs(scale.x), System.MathF.Max(Abs(scale.y), Abs(scale.z)));
            Vector3 centerWorld = transform.TransformPoint(center);
            return new PhysicsShape { A = centerWorld, B = centerWorld, Radius = radiusWorld, Bound = radiusWorld };
        }
    }

    /// <summary>A box of size (local) about center, oriented by the transform.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        internal override PhysicsShape GetShape()
        {
            Vector3 scale = transform.lossyScale;
            Vector3 half = new Vector3(Abs(size.x * scale.x), Abs(size.y * scale.y), Abs(size.z * scale.z)) * 0.5f;
            return new PhysicsShape
            {
                IsBox = true,
                A = transform.TransformPoint(center),
                AxisX = transform.right,
                AxisY = transform.up,
                AxisZ = transform.forward,
                Half = half,
                Bound = half.magnitude
            };
        }
    }

    /// <summary>A capsule about center standing along the transform's up.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        internal override PhysicsShape GetShape()
        {
            Vector3 scale = transform.lossyScale;
            float radiusWorld = radius * System.MathF.Max(Abs(scale.x), Abs(scale.z));
            float halfSegment = System.MathF.Max(0f, height * Abs(scale.y) * 0.5f - radiusWorld);
            Vector3 centerWorld = transform.TransformPoint(center);
            Vector3 up = transform.up;
            return new PhysicsShape
            {
                A = centerWorld - up * halfSegment,
                B = centerWorld + up * halfSegment,
                Radius = radiusWorld,
                Bound = halfSegment + radiusWorld
            };
        }
    }
}
