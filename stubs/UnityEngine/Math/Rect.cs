// Stand-in for Unity's UnityEngine.Rect: not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine
{
    /// <summary>A 2D rectangle from its corner (x, y) and size (not kept: nothing is drawn).</summary>
    public struct Rect
    {
        public Rect(float i_X, float i_Y, float i_Width, float i_Height)
        {
        }
    }
}
