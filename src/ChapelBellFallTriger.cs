/*
 * A CharacterHealth subclass whose Rigidbody loses all constraints once health reaches zero,
 * letting physics drop the object. Damage and each collision check health. Fall stops further
 * checks after release. SoundPlay runs on every collision.
 */
using UnityEngine;
using UnityEngine.AI;

using Opsive.ThirdPersonController;

public class ChapelBellFallTriger : CharacterHealth
{
    private bool Fall;

    public override void Damage(float amount, Vector3 position, Vector3 force, float radius, GameObject attacker, GameObject hitGameObject)
    {
        base.Damage(amount, position, force, radius, attacker, hitGameObject);
        FallStart();
    }

    void FallStart()
    {
        if (CurrentHealth <= 0)
        {
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            Fall = true;
            
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        SoundPlay();

        // After release, collisions only play the sound.
        if (Fall) return;
        FallStart();
    }
}
