/*
 * Orbits this object around its parent's position using the ControlFreak2 mouse axes: yaw about
 * world up, then pitch about its own right axis, optionally clearing roll.
 */
using UnityEngine;
using Opsive.ThirdPersonController;


public class CameraRotate : MonoBehaviour {

    private Vector3 targetPos;
    public GameObject targetObj;
    public bool Zrotate = true;

    void Start () {
    }

    void FixedUpdate () {

        targetPos = transform.parent.transform.position;
        float rotX = ControlFreak2.CF2Input.GetAxis("Mouse X");
        float rotY = ControlFreak2.CF2Input.GetAxis("Mouse Y");
        if (rotX != 0 || rotY != 0) {
            // Each axis value is scaled by deltaTime × 50, so a steady axis of 1 turns 50 degrees
            // per second around the parent.
            transform.RotateAround(targetPos, Vector3.up, rotX * Time.deltaTime * 50);
            transform.RotateAround(targetPos, transform.right, -rotY * Time.deltaTime * 50);
            if (!Zrotate) {
                // With Zrotate off, local rotation is rebuilt with z set to 0, which removes the
                // roll the pitch turn can leave behind.
                transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
            }
        }
    }
}
