// Stand-in for Unity's inspector and component attributes (UnityEngine.HeaderAttribute etc.): not the engine,
// a plain replacement so the scripts run on .NET. Only RequireComponent is read (by AddComponent).
using System;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string i_Header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string i_Tooltip) { }
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>Inspector menu item that calls the method.</summary>
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string i_ItemName) { }
    }

    /// <summary>Editor menu entry that creates a ScriptableObject asset.</summary>
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    /// <summary>Components that AddComponent would add together with this one.</summary>
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type i_RequiredComponent) { m_Type0 = i_RequiredComponent; }
    }
}
