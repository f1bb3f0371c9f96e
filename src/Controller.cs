/*
 * Drives a Rigidbody from the Vertical and Horizontal input axes, pushing it along its local
 * forward axis and turning the front wheels to steer.
 */
using UnityEngine;

// for Rigidbody
[RequireComponent(typeof(Rigidbody))]
public class Controller : MonoBehaviour
{
    private Rigidbody rb;
    public Transform FL;
    public Transform FR;
    public Transform BL;
    public Transform BR;
    public float torque = 100f;
    public float maxAngle = 30f;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();

        // その場で向きを変えることを防ぐために重心を下げる
        rb.centerOfMass = new Vector3(0, -0.5f, 0);
    }

    // It's called for setting of physical parameters
    private void FixedUpdate()
    {
        // アクセルとブレーキ
        float v = Input.GetAxis("Vertical");
        // ハンドルを切る角度
        float h = Input.GetAxis("Horizontal");

        // for power
        Vector3 force = Vector3.forward * torque * v;
        // A v of 0.5 with torque 100 gives a force of 50 along local forward; a negative v pushes
        // backward.
        rb.AddRelativeForce(force);

        // タイヤの角度を変える
        if (FL && FR)
        {
            // An h of -1 with maxAngle 30 turns both front wheels to -30 degrees about local up.
            FR.localRotation = Quaternion.AngleAxis(h * maxAngle, Vector3.up);
            FL.localRotation = Quaternion.AngleAxis(h * maxAngle, Vector3.up);
        }

    }

}
