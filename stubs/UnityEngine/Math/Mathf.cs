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
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        /// <summary>Smallest positive float, as in Unity.</summary>
        public static readonly float Epsilon = float.Epsilon;

        public static float Abs(float i_F) { return Math.Abs(i_F); }
        public static int Abs(int i_Value) { return Math.Abs(i_Value); }

        public static float Min(float i_A, float i_B) { return i_A < i_B ? i_A : i_B; }
        public static int Min(int i_A, int i_B) { return i_A < i_B ? i_A : i_B; }
        public static float Max(float i_A, float i_B) { return i_A > i_B ? i_A : i_B; }
        public static int Max(int i_A, int i_B) { return i_A > i_B ? i_A : i_B; }

        public static float Min(params float[] i_Values)
        {
            if (i_Values.Length == 0) { return 0; }
            float l_Result = i_Values[0];
            for (int i = 1; i < i_Values.Length; i++) { l_Result = Min(l_Result, i_Values[i]); }
            return l_Result;
        }

        public static float Max(params float[] i_Values)
        {
            if (i_Values.Length == 0) { return 0; }
            float l_Result = i_Values[0];
            for (int i = 1; i < i_Values.Length; i++) { l_Result = Max(l_Result, i_Values[i]); }
            return l_Result;
        }

        public static int Min(params int[] i_Values)
        {
            if (i_Values.Length == 0) { return 0; }
            int l_Result = i_Values[0];
            for (int i = 1; i < i_Values.Length; i++) { l_Result = Min(l_Result, i_Values[i]); }
            return l_Result;
        }

        public static int Max(params int[] i_Values)
        {
            if (i_Values.Length == 0) { return 0; }
            int l_Result = i_Values[0];
            for (int i = 1; i < i_Values.Length; i++) { l_Result = Max(l_Result, i_Values[i]); }
            return l_Result;
        }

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
        public static float LerpUnclamped(float i_A, float i_B, float i_T) { return i_A + (i_B - i_A) * i_T; }

        /// <summary>Lerp between angles in degrees along the shortest way.</summary>
        public static float LerpAngle(float i_A, float i_B, float i_T)
        {
            return i_A + DeltaAngle(i_A, i_B) * Clamp01(i_T);
        }

        /// <summary>Where i_Value lies between i_A and i_B, clamped to 0..1 (0 when i_A == i_B).</summary>
        public static float InverseLerp(float i_A, float i_B, float i_Value)
        {
            return i_A != i_B ? Clamp01((i_Value - i_A) / (i_B - i_A)) : 0f;
        }

        public static float Sin(float i_F) { return (float)Math.Sin(i_F); }
        public static float Cos(float i_F) { return (float)Math.Cos(i_F); }
        public static float Tan(float i_F) { return (float)Math.Tan(i_F); }
        public static float Asin(float i_F) { return (float)Math.Asin(i_F); }
        public static float Acos(float i_F) { return (float)Math.Acos(i_F); }
        public static float Atan(float i_F) { return (float)Math.Atan(i_F); }
        public static float Atan2(float i_Y, float i_X) { return (float)Math.Atan2(i_Y, i_X); }
        public static float Sqrt(float i_F) { return (float)Math.Sqrt(i_F); }
        public static float Pow(float i_F, float i_P) { return (float)Math.Pow(i_F, i_P); }
        public static float Exp(float i_Power) { return (float)Math.Exp(i_Power); }
        public static float Log(float i_F) { return (float)Math.Log(i_F); }
        public static float Log(float i_F, float i_P) { return (float)Math.Log(i_F, i_P); }
        public static float Log10(float i_F) { return (float)Math.Log10(i_F); }

        /// <summary>1 for zero or positive, -1 for negative (as Unity).</summary>
        public static float Sign(float i_F) { return i_F >= 0f ? 1f : -1f; }

        /// <summary>Rounds half to even, as Unity does.</summary>
        public static float Round(float i_F) { return (float)Math.Round(i_F); }
        public static int RoundToInt(float i_F) { return (int)Math.Round(i_F); }
        public static float Floor(float i_F) { return (float)Math.Floor(i_F); }
        public static int FloorToInt(float i_F) { return (int)Math.Floor(i_F); }
        public static float Ceil(float i_F) { return (float)Math.Ceiling(i_F); }
        public static int CeilToInt(float i_F) { return (int)Math.Ceiling(i_F); }

        /// <summary>True when the two floats differ by less than a tiny relative amount.</summary>
        public static bool Approximately(float i_A, float i_B)
        {
            return Abs(i_B - i_A) < Max(1e-6f * Max(Abs(i_A), Abs(i_B)), Epsilon * 8f);
        }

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

        public static float MoveTowards(float i_Current, float i_Target, float i_MaxDelta)
        {
            if (Abs(i_Target - i_Current) <= i_MaxDelta)
            {
                return i_Target;
            }
            return i_Current + Sign(i_Target - i_Current) * i_MaxDelta;
        }

        /// <summary>Hermite interpolation between i_From and i_To.</summary>
        public static float SmoothStep(float i_From, float i_To, float i_T)
        {
            i_T = Clamp01(i_T);
            i_T = -2f * i_T * i_T * i_T + 3f * i_T * i_T;
            return i_To * i_T + i_From * (1f - i_T);
        }

        /// <summary>Shortest difference between two angles in degrees (-180..180).</summary>
        public static float DeltaAngle(float i_Current, float i_Target)
        {
            float l_Delta = Repeat(i_Target - i_Current, 360f);
            if (l_Delta > 180f)
            {
                l_Delta -= 360f;
            }
            return l_Delta;
        }
    }
}
