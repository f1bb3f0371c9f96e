// Stand-in for the Opsive Third Person Controller kit's Utility helpers: camera lookup and layer-mask test.
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public static class Utility
    {
        // The camera whose CameraController follows the character, else the main camera.
        public static Camera FindCamera(GameObject character)
        {
            if (character != null)
            {
                foreach (var controller in Object.FindObjectsOfType<CameraController>())
                {
                    if (controller.Character == character)
                    {
                        var camera = controller.GetComponent<Camera>();
                        if (camera != null)
                        {
                            return camera;
                        }
                    }
                }
            }
            return Camera.main;
        }

        public static bool InLayerMask(int layer, int mask)
        {
            return layer >= 0 && layer < 32 && (mask & (1 << layer)) != 0;
        }
    }
}
