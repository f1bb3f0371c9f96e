/*
 * While a Player-tagged body is touching this collider, it is parented to this object so it moves
 * along with it. On exit, the body returns to the parent stored in its CharacterStatus.
 */
using UnityEngine;

public class OnCollisionParent : MonoBehaviour
{
    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            col.gameObject.transform.SetParent(transform);
        }
    }
    private void OnCollisionExit(Collision col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            // The leaving object must have a CharacterStatus component.
            col.gameObject.transform.SetParent(col.gameObject.GetComponent<CharacterStatus>().DefaultParent);
        }
    }
}
