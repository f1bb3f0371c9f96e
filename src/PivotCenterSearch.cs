/*
 * Stores the world-space center of the attached Renderer's bounds, read once at Start.
 */
using UnityEngine;

public class PivotCenterSearch : MonoBehaviour
{
    public Vector3 pos;
    void Start()
    {
        pos = this.GetComponent<Renderer>().bounds.center;
    }

}
