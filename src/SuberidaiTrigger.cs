/*
 * Puts a character into a slide: when a solid collider tagged Player, Character 1 or Enemy enters,
 * its character controller is placed at StartTrm and pushed forward with no friction.
 */
using UnityEngine;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;

public class SuberidaiTrigger : MonoBehaviour
{
    [SerializeField] Transform StartTrm;
    private void OnTriggerEnter(Collider other)
    {
        // Trigger colliders are ignored, so only a character's solid body starts the slide.
        if (other.isTrigger) return;
        if (other.CompareTag("Player") || other.CompareTag("Character 1") || other.CompareTag("Enemy"))
        {
            var ch = other.GetComponent<RigidbodyCharacterController>();
            var rigid = other.GetComponent<Rigidbody>();
            // Tagged objects without a RigidbodyCharacterController are left alone.
            if (ch != null)
            {
                if (other.CompareTag("Player"))
                {
                    // Only the player has its Fly ability stopped first.
                    Fly fly = other.GetComponent<Fly>();
                    ch.TryStopAbility(fly);
                }
                // The slide animation starts before the character is moved to the start point and
                // turned the way the start point faces.
                ch.TryStartGenericAnime("action_suberidai", "action_suberidai");
                ch.SetPosition(StartTrm.position);
                ch.SetRotation(StartTrm.rotation);
                other.GetComponent<AnimatorMonitor>().SetForwardInputValue(1);
                ch.SetPhysicMaterialFrictionless();
            }
        }
    }
}
