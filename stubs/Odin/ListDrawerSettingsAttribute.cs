// Stand-in for Odin Inspector's Sirenix.OdinInspector attributes (asset not available here): editor-only drawing hints, kept as set.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class ListDrawerSettingsAttribute : Attribute
    {
        public bool ShowIndexLabels;
    }
}
