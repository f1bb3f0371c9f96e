// Stand-in for the Opsive Third Person Controller kit's Respawner and CharacterRespawner: put an object back at its start (or a given) place, active and healed.
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public class Respawner : MonoBehaviour
    {
        [SerializeField] protected bool m_SpawnOnDeath;
        [SerializeField] protected float m_SpawnDelay = 5f;

        protected Vector3 m_StartPosition;
        protected Quaternion m_StartRotation = Quaternion.identity;
        private ScheduledEvent m_SpawnEvent;

        protected virtual void Awake()
        {
            m_StartPosition = transform.position;
            m_StartRotation = transform.rotation;
            EventHandler.RegisterEvent(gameObject, "OnDeath", OnDeath);
        }

        protected virtual void OnDestroy()
        {
            EventHandler.UnregisterEvent(gameObject, "OnDeath", OnDeath);
            Scheduler.Cancel(m_SpawnEvent);
        }

        private void OnDeath()
        {
            if (m_SpawnOnDeath && enabled)
            {
                m_SpawnEvent = Scheduler.Schedule(m_SpawnDelay, Spawn);
            }
        }

        public virtual void Spawn()
        {
            SpawnAt(m_StartPosition, m_StartRotation);
        }

        protected void SpawnAt(Vector3 position, Quaternion rotation)
        {
            Scheduler.Cancel(m_SpawnEvent);
            m_SpawnEvent = null;
            transform.SetPositionAndRotation(position, rotation);
            var body = GetComponent<Rigidbody>();
            if (body != null)
            {
                body.velocity = Vector3.zero;
                body.angularVelocity = Vector3.zero;
            }
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            EventHandler.ExecuteEvent(gameObject, "OnRespawn");
        }
    }

    public class CharacterRespawner : Respawner
    {
        public void SpawnLocal(Vector3 position, Quaternion rotation)
        {
            var controller = GetComponent<RigidbodyCharacterController>();
            if (controller != null)
            {
                controller.TryStopAllAbilities();
                controller.StopMovement();
            }
            SpawnAt(position, rotation);
        }

        public void SpawnStartPosition()
        {
            SpawnLocal(m_StartPosition, m_StartRotation);
        }

        public override void Spawn()
        {
            SpawnStartPosition();
        }
    }
}
