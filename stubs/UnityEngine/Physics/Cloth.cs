// Stand-in for UnityEngine's Cloth (no cloth simulation here): keeps its switches and settings.
namespace UnityEngine
{
    public class Cloth : Component
    {
        public bool enabled { get; set; } = true;
    }
}
