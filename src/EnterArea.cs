/*
 * Tells SystemManager to show the area named AreaName with index num while a MainCamera-tagged
 * collider is inside, and to hide it when that collider leaves.
 */
using UnityEngine;

//エリアに入ったらそのエリアの部屋を表示

public class EnterArea : MonoBehaviour
{
    public int num;
    public string AreaName;

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "MainCamera")
        {
            SystemManager.Instance.VisibleArea(AreaName, num, true);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "MainCamera")
        {
            SystemManager.Instance.VisibleArea(AreaName, num, false);
        }
    }
}
