/*
 * Each time this renderer becomes visible to any camera, it calls WarpDanbelKickBoxing on the
 * DeskObjManager singleton.
 */
using UnityEngine;

public class ObjWarpOnRender : MonoBehaviour
{
    private void OnBecameVisible()
    {
        DeskObjManager.Instance.WarpDanbelKickBoxing();
    }
}
