// Stand-in for the AI traffic asset's USR_AICar (asset not available here): keeps the speed it drives at.
using UnityEngine;

public class USR_AICar : MonoBehaviour
{
    public float currentSpeed;

    public void ResetSpeed()
    {
        currentSpeed = 0f;
    }
}
