// Stand-in for UnityEngine's Camera (nothing is drawn): keeps its settings.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float farClipPlane { get; set; } = 1000f;

        private static List<Camera> Enabled()
        {
            List<Camera> list = new List<Camera>();
            foreach (Camera c in Object.FindObjectsOfType<Camera>())
                if (c != null && c.isActiveAndEnabled) list.Add(c);
            return list;
        }

        public static Camera main
        {
            get
            {
                foreach (Camera c in Enabled())
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }
}
