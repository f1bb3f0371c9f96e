using UnityEngine;

/// <summary>
/// Marks an amusement-park waypoint that YuenchiManager keeps a reference to; nothing reads it yet.
/// </summary>
public class YuenchiWayPointEvent : MonoBehaviour
{
}
