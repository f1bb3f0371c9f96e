using UnityEngine;

/// <summary>
/// Turns this object around its local axis at speed degrees per second (the ride switch changes
/// speed).
/// </summary>
public class AnimeRotate : MonoBehaviour
{
    public float speed = 10f;
    [SerializeField] private Vector3 axis = Vector3.up;

    void Update()
    {
        transform.Rotate(axis * speed * Time.deltaTime, Space.Self);
    }
}
