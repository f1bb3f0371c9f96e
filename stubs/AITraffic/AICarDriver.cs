// Stand-in for the AI traffic asset's AICarDriver (asset not available here): reports the car's speed from its Rigidbody.
using UnityEngine;

public class AICarDriver : MonoBehaviour
{
    public float GetCurrentSpeed()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        return rb != null ? rb.velocity.magnitude : 0f;
    }
}
