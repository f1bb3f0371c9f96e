// Stand-in for the Opsive Third Person Controller kit's Swim and Dive abilities: depth settings kept and read back, plus the game's setters.
using UnityEngine;

namespace Opsive.ThirdPersonController.Abilities
{
    public class Swim : Ability
    {
        [SerializeField] protected float m_SwimDepth = 1.2f;
        [SerializeField] protected string m_SwimStateName = "Swim.Swim";

        public void SetSwimDepth(float depth)
        {
            m_SwimDepth = depth;
        }

        public float GetSwimDepth()
        {
            return m_SwimDepth;
        }

        public override string GetDestinationState(int layer)
        {
            return m_AnimatorMonitor != null && (layer == m_AnimatorMonitor.BaseLayerIndex || layer == m_AnimatorMonitor.UpperLayerIndex) ? m_SwimStateName : string.Empty;
        }
    }

    public class Dive : Ability
    {
        [SerializeField] protected float m_MinDiveDepth = 2f;
        [SerializeField] protected float m_ColliderHeightAdjustment = -0.5f;

        public void SetMinDiveDepth(float depth)
        {
            m_MinDiveDepth = depth;
        }

        public float GetMinDiveDepth()
        {
            return m_MinDiveDepth;
        }

        public void SetColliderHeight(float heightAdjustment)
        {
            m_ColliderHeightAdjustment = heightAdjustment;
        }

        public float GetColliderHeightAdjustment()
        {
            return m_ColliderHeightAdjustment;
        }
    }
}
