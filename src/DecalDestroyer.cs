/*
 * Destroys the object lifeTime seconds after Start, 5 seconds by default.
 */
using UnityEngine;
using System.Collections;
 
public class DecalDestroyer : MonoBehaviour
{
    public float lifeTime = 5f;
 
    IEnumerator Start()
    {
        yield return new WaitForSeconds( lifeTime );
        Destroy( gameObject );
    }
}
