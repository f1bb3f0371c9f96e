/*
 * Turns its own GameObject off on Awake, so the object starts hidden until something else turns it
 * on.
 */
using UnityEngine;

public class OnAwakeUnVisible : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(false);
    }
}
