/*
 * Stores a maximum speed for a zone and hides the zone's renderer at Start, so the zone is
 * invisible during play.
 */
using UnityEngine;

public class LimitedSpeedZone : MonoBehaviour
{
    public float maxSpeed = 100;

    // Use this for initialization
    void Start()
    {
        if (transform.GetComponent<Renderer>())
        {
            transform.GetComponent<Renderer>().enabled = false;
        }
    }
}
