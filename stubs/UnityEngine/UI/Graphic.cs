// Stand-in for Unity's UnityEngine.UI graphics (Graphic, Text, Image, Outline): not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine.UI
{
    /// <summary>A UI element with a colour. Holds state only: nothing is drawn. As in Unity, adding
    /// one turns the object's Transform into a RectTransform.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : Behaviour
    {
        private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>The object's RectTransform.</summary>
        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    /// <summary>A UI text: its string and colour.</summary>
    public class Text : Graphic
    {
        private string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }

    /// <summary>A UI image: its sprite and fill amount (0..1).</summary>
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public float fillAmount { get; set; }
    }

    /// <summary>An outline effect around a graphic: its colour.</summary>
    public class Outline : Behaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }
}

namespace UnityEngine
{
    /// <summary>Fades and locks a UI branch: alpha, interactable, blocksRaycasts.</summary>
    public class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }
    }
}
