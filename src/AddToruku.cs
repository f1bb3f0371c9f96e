/*
 * Spins this object's Rigidbody about its own forward axis by the torque a caller passes.
 */
using UnityEngine;

public class AddToruku : MonoBehaviour
{
    private Rigidbody mrigidbody;
    public float amount = 50f;
    private void Awake()
    {
        mrigidbody = GetComponent<Rigidbody>();
    }
    public void AddTorque(float torque)
    {
        mrigidbody.AddTorque(transform.forward*torque);
    }
}
