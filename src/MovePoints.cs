/*
 * Holds three arrays of transforms and a multiline text field set in the inspector; it has no
 * behaviour.
 */
using UnityEngine;

public class MovePoints : MonoBehaviour
{
    [Multiline]
    public string Setumei;
    public Transform[] MovePointCnct0;
    public Transform[] MovePoint;
    public Transform[] MovePointCnct1;
}
