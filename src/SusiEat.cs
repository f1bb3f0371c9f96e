/*
 * Lets the sitting character eat a sushi piece: it is ready while the piece exists, is active and
 * the character sits, and Interact hides it.
 */
using UnityEngine;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;

public class SusiEat : MonoBehaviour, IInteractableTarget
{
    public GameObject Susi;
    public GameObject Hasi;
    public Transform HandR;
    public Transform HasiPosition;

    void Awake()
    {
    }

    public void Interact()
    {
        Susi.SetActive(false);
        if (HandR != null)
        {
            
        }
    }
    public bool IsInteractionReady()
    {
        return Susi != null && Susi.activeSelf && SystemManager.Instance.isCharacterSitting;
    }
}
