using UnityEngine;

public class OnUpdateUnVisible : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Hides the object after its first frame, letting the other components run their Start and
        // first Update.
        Debug.Log("SetActive(false) " + name);
        enabled = false;
        gameObject.SetActive(false);
    }
}
