using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Detaches a pooled effect from its parent and hides it, 10 s after enabling or 0.1 s after
/// disabling.
/// </summary>
public class ParticleRemoverOnActiveFalse : MonoBehaviour
{

    bool CanHide;


    void OnEnable()
    {
        // Allows one hide per activation; the later of the two scheduled calls then does nothing.
        CanHide = true;
        // A hide still pending from the last activation or disable is dropped, so only this
        // activation's own ten seconds count.
        CancelInvoke("HideInvoke");
        Invoke("HideInvoke", 10f);

    }


    void OnDisable()
    {
        Invoke("HideInvoke", 0.1f);
    }
    void HideInvoke()
    {
        if (CanHide)
        {
            CanHide = false;
            //いなくなったら場所だけ残す
            if (transform.parent == null)
            {
                return;
            }
            // Detaching first keeps the effect from being destroyed or moved along with the
            // character.
            transform.parent = null;
            gameObject.SetActive(false);
        }
    }
    private void OnDestroy()
    {
        // Stops any pending HideInvoke once the component is removed, for example by
        // ParticleManager.
        this.CancelInvoke();

    }
}
