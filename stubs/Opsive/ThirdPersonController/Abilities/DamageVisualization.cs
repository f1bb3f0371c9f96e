// Stand-in for the Opsive Third Person Controller kit's DamageVisualization ability: a short hit reaction after damage, plus the game's DamageType.
using UnityEngine;

namespace Opsive.ThirdPersonController.Abilities
{
    public class DamageVisualization : Ability
    {
        public enum DamageType { None, Fire, Bullet, Melee, Explosion }

        [SerializeField] protected float m_MinDamageAmount = 1f;
        [SerializeField] protected float m_RecoveryTime = 0.5f;
        [SerializeField] protected string m_DamageStateName = "Damage Visualization.Damage";

        protected override void Awake()
        {
            base.Awake();
            EventHandler.RegisterEvent<float, Vector3, Vector3, GameObject>(gameObject, "OnHealthDamageDetails", OnDamage);
        }

        protected virtual void OnDestroy()
        {
            EventHandler.UnregisterEvent<float, Vector3, Vector3, GameObject>(gameObject, "OnHealthDamageDetails", OnDamage);
        }

        private void OnDamage(float amount, Vector3 position, Vector3 force, GameObject attacker)
        {
            if (!enabled || amount < m_MinDamageAmount)
            {
                return;
            }
            var health = GetComponent<Health>();
            if (health != null && !health.IsAlive())
            {
                return;
            }
            if (IsActive)
            {
                CancelInvoke(nameof(Recover));
                Invoke(nameof(Recover), m_RecoveryTime);
            }
            else if (m_Controller != null)
            {
                m_Controller.TryStartAbility(this);
            }
            else
            {
                StartAbility();
            }
        }

        protected override void AbilityStarted()
        {
            base.AbilityStarted();
            Invoke(nameof(Recover), m_RecoveryTime);
        }

        protected override void AbilityStopped()
        {
            CancelInvoke(nameof(Recover));
            base.AbilityStopped();
        }

        private void Recover()
        {
            StopAbility();
        }

        public override string GetDestinationState(int layer)
        {
            return m_AnimatorMonitor != null && layer == m_AnimatorMonitor.UpperLayerIndex ? m_DamageStateName : string.Empty;
        }
    }
}
