// Stand-in for Unity's UnityEngine.Quaternion: not the engine, a plain replacement so the scripts run on .NET.
using System;

namespace UnityEngine
{
    /// <summary>A rotation. Euler angles follow Unity: degrees, applied Z, then X, then Y.</summary>
    public struct Quaternion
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

        /// <summary>Euler angles in degrees, each in 0..360.</summary>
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
    }
}
