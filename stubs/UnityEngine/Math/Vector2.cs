// Stand-in for Unity's UnityEngine.Vector2: not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine
{
    /// <summary>A 2D vector or point with Unity's operations.</summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float i_X, float i_Y)
        {
            x = i_X;
            y = i_Y;
        }

        public void Set(float i_X, float i_Y)
        {
            x = i_X;
            y = i_Y;
        }
    }
}
