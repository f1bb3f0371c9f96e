// Stand-in for the Opsive Third Person Controller kit's CharacterIK: keeps the IK weights, with the game's hand/head/eyes setters.
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public class CharacterIK : MonoBehaviour
    {
        [SerializeField] [Range(0, 1)] protected float m_HandIKWeight = 1f;
        [SerializeField] [Range(0, 1)] protected float m_LookAtHeadWeight = 1f;
        [SerializeField] [Range(0, 1)] protected float m_LookAtEyesWeight = 1f;

        public void SetHandWeight(float weight)
        {
            m_HandIKWeight = Mathf.Clamp01(weight);
        }

        public float GetHandWeight()
        {
            return m_HandIKWeight;
        }

        public void SetHeadWeight(float weight)
        {
            m_LookAtHeadWeight = Mathf.Clamp01(weight);
        }

        public void SetEyesWeight(float weight)
        {
            m_LookAtEyesWeight = Mathf.Clamp01(weight);
        }
    }
}
