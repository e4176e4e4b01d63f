// Stand-in for Unity's UnityEngine.Random: not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine
{
    /// <summary>Game random numbers; one shared generator, seedable with InitState.</summary>
    public static class Random
    {
        private static System.Random s_Generator = new System.Random();

        /// <summary>Restarts the sequence from i_Seed: the same seed gives the same numbers.</summary>
        public static void InitState(int i_Seed)
        {
            s_Generator = new System.Random(i_Seed);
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
    }
}
