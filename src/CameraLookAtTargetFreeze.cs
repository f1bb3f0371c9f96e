/*
 * Each physics step turns the main camera toward target and eases it toward target plus
 * Zoom_offset, covering a speed × deltaTime share of the remaining gap.
 */
using UnityEngine;

public class CameraLookAtTargetFreeze : MonoBehaviour {

	public Transform target;
    public Vector3 Zoom_offset;
    public float speed = 0.5f;
    public bool ZoomTarget = true;

    private void Start() {
    }

    void FixedUpdate () {
        //距離
        Camera.main.transform.LookAt(target);
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, target.position + Zoom_offset, speed * Time.deltaTime);
    }
}
