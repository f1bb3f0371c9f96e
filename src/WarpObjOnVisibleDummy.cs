/*
 * Moves WarpObj to this object's position once no camera renders this object any longer.
 */
using UnityEngine;

public class WarpObjOnVisibleDummy : MonoBehaviour
{
    [SerializeField]
    GameObject WarpObj;
    private void OnBecameInvisible()
    {
        WarpObj.transform.position = transform.position;
    }
}
