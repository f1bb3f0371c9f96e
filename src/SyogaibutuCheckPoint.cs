/*
 * Reports a reached checkpoint, then deactivates itself so it counts once.
 */
using UnityEngine;

public class SyogaibutuCheckPoint : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        SyogaibutuManager.Instance.CheckAdd();
        gameObject.SetActive(false);
    }
}
