// Stand-in for Unity's UnityEngine.Vector3: not the engine, a plain replacement so the scripts run on .NET.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A 3D vector or point with Unity's operations (left-handed, y up, z forward).</summary>
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float i_X, float i_Y, float i_Z)
        {
            x = i_X;
            y = i_Y;
            z = i_Z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        /// <summary>This vector with length 1, or zero when it is too small.</summary>
        public Vector3 normalized { get { return Normalize(this); } }

        public static Vector3 Normalize(Vector3 i_Value)
        {
            float l_Magnitude = i_Value.magnitude;
            return l_Magnitude > 1e-5f ? i_Value / l_Magnitude : zero;
        }

        public static float Dot(Vector3 i_A, Vector3 i_B) { return i_A.x * i_B.x + i_A.y * i_B.y + i_A.z * i_B.z; }

        public static Vector3 Cross(Vector3 i_A, Vector3 i_B)
        {
            return new Vector3(i_A.y * i_B.z - i_A.z * i_B.y, i_A.z * i_B.x - i_A.x * i_B.z, i_A.x * i_B.y - i_A.y * i_B.x);
        }

        public static float Distance(Vector3 i_A, Vector3 i_B) { return (i_A - i_B).magnitude; }

        /// <summary>Unsigned angle in degrees (0..180); 0 when either vector is zero.</summary>
        public static float Angle(Vector3 i_From, Vector3 i_To)
        {
            float l_Denominator = (float)Math.Sqrt(i_From.sqrMagnitude * i_To.sqrMagnitude);
            if (l_Denominator < 1e-15f)
            {
                return 0f;
            }
            return (float)Math.Acos(Mathf.Clamp(Dot(i_From, i_To) / l_Denominator, -1f, 1f)) * Mathf.Rad2Deg;
        }

        /// <summary>Angle in degrees, signed by the turn's direction about i_Axis.</summary>
        public static float SignedAngle(Vector3 i_From, Vector3 i_To, Vector3 i_Axis)
        {
            return Angle(i_From, i_To) * Mathf.Sign(Dot(i_Axis, Cross(i_From, i_To)));
        }

        public static Vector3 Lerp(Vector3 i_A, Vector3 i_B, float i_T) { return LerpUnclamped(i_A, i_B, Mathf.Clamp01(i_T)); }
        public static Vector3 LerpUnclamped(Vector3 i_A, Vector3 i_B, float i_T) { return i_A + (i_B - i_A) * i_T; }

        public static Vector3 Scale(Vector3 i_A, Vector3 i_B) { return new Vector3(i_A.x * i_B.x, i_A.y * i_B.y, i_A.z * i_B.z); }

        public static Vector3 operator +(Vector3 i_A, Vector3 i_B) { return new Vector3(i_A.x + i_B.x, i_A.y + i_B.y, i_A.z + i_B.z); }
        public static Vector3 operator -(Vector3 i_A, Vector3 i_B) { return new Vector3(i_A.x - i_B.x, i_A.y - i_B.y, i_A.z - i_B.z); }
        public static Vector3 operator -(Vector3 i_A) { return new Vector3(-i_A.x, -i_A.y, -i_A.z); }
        public static Vector3 operator *(Vector3 i_A, float i_D) { return new Vector3(i_A.x * i_D, i_A.y * i_D, i_A.z * i_D); }
        public static Vector3 operator *(float i_D, Vector3 i_A) { return new Vector3(i_A.x * i_D, i_A.y * i_D, i_A.z * i_D); }
        public static Vector3 operator /(Vector3 i_A, float i_D) { return new Vector3(i_A.x / i_D, i_A.y / i_D, i_A.z / i_D); }

        /// <summary>Equal when closer than 1e-5 (as Unity).</summary>
        public static bool operator ==(Vector3 i_A, Vector3 i_B) { return (i_A - i_B).sqrMagnitude < 9.99999944E-11f; }
        public static bool operator !=(Vector3 i_A, Vector3 i_B) { return !(i_A == i_B); }

        public bool Equals(Vector3 i_Other) { return x.Equals(i_Other.x) && y.Equals(i_Other.y) && z.Equals(i_Other.z); }
        public override bool Equals(object i_Other) { return i_Other is Vector3 && Equals((Vector3)i_Other); }
        /// <summary>
        /// HashCode.Combine gives hash values that differ from Unity's and change from one process
        /// run to the next; equal vectors still get equal hashes.
        /// </summary>
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }

        public override string ToString() { return ToString("F2"); }

        public string ToString(string i_Format)
        {
            return string.Format("({0}, {1}, {2})", x.ToString(i_Format, CultureInfo.InvariantCulture), y.ToString(i_Format, CultureInfo.InvariantCulture), z.ToString(i_Format, CultureInfo.InvariantCulture));
        }
    }
}
