/*
 * Sets this object's Canvas sortingOrder to sortnum (default 2) once, in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CanvasSortNum : MonoBehaviour
{
    [SerializeField] private int sortnum = 2;
    // Use this for initialization
    void Start()
    {
        GetComponent<Canvas>().sortingOrder = sortnum;
    }
}
