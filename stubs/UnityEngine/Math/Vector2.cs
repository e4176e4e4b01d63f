// Stand-in for Unity's UnityEngine.Vector2: not the engine, a plain replacement so the scripts run on .NET.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A 2D vector or point with Unity's operations.</summary>
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2(float i_X, float i_Y)
        {
            x = i_X;
            y = i_Y;
        }

        public float this[int i_Index]
        {
            get
            {
                switch (i_Index)
                {
                    case 0: return x;
                    case 1: return y;
                    default: throw new IndexOutOfRangeException("Invalid Vector2 index!");
                }
            }
            set
            {
                switch (i_Index)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Vector2 index!");
                }
            }
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }
        public static Vector2 up { get { return new Vector2(0f, 1f); } }
        public static Vector2 down { get { return new Vector2(0f, -1f); } }
        public static Vector2 left { get { return new Vector2(-1f, 0f); } }
        public static Vector2 right { get { return new Vector2(1f, 0f); } }

        public float sqrMagnitude { get { return x * x + y * y; } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        /// <summary>This vector with length 1, or zero when it is too small.</summary>
        public Vector2 normalized
        {
            get
            {
                Vector2 l_Result = this;
                l_Result.Normalize();
                return l_Result;
            }
        }

        public void Normalize()
        {
            float l_Magnitude = magnitude;
            this = l_Magnitude > 1e-5f ? this / l_Magnitude : zero;
        }

        public void Set(float i_X, float i_Y)
        {
            x = i_X;
            y = i_Y;
        }

        public static float Dot(Vector2 i_A, Vector2 i_B) { return i_A.x * i_B.x + i_A.y * i_B.y; }
        public static float Distance(Vector2 i_A, Vector2 i_B) { return (i_A - i_B).magnitude; }

        /// <summary>Unsigned angle in degrees (0..180).</summary>
        public static float Angle(Vector2 i_From, Vector2 i_To)
        {
            float l_Denominator = (float)Math.Sqrt(i_From.sqrMagnitude * i_To.sqrMagnitude);
            if (l_Denominator < 1e-15f)
            {
                return 0f;
            }
            return (float)Math.Acos(Mathf.Clamp(Dot(i_From, i_To) / l_Denominator, -1f, 1f)) * Mathf.Rad2Deg;
        }

        /// <summary>Angle in degrees, positive counter-clockwise.</summary>
        public static float SignedAngle(Vector2 i_From, Vector2 i_To)
        {
            return Angle(i_From, i_To) * Mathf.Sign(i_From.x * i_To.y - i_From.y * i_To.x);
        }

        public static Vector2 Lerp(Vector2 i_A, Vector2 i_B, float i_T) { return LerpUnclamped(i_A, i_B, Mathf.Clamp01(i_T)); }
        public static Vector2 LerpUnclamped(Vector2 i_A, Vector2 i_B, float i_T) { return i_A + (i_B - i_A) * i_T; }

        public static Vector2 MoveTowards(Vector2 i_Current, Vector2 i_Target, float i_MaxDistanceDelta)
        {
            Vector2 l_Delta = i_Target - i_Current;
            float l_Distance = l_Delta.magnitude;
            if (l_Distance <= i_MaxDistanceDelta || l_Distance == 0f)
            {
                return i_Target;
            }
            return i_Current + l_Delta / l_Distance * i_MaxDistanceDelta;
        }

        public static Vector2 ClampMagnitude(Vector2 i_Vector, float i_MaxLength)
        {
            return i_Vector.sqrMagnitude > i_MaxLength * i_MaxLength ? i_Vector.normalized * i_MaxLength : i_Vector;
        }

        public static Vector2 Scale(Vector2 i_A, Vector2 i_B) { return new Vector2(i_A.x * i_B.x, i_A.y * i_B.y); }
        public static Vector2 Min(Vector2 i_A, Vector2 i_B) { return new Vector2(Mathf.Min(i_A.x, i_B.x), Mathf.Min(i_A.y, i_B.y)); }
        public static Vector2 Max(Vector2 i_A, Vector2 i_B) { return new Vector2(Mathf.Max(i_A.x, i_B.x), Mathf.Max(i_A.y, i_B.y)); }

        public static Vector2 operator +(Vector2 i_A, Vector2 i_B) { return new Vector2(i_A.x + i_B.x, i_A.y + i_B.y); }
        public static Vector2 operator -(Vector2 i_A, Vector2 i_B) { return new Vector2(i_A.x - i_B.x, i_A.y - i_B.y); }
        public static Vector2 operator -(Vector2 i_A) { return new Vector2(-i_A.x, -i_A.y); }
        public static Vector2 operator *(Vector2 i_A, Vector2 i_B) { return new Vector2(i_A.x * i_B.x, i_A.y * i_B.y); }
        public static Vector2 operator /(Vector2 i_A, Vector2 i_B) { return new Vector2(i_A.x / i_B.x, i_A.y / i_B.y); }
        public static Vector2 operator *(Vector2 i_A, float i_D) { return new Vector2(i_A.x * i_D, i_A.y * i_D); }
        public static Vector2 operator *(float i_D, Vector2 i_A) { return new Vector2(i_A.x * i_D, i_A.y * i_D); }
        public static Vector2 operator /(Vector2 i_A, float i_D) { return new Vector2(i_A.x / i_D, i_A.y / i_D); }

        /// <summary>Equal when closer than 1e-5 (as Unity).</summary>
        public static bool operator ==(Vector2 i_A, Vector2 i_B) { return (i_A - i_B).sqrMagnitude < 9.99999944E-11f; }
        public static bool operator !=(Vector2 i_A, Vector2 i_B) { return !(i_A == i_B); }

        public static implicit operator Vector2(Vector3 i_V) { return new Vector2(i_V.x, i_V.y); }
        public static implicit operator Vector3(Vector2 i_V) { return new Vector3(i_V.x, i_V.y, 0f); }

        public bool Equals(Vector2 i_Other) { return x.Equals(i_Other.x) && y.Equals(i_Other.y); }
        public override bool Equals(object i_Other) { return i_Other is Vector2 && Equals((Vector2)i_Other); }
        public override int GetHashCode() { return HashCode.Combine(x, y); }

        public override string ToString() { return ToString("F2"); }

        public string ToString(string i_Format)
        {
            return string.Format("({0}, {1})", x.ToString(i_Format, CultureInfo.InvariantCulture), y.ToString(i_Format, CultureInfo.InvariantCulture));
        }
    }
}
