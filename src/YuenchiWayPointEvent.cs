using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Amusement-park ride waypoint: when a rider (or the ride car) reaches it, the scene's event runs
/// once per arrival.
/// </summary>
public class YuenchiWayPointEvent : MonoBehaviour
{
    [SerializeField] private UnityEvent OnArrive = new UnityEvent();
    [SerializeField] private string RiderTag = "Player";

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(RiderTag))
        {
            OnArrive.Invoke();
        }
    }
}
