// Stand-in for Unity's UnityEngine.Mathf: not the engine, a plain replacement so the scripts run on .NET.
using System;

namespace UnityEngine
{
    /// <summary>Float math helpers with Unity's names and results.</summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float i_F) { return Math.Abs(i_F); }
        public static float Max(float i_A, float i_B) { return i_A > i_B ? i_A : i_B; }
        public static int Max(int i_A, int i_B) { return i_A > i_B ? i_A : i_B; }

        public static float Clamp(float i_Value, float i_Min, float i_Max)
        {
            return i_Value < i_Min ? i_Min : (i_Value > i_Max ? i_Max : i_Value);
        }

        public static int Clamp(int i_Value, int i_Min, int i_Max)
        {
            return i_Value < i_Min ? i_Min : (i_Value > i_Max ? i_Max : i_Value);
        }

        public static float Clamp01(float i_Value) { return Clamp(i_Value, 0f, 1f); }

        public static float Lerp(float i_A, float i_B, float i_T) { return i_A + (i_B - i_A) * Clamp01(i_T); }

        /// <summary>Where i_Value lies between i_A and i_B, clamped to 0..1 (0 when i_A == i_B).</summary>
        public static float InverseLerp(float i_A, float i_B, float i_Value)
        {
            return i_A != i_B ? Clamp01((i_Value - i_A) / (i_B - i_A)) : 0f;
        }

        /// <summary>1 for zero or positive, -1 for negative (as Unity).</summary>
        public static float Sign(float i_F) { return i_F >= 0f ? 1f : -1f; }

        public static float Floor(float i_F) { return (float)Math.Floor(i_F); }

        /// <summary>Loops i_T so it is never below 0 nor reaches i_Length.</summary>
        public static float Repeat(float i_T, float i_Length)
        {
            return Clamp(i_T - Floor(i_T / i_Length) * i_Length, 0f, i_Length);
        }

        /// <summary>Goes 0 → i_Length → 0 as i_T grows.</summary>
        public static float PingPong(float i_T, float i_Length)
        {
            i_T = Repeat(i_T, i_Length * 2f);
            return i_Length - Abs(i_T - i_Length);
        }
    }
}
