// Stand-in for UnityEngine's Projector, LineRenderer and OcclusionPortal (nothing is drawn): they keep what is set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Projector : Behaviour
    {
    }

    public class LineRenderer : Renderer
    {
    }

    public class OcclusionPortal : Component
    {
        public bool open { get; set; } = true;
    }
}
