// Stand-in for Unity's UnityEngine.UI.Selectable and Button: not the engine, a plain replacement so the scripts run on .NET.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>The tint of a selectable when disabled.</summary>
    public struct ColorBlock
    {
        public Color disabledColor { get; set; }

        /// <summary>Unity's default tint: half-transparent grey when disabled.</summary>
        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    disabledColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 0.5019608f)
                };
            }
        }
    }

    /// <summary>A UI element that can be interacted with.</summary>
    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; } = ColorBlock.defaultColorBlock;
    }

    /// <summary>A button: onClick runs when it is clicked while active, enabled and interactable.</summary>
    public class Button : Selectable
    {
        /// <summary>The event type of onClick.</summary>
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }
}
