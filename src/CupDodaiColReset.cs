/*
 * Every collision here calls CupDodaiColls.Reset, which clears the colliding character's stage
 * counts and parenting.
 */
using UnityEngine;

public class CupDodaiColReset : MonoBehaviour
{
    void OnCollisionEnter(Collision col){
        CupDodaiColls.Reset(col);
    }
}
