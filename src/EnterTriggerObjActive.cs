/*
 * On player entry sets obj active to In_Active and on exit to the opposite; In and Exit turn off
 * each side, so the defaults show obj only while the player is inside.
 */
using UnityEngine;

public class EnterTriggerObjActive : MonoBehaviour
{
    public GameObject obj;
    public bool In = true;
    public bool Exit = true;
    public bool In_Active = true;

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" && In)
        {
            obj.SetActive(In_Active);
        }

    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player" && Exit)
        {
            obj.SetActive(!In_Active);
        }
    }

}
