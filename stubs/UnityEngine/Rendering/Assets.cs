// Stand-in for Unity's asset types (Texture, Texture2D, Sprite, Mesh, Material): not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine
{
    /// <summary>A texture's size. Nothing is drawn.</summary>
    public abstract class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    /// <summary>A 2D texture of the given size (its pixels are not kept).</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int i_Width, int i_Height)
        {
            m_Width = i_Width;
            m_Height = i_Height;
        }
    }

    /// <summary>A part of a texture used as an image.</summary>
    public class Sprite : Object
    {
        /// <summary>A sprite over i_Rect of i_Texture (nothing is kept: nothing is drawn).</summary>
        public static Sprite Create(Texture2D i_Texture, Rect i_Rect, Vector2 i_Pivot)
        {
            return new Sprite();
        }
    }

    /// <summary>A mesh asset (its geometry is not kept).</summary>
    public class Mesh : Object
    {
    }

    /// <summary>A material: its main colour (white when new).</summary>
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;

        /// <summary>Stand-in only: a blank white material (Unity builds one from a shader).</summary>
        public Material()
        {
        }

        /// <summary>A copy of i_Source (name and colour).</summary>
        public Material(Material i_Source)
        {
            name = i_Source.name;
            color = i_Source.color;
        }
    }
}
