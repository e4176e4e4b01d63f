// Stand-in for Unity's UnityEngine.Random: not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine
{
    /// <summary>Game random numbers; one shared generator, seedable with InitState.</summary>
    public static class Random
    {
        private const int k_ValueSteps = 1 << 24;

        private static System.Random s_Generator = new System.Random();

        /// <summary>Restarts the sequence from i_Seed: the same seed gives the same numbers.</summary>
        public static void InitState(int i_Seed)
        {
            s_Generator = new System.Random(i_Seed);
        }

        /// <summary>A float in 0..1, both ends included.</summary>
        public static float value { get { return s_Generator.Next(k_ValueSteps + 1) / (float)k_ValueSteps; } }

        /// <summary>A float between i_Min and i_Max, both included.</summary>
        public static float Range(float i_Min, float i_Max)
        {
            return i_Min + (i_Max - i_Min) * value;
        }

        /// <summary>An int from i_Min (included) to i_Max (excluded); i_Min when they are equal.</summary>
        public static int Range(int i_Min, int i_Max)
        {
            if (i_Min == i_Max)
            {
                return i_Min;
            }
            return i_Min < i_Max ? i_Min + (int)(s_Generator.NextInt64((long)i_Max - i_Min)) : i_Min - (int)(s_Generator.NextInt64((long)i_Min - i_Max));
        }

        /// <summary>A point inside the sphere of radius 1.</summary>
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 l_Point;
                do
                {
                    l_Point = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (l_Point.sqrMagnitude > 1f);
                return l_Point;
            }
        }

        /// <summary>A point inside the circle of radius 1.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                Vector2 l_Point;
                do
                {
                    l_Point = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                }
                while (l_Point.sqrMagnitude > 1f);
                return l_Point;
            }
        }

        /// <summary>A point on the sphere of radius 1.</summary>
        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 l_Point;
                do
                {
                    l_Point = insideUnitSphere;
                }
                while (l_Point.sqrMagnitude < 1e-6f);
                return l_Point.normalized;
            }
        }
    }
}
