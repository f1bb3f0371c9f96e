using UnityEngine;
using Opsive.ThirdPersonController;

/// <summary>
/// Turns a world-space canvas toward the main camera each frame.
/// </summary>
public class CanvasObjRotate : MonoBehaviour
{
    private RectTransform myRectTfm;

    // Use this for initialization
    void Start()
    {
        myRectTfm = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Skipped while no camera is tagged MainCamera.
        if (Camera.main != null)    myRectTfm.LookAt(Camera.main.transform);
    }
}
