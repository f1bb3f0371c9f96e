/*
 * Follows target each LateUpdate, after objects have moved for the frame. It eases its yaw and
 * height toward the target's, places itself distance units behind the target along that eased yaw,
 * and then looks at the target.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

    public Transform target;
    public float distance = 10.0f;
    public float height = 3.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    void LateUpdate() {
        if (!target)
            return;

        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // Position is rebuilt from the target every frame, so only yaw and height lag behind; the
        // horizontal distance is always exactly distance.
        transform.position = target.position;
        transform.position -= currentRotation * Vector3.forward * distance;

        Vector3 temp = transform.position;
        temp.y = currentHeight;
        transform.position = temp;

        transform.LookAt(target);
    }
}
