// Stand-in for Unity's UnityEngine.Quaternion: not the engine, a plain replacement so the scripts run on .NET.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A rotation. Euler angles follow Unity: degrees, applied Z, then X, then Y.</summary>
    public struct Quaternion : IEquatable<Quaternion>
    {
        private const float k_DotEqual = 0.999999f;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float i_X, float i_Y, float i_Z, float i_W)
        {
            x = i_X;
            y = i_Y;
            z = i_Z;
            w = i_W;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        /// <summary>Rotation by i_Angle degrees about i_Axis.</summary>
        public static Quaternion AngleAxis(float i_Angle, Vector3 i_Axis)
        {
            Vector3 l_Axis = i_Axis.normalized;
            if (l_Axis == Vector3.zero)
            {
                return identity;
            }
            float l_Half = i_Angle * Mathf.Deg2Rad * 0.5f;
            float l_Sin = (float)Math.Sin(l_Half);
            return new Quaternion(l_Axis.x * l_Sin, l_Axis.y * l_Sin, l_Axis.z * l_Sin, (float)Math.Cos(l_Half));
        }

        /// <summary>Rotation of z degrees about z, then x about x, then y about y (Unity's order).</summary>
        public static Quaternion Euler(float i_X, float i_Y, float i_Z)
        {
            return AngleAxis(i_Y, Vector3.up) * AngleAxis(i_X, Vector3.right) * AngleAxis(i_Z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 i_Euler) { return Euler(i_Euler.x, i_Euler.y, i_Euler.z); }

        /// <summary>Euler angles in degrees, each in 0..360; setting them sets the rotation.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                Quaternion q = normalized;
                float l_M12 = 2f * (q.y * q.z - q.w * q.x);
                float l_X;
                float l_Y;
                float l_Z;
                if (Math.Abs(l_M12) < 0.999999f)
                {
                    l_X = (float)Math.Asin(-l_M12);
                    l_Y = (float)Math.Atan2(2f * (q.x * q.z + q.w * q.y), 1f - 2f * (q.x * q.x + q.y * q.y));
                    l_Z = (float)Math.Atan2(2f * (q.x * q.y + q.w * q.z), 1f - 2f * (q.x * q.x + q.z * q.z));
                }
                else
                {
                    // Looking straight up or down: z is folded into y.
                    l_X = (float)(Math.PI * 0.5) * -Math.Sign(l_M12);
                    l_Y = (float)Math.Atan2(-2f * (q.x * q.z - q.w * q.y), 1f - 2f * (q.y * q.y + q.z * q.z));
                    l_Z = 0f;
                }
                return new Vector3(wrapDegrees(l_X * Mathf.Rad2Deg), wrapDegrees(l_Y * Mathf.Rad2Deg), wrapDegrees(l_Z * Mathf.Rad2Deg));
            }
            set
            {
                this = Euler(value);
            }
        }

        private static float wrapDegrees(float i_Degrees)
        {
            float l_Result = i_Degrees % 360f + 0f;
            if (l_Result < 0f)
            {
                l_Result += 360f;
            }
            return l_Result >= 360f ? 0f : l_Result;
        }

        /// <summary>Rotation whose forward is i_Forward and whose up is as close to i_Up as possible.</summary>
        public static Quaternion LookRotation(Vector3 i_Forward, Vector3 i_Up)
        {
            Vector3 l_Forward = i_Forward.normalized;
            if (l_Forward == Vector3.zero)
            {
                return identity;
            }
            Vector3 l_Right = Vector3.Cross(i_Up, l_Forward).normalized;
            if (l_Right == Vector3.zero)
            {
                // Up is parallel to forward: turn from forward to the direction instead.
                return FromToRotation(Vector3.forward, l_Forward);
            }
            Vector3 l_Up = Vector3.Cross(l_Forward, l_Right);
            return fromBasis(l_Right, l_Up, l_Forward);
        }

        public static Quaternion LookRotation(Vector3 i_Forward) { return LookRotation(i_Forward, Vector3.up); }

        private static Quaternion fromBasis(Vector3 i_Right, Vector3 i_Up, Vector3 i_Forward)
        {
            float l_Trace = i_Right.x + i_Up.y + i_Forward.z;
            Quaternion l_Result;
            if (l_Trace > 0f)
            {
                float s = (float)Math.Sqrt(l_Trace + 1f) * 2f;
                l_Result = new Quaternion((i_Up.z - i_Forward.y) / s, (i_Forward.x - i_Right.z) / s, (i_Right.y - i_Up.x) / s, 0.25f * s);
            }
            else if (i_Right.x > i_Up.y && i_Right.x > i_Forward.z)
            {
                float s = (float)Math.Sqrt(1f + i_Right.x - i_Up.y - i_Forward.z) * 2f;
                l_Result = new Quaternion(0.25f * s, (i_Up.x + i_Right.y) / s, (i_Forward.x + i_Right.z) / s, (i_Up.z - i_Forward.y) / s);
            }
            else if (i_Up.y > i_Forward.z)
            {
                float s = (float)Math.Sqrt(1f + i_Up.y - i_Right.x - i_Forward.z) * 2f;
                l_Result = new Quaternion((i_Up.x + i_Right.y) / s, 0.25f * s, (i_Forward.y + i_Up.z) / s, (i_Forward.x - i_Right.z) / s);
            }
            else
            {
                float s = (float)Math.Sqrt(1f + i_Forward.z - i_Right.x - i_Up.y) * 2f;
                l_Result = new Quaternion((i_Forward.x + i_Right.z) / s, (i_Forward.y + i_Up.z) / s, 0.25f * s, (i_Right.y - i_Up.x) / s);
            }
            return l_Result.normalized;
        }

        /// <summary>Shortest rotation turning i_From into i_To.</summary>
        public static Quaternion FromToRotation(Vector3 i_From, Vector3 i_To)
        {
            Vector3 l_Axis = Vector3.Cross(i_From, i_To);
            float l_Angle = Vector3.Angle(i_From, i_To);
            if (l_Axis.sqrMagnitude < 1e-12f)
            {
                if (l_Angle < 90f)
                {
                    return identity;
                }
                l_Axis = Vector3.Cross(i_From, Vector3.right);
                if (l_Axis.sqrMagnitude < 1e-12f)
                {
                    l_Axis = Vector3.Cross(i_From, Vector3.up);
                }
            }
            return AngleAxis(l_Angle, l_Axis);
        }

        public static float Dot(Quaternion i_A, Quaternion i_B)
        {
            return i_A.x * i_B.x + i_A.y * i_B.y + i_A.z * i_B.z + i_A.w * i_B.w;
        }

        /// <summary>Angle in degrees between two rotations.</summary>
        public static float Angle(Quaternion i_A, Quaternion i_B)
        {
            float l_Dot = Math.Min(Math.Abs(Dot(i_A, i_B)), 1f);
            return l_Dot > k_DotEqual ? 0f : (float)Math.Acos(l_Dot) * 2f * Mathf.Rad2Deg;
        }

        public static Quaternion Inverse(Quaternion i_Rotation)
        {
            float l_SqrNorm = Dot(i_Rotation, i_Rotation);
            if (l_SqrNorm < 1e-12f)
            {
                return identity;
            }
            return new Quaternion(-i_Rotation.x / l_SqrNorm, -i_Rotation.y / l_SqrNorm, -i_Rotation.z / l_SqrNorm, i_Rotation.w / l_SqrNorm);
        }

        public Quaternion normalized
        {
            get
            {
                float l_Norm = (float)Math.Sqrt(Dot(this, this));
                return l_Norm < 1e-8f ? identity : new Quaternion(x / l_Norm, y / l_Norm, z / l_Norm, w / l_Norm);
            }
        }

        public void Normalize()
        {
            this = normalized;
        }

        public static Quaternion Normalize(Quaternion i_Q) { return i_Q.normalized; }

        public static Quaternion Slerp(Quaternion i_A, Quaternion i_B, float i_T) { return SlerpUnclamped(i_A, i_B, Mathf.Clamp01(i_T)); }

        public static Quaternion SlerpUnclamped(Quaternion i_A, Quaternion i_B, float i_T)
        {
            float l_Dot = Dot(i_A, i_B);
            if (l_Dot < 0f)
            {
                i_B = new Quaternion(-i_B.x, -i_B.y, -i_B.z, -i_B.w);
                l_Dot = -l_Dot;
            }
            if (l_Dot > 0.9995f)
            {
                return LerpUnclamped(i_A, i_B, i_T);
            }
            double l_Theta = Math.Acos(Math.Min(l_Dot, 1f));
            double l_Sin = Math.Sin(l_Theta);
            float l_WeightA = (float)(Math.Sin((1.0 - i_T) * l_Theta) / l_Sin);
            float l_WeightB = (float)(Math.Sin(i_T * l_Theta) / l_Sin);
            return new Quaternion(i_A.x * l_WeightA + i_B.x * l_WeightB, i_A.y * l_WeightA + i_B.y * l_WeightB,
                i_A.z * l_WeightA + i_B.z * l_WeightB, i_A.w * l_WeightA + i_B.w * l_WeightB).normalized;
        }

        public static Quaternion Lerp(Quaternion i_A, Quaternion i_B, float i_T) { return LerpUnclamped(i_A, i_B, Mathf.Clamp01(i_T)); }

        /// <summary>Normalised linear blend, taking the short way round.</summary>
        public static Quaternion LerpUnclamped(Quaternion i_A, Quaternion i_B, float i_T)
        {
            float l_Sign = Dot(i_A, i_B) < 0f ? -1f : 1f;
            return new Quaternion(i_A.x + (i_B.x * l_Sign - i_A.x) * i_T, i_A.y + (i_B.y * l_Sign - i_A.y) * i_T,
                i_A.z + (i_B.z * l_Sign - i_A.z) * i_T, i_A.w + (i_B.w * l_Sign - i_A.w) * i_T).normalized;
        }

        public static Quaternion RotateTowards(Quaternion i_From, Quaternion i_To, float i_MaxDegreesDelta)
        {
            float l_Angle = Angle(i_From, i_To);
            return l_Angle == 0f ? i_To : SlerpUnclamped(i_From, i_To, Math.Min(1f, i_MaxDegreesDelta / l_Angle));
        }

        /// <summary>Combined rotation: i_B first, then i_A.</summary>
        public static Quaternion operator *(Quaternion i_A, Quaternion i_B)
        {
            return new Quaternion(
                i_A.w * i_B.x + i_A.x * i_B.w + i_A.y * i_B.z - i_A.z * i_B.y,
                i_A.w * i_B.y + i_A.y * i_B.w + i_A.z * i_B.x - i_A.x * i_B.z,
                i_A.w * i_B.z + i_A.z * i_B.w + i_A.x * i_B.y - i_A.y * i_B.x,
                i_A.w * i_B.w - i_A.x * i_B.x - i_A.y * i_B.y - i_A.z * i_B.z);
        }

        /// <summary>The point rotated by the rotation.</summary>
        public static Vector3 operator *(Quaternion i_Rotation, Vector3 i_Point)
        {
            Vector3 l_Q = new Vector3(i_Rotation.x, i_Rotation.y, i_Rotation.z);
            Vector3 l_T = 2f * Vector3.Cross(l_Q, i_Point);
            return i_Point + i_Rotation.w * l_T + Vector3.Cross(l_Q, l_T);
        }

        public static bool operator ==(Quaternion i_A, Quaternion i_B) { return Dot(i_A, i_B) > k_DotEqual; }
        public static bool operator !=(Quaternion i_A, Quaternion i_B) { return !(i_A == i_B); }

        public bool Equals(Quaternion i_Other) { return x.Equals(i_Other.x) && y.Equals(i_Other.y) && z.Equals(i_Other.z) && w.Equals(i_Other.w); }
        public override bool Equals(object i_Other) { return i_Other is Quaternion && Equals((Quaternion)i_Other); }
        public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }

        public override string ToString()
        {
            CultureInfo l_Culture = CultureInfo.InvariantCulture;
            return string.Format("({0}, {1}, {2}, {3})", x.ToString("F5", l_Culture), y.ToString("F5", l_Culture), z.ToString("F5", l_Culture), w.ToString("F5", l_Culture));
        }
    }
}
