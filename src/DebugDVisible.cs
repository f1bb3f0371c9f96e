/*
 * Deactivates its object whenever SoundManager.Instance.LogON is false; nothing here turns it back
 * on.
 */
using UnityEngine;

public class DebugDVisible : MonoBehaviour
{
    void Update()
    {
        if(!SoundManager.Instance.LogON){
            gameObject.SetActive(false);
        }
    }
}
