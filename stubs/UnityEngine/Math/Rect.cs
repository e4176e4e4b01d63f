// Stand-in for Unity's UnityEngine.Rect: not the engine, a plain replacement so the scripts run on .NET.
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A 2D rectangle from its corner (x, y) and size.</summary>
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float i_X, float i_Y, float i_Width, float i_Height)
        {
            x = i_X;
            y = i_Y;
            width = i_Width;
            height = i_Height;
        }

        public Rect(Vector2 i_Position, Vector2 i_Size) : this(i_Position.x, i_Position.y, i_Size.x, i_Size.y)
        {
        }

        public static Rect zero { get { return new Rect(0f, 0f, 0f, 0f); } }

        public Vector2 position { get { return new Vector2(x, y); } set { x = value.x; y = value.y; } }
        public Vector2 size { get { return new Vector2(width, height); } set { width = value.x; height = value.y; } }
        public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }
        public Vector2 min { get { return new Vector2(xMin, yMin); } }
        public Vector2 max { get { return new Vector2(xMax, yMax); } }
        public float xMin { get { return Mathf.Min(x, x + width); } }
        public float yMin { get { return Mathf.Min(y, y + height); } }
        public float xMax { get { return Mathf.Max(x, x + width); } }
        public float yMax { get { return Mathf.Max(y, y + height); } }

        /// <summary>True when the point lies inside (max edges excluded).</summary>
        public bool Contains(Vector2 i_Point)
        {
            return i_Point.x >= xMin && i_Point.x < xMax && i_Point.y >= yMin && i_Point.y < yMax;
        }

        public bool Contains(Vector3 i_Point) { return Contains((Vector2)i_Point); }

        public bool Overlaps(Rect i_Other)
        {
            return i_Other.xMax > xMin && i_Other.xMin < xMax && i_Other.yMax > yMin && i_Other.yMin < yMax;
        }

        public override string ToString()
        {
            CultureInfo l_Culture = CultureInfo.InvariantCulture;
            return string.Format("(x:{0}, y:{1}, width:{2}, height:{3})", x.ToString("F2", l_Culture), y.ToString("F2", l_Culture), width.ToString("F2", l_Culture), height.ToString("F2", l_Culture));
        }
    }
}
