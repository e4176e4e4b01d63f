// Stand-in for Unity's UnityEngine.UI.Selectable and Button: not the engine, a plain replacement so the scripts run on .NET.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>The tints of a selectable in its states.</summary>
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }

        /// <summary>Unity's default tints: white, light grey, mid grey, and half-transparent grey when disabled.</summary>
        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = new Color(1f, 1f, 1f, 1f),
                    highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
                    pressedColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 1f),
                    disabledColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 0.5019608f)
                };
            }
        }
    }

    /// <summary>A UI element that can be interacted with.</summary>
    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

        /// <summary>
        /// True when interactable and no CanvasGroup on the object or above it turns interaction off.
        /// </summary>
        public bool IsInteractable()
        {
            if (!interactable)
            {
                return false;
            }
            for (Transform l_Current = transform; l_Current != null; l_Current = l_Current.parent)
            {
                CanvasGroup l_Group = l_Current.GetComponent<CanvasGroup>();
                if (l_Group != null && l_Group.enabled && !l_Group.interactable)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>A button: onClick runs when it is clicked while active, enabled and interactable.</summary>
    public class Button : Selectable
    {
        /// <summary>The event type of onClick.</summary>
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// Stand-in only: what a tap on the button does. Invokes onClick and returns true if the
        /// button is active, enabled and interactable; otherwise does nothing and returns false.
        /// </summary>
        public bool Click()
        {
            if (!isActiveAndEnabled || !IsInteractable())
            {
                return false;
            }
            onClick.Invoke();
            return true;
        }
    }
}
