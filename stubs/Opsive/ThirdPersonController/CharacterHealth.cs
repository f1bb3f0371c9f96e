// Stand-in for the Opsive Third Person Controller kit's CharacterHealth: Health for characters with a damage sound, plus the game's setters.
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public class CharacterHealth : Health
    {
        [SerializeField] protected AudioClip m_DamageSound;

        public void SetCurrentHealth(float amount)
        {
            SetHealthAmount(amount);
        }

        public void SetDamageSound(AudioClip clip)
        {
            m_DamageSound = clip;
        }

        public AudioClip GetDamageSound()
        {
            return m_DamageSound;
        }

        public void SetMaxShield(float amount)
        {
            MaxShield = amount;
        }

        // Plays the damage sound through the character's AudioSource.
        public void SoundPlay()
        {
            if (m_DamageSound == null)
            {
                return;
            }
            var source = GetComponent<AudioSource>();
            if (source != null)
            {
                source.clip = m_DamageSound;
                source.Play();
            }
        }

        public override void Damage(float amount, Vector3 position, Vector3 force, float radius, GameObject attacker, GameObject hitGameObject)
        {
            bool wasAlive = IsAlive();
            base.Damage(amount, position, force, radius, attacker, hitGameObject);
            if (wasAlive && !Invincible && amount > 0f)
            {
                SoundPlay();
            }
        }
    }
}
