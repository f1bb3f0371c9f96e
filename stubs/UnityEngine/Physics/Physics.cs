// Stand-in for UnityEngine's Physics: no physics world here, so every query finds nothing; ignore settings are recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Records ignored layer pairs in either order; the overlap query always returns 0 and fills
    /// nothing, unlike Unity, which counts overlapping colliders.
    /// </summary>
    public static class Physics
    {
        public const int AllLayers = -1;

        private static readonly HashSet<long> s_IgnoredLayers = new HashSet<long>();

        private static long LayerKey(int a, int b) { return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a; }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) s_IgnoredLayers.Add(LayerKey(layer1, layer2));
            else s_IgnoredLayers.Remove(LayerKey(layer1, layer2));
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) { return 0; }
    }
}
