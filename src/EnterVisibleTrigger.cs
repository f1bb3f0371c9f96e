/*
 * Hides Obj at Start unless OnStartVisible is set, then shows it while the player is inside and
 * hides it on exit; UnVisible swaps both, hiding Obj while the player is inside.
 */
using UnityEngine;

public class EnterVisibleTrigger : MonoBehaviour
{
    public GameObject Obj;
    public bool OnStartVisible;
    public bool UnVisible;

    void Start()
    {
        if (!OnStartVisible)
        {
            Obj.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            Obj.SetActive(!UnVisible);
        }

    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            Obj.SetActive(UnVisible);
        }
    }

}
