/*
 * Keeps the first instance alive across scene loads; any later instance destroys its own
 * GameObject in Awake.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{

    static DontDestroy singleton;

    void Awake()
    {

        if (singleton != null)
        {
            Destroy(this.gameObject);
            return;
        }

        singleton = this;
        DontDestroyOnLoad(this);
    }
}
