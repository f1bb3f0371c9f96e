/*
 * Destroys its own GameObject dtime seconds (default 300) after Start, unless the component is
 * disabled by then.
 */
using UnityEngine;

public class DestroyTimer : MonoBehaviour
{
    [SerializeField]
    float dtime = 300f;

    void Start()
    {
        Invoke("DestroyInvoke", dtime);  //dtime秒後にDestroyInvoke
    }

    void DestroyInvoke()
    {
        if (enabled)
        {
            Destroy(this.gameObject);
        }
    }

}
