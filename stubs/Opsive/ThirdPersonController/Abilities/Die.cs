// Stand-in for the Opsive Third Person Controller kit's Die ability: starts when the character's health reaches zero and plays the death sound.
using UnityEngine;

namespace Opsive.ThirdPersonController.Abilities
{
    public class Die : Ability
    {
        [Tooltip("Played when the character dies")]
        public AudioClip m_DieSound;
        [SerializeField] protected string m_DieStateName = "Die.Die";

        protected override void Awake()
        {
            base.Awake();
            EventHandler.RegisterEvent(gameObject, "OnDeath", OnDeath);
            EventHandler.RegisterEvent(gameObject, "OnRespawn", OnRespawn);
        }

        protected virtual void OnDestroy()
        {
            EventHandler.UnregisterEvent(gameObject, "OnDeath", OnDeath);
            EventHandler.UnregisterEvent(gameObject, "OnRespawn", OnRespawn);
        }

        private void OnDeath()
        {
            if (!enabled || IsActive)
            {
                return;
            }
            if (m_Controller != null)
            {
                m_Controller.TryStopAllAbilities();
                m_Controller.StopMovement();
            }
            StartAbility();
        }

        private void OnRespawn()
        {
            StopAbility();
        }

        protected override void AbilityStarted()
        {
            if (m_DieSound != null)
            {
                var source = GetComponent<AudioSource>();
                if (source != null)
                {
                    source.clip = m_DieSound;
                    source.Play();
                }
            }
            base.AbilityStarted();
        }

        // A dead character stays down until it respawns.
        public override bool CanStopAbility()
        {
            var health = GetComponent<Health>();
            return health == null || health.IsAlive();
        }

        public override bool Move()
        {
            return false;
        }

        public override string GetDestinationState(int layer)
        {
            return m_AnimatorMonitor != null && layer == m_AnimatorMonitor.BaseLayerIndex ? m_DieStateName : string.Empty;
        }
    }
}
