// Stand-in for the EasyEditor plug-in's attributes: not the plug-in, plain markers so the scripts compile on .NET.
using System;

namespace EasyEditor
{
    /// <summary>Shows a member as read-only in the inspector (no effect outside the editor).</summary>
    public class ReadOnlyAttribute : Attribute
    {
    }

    /// <summary>Places a member in an inspector group (no effect outside the editor).</summary>
    public class InspectorAttribute : Attribute
    {
        public string group { get; set; }
    }
}
