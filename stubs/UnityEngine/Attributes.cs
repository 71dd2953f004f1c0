// Stand-in for the Unity engine (no renderer): the inspector attributes the scripts use.
using System;

namespace UnityEngine
{
    // Inspector help text; no effect here.
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip) => this.tooltip = tooltip;
    }

    // Hides a field in the inspector; it is still serialized.
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    // Makes a non-public field serialized: AddComponent fills it and Instantiate copies it.
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
