using UnityEngine;

/// <summary>
/// Shop door trigger. Enter is true while the player walks through it; the shop member's ChatEvent
/// reads it, resets its greeting and order state, and clears it.
/// </summary>
public class ShopEnterTrigger : MonoBehaviour
{
    public bool Enter;

    void OnTriggerEnter(Collider other)
    {
        if (!other.isTrigger && other.CompareTag("Player"))
        {
            Enter = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!other.isTrigger && other.CompareTag("Player"))
        {
            Enter = false;
        }
    }
}
